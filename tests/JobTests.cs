// One test a job of ../shared/jobs.md through the example's level and input lines, then the rules
// the jobs rest on, grouped by part. The engine's state is shared, so tests run one at a time.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts in level 1 after its first frame.</summary>
public abstract class InLevel
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test reloads the menu, plays, and gets
    /// one empty frame in level 1 that runs each script's Start before the test's own lines.
    /// </summary>
    protected InLevel()
    {
        Game.Start();
        Run("Menu.PlayGame", "");
    }

    /// <summary>
    /// Each argument is one input line, that is one frame, or N frames with *N.
    /// </summary>
    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Game.Line(line);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Looked up by name on each use, so after a reload it gives the new scene's player, while a
    /// GameObject kept in a local still points at the old one.
    /// </summary>
    protected static Playerscript Player => Find("Player").GetComponent<Playerscript>();
    protected static Animator Anim(string name) => Find(name).GetComponent<Animator>();
    protected static Vector2 Velocity(string name) => Find(name).GetComponent<Rigidbody2D>().velocity;
}

public class PlayerTests : InLevel
{
    [Fact]
    public void RunSetsVelocityAndFacing()
    {
        Run("left");
        // The expected 6 equals speed 300 times the 0.02 fixed step.
        Assert.Equal(-6, Velocity("Player").x, 3);
        Assert.Equal(1f, Anim("Player").parameters["running"]);
        Assert.Equal(-1, Find("Player").transform.localScale.x);
    }

    [Fact]
    public void JumpThenAirJumpThenLandingThenGround()
    {
        Run("jump");
        Assert.Equal(10, Velocity("Player").y);
        Assert.True(Anim("Player").GetBool("jumping"));
        // Sound counts are reset by each line, so every plays assertion covers only the last line
        // run.
        Assert.Equal(1, Player.jumpAudio.plays);
        // At y 3 the player's box no longer touches the ground, so this jump is in the air, and
        // its line plays the jump sound once.
        Run("Player@0,3", "jump");
        Assert.Equal(1, Player.jumpAudio.plays);
        Run("Player~0,-1");
        Assert.True(Anim("Player").GetBool("landing"));
        Assert.False(Anim("Player").GetBool("jumping"));
        // Back on the ground with zero velocity, landing is expected to clear.
        Run("Player@0,0.5 Player~0,0");
        Assert.False(Anim("Player").GetBool("landing"));
    }

    [Fact]
    public void NoJumpWhileCrouchedOrClimbingNorAThirdInTheAir()
    {
        // Jump is pressed while crouch is held, and that line plays no jump.
        Run("crouch", "crouch jump");
        Assert.Equal(0, Player.jumpAudio.plays);
        Run("Player.OnTriggerEnter2D:Ladder", "jump");
        Assert.Equal(0, Velocity("Player").y);
        // Ground jump, then an air jump at y 3, then a third jump whose line plays nothing and
        // leaves the -1 fall velocity in place.
        Run("Player.OnTriggerExit2D:Ladder", "jump", "Player@0,3", "jump", "Player~0,-1", "jump");
        Assert.Equal(0, Player.jumpAudio.plays);
        Assert.Equal(-1, Velocity("Player").y);
    }

    [Fact]
    public void CrouchOnTheGroundAndBack()
    {
        Run("crouch");
        Assert.False(Player.headColl.enabled);
        Assert.True(Anim("Player").GetBool("crouch"));
        Assert.Equal(180, Player.speed, 3);
        Run("");
        Assert.True(Player.headColl.enabled);
        Assert.Equal(300, Player.speed);
    }

    [Fact]
    public void CrouchIsKeptUnderTheLowCeilingAndInTheAir()
    {
        // The player is moved under the ceiling while crouching, then crouch is released; the
        // ceiling check keeps the crouch, and at y 3 in the air it is kept as well.
        Run("crouch", "crouch Player@10,0.5", "");
        Assert.True(Anim("Player").GetBool("crouch"));
        Run("Player@0,3");
        Assert.True(Anim("Player").GetBool("crouch"));
    }

    [Fact]
    public void ClimbTheLadder()
    {
        // The fall velocity and the ladder trigger arrive in one frame, so climbing has to zero
        // them.
        Run("Player~1,-5 Player.OnTriggerEnter2D:Ladder");
        Assert.True(Anim("Player").GetBool("climb"));
        Assert.Equal(0, Velocity("Player").y);
        Assert.Equal(0, Find("Player").GetComponent<Rigidbody2D>().gravityScale);
        Run("up");
        Assert.Equal(2.4, Velocity("Player").y, 3);
        Assert.Equal(1f, Anim("Player").parameters["climbing"]);
        Run("Player.OnTriggerExit2D:Ladder");
        Assert.False(Anim("Player").GetBool("climb"));
        Assert.Equal(3, Find("Player").GetComponent<Rigidbody2D>().gravityScale);
    }

    [Fact]
    public void CollectTwoCherries()
    {
        // The second line plays the cherry sound once, and the count text shows both cherries.
        Run("Player.OnTriggerEnter2D:Cherry", "Player.OnTriggerEnter2D:Cherry2");
        Assert.Null(Find("Cherry2"));
        Assert.Equal(1, Player.cherryAudio.plays);
        Assert.Equal("2", Player.cherryNum.text);
    }

    [Fact]
    public void ACherryAndAGemInOneFrameCountOverTwo()
    {
        Run("Player.OnTriggerEnter2D:Cherry Player.OnTriggerEnter2D:Gem");
        Assert.Equal(("1", "0"), (Player.cherryNum.text, Player.gemNum.text));
        Run("");
        Assert.Equal("1", Player.gemNum.text);
    }

    [Fact]
    public void HurtKnocksBackAndClearsWhenStopped()
    {
        // The frog at x 15 stands to the right of the player at x 0, so the knockback is to the
        // left, and one hit takes blood from 1 to 0.75.
        Run("Player.OnCollisionEnter2D:Frog");
        Assert.Equal(-10, Velocity("Player").x);
        Assert.True(Anim("Player").GetBool("hurt"));
        Assert.Equal(1, Player.hurtAudio.plays);
        Assert.Equal(0.75f, Player.blood.value);
        // A small sideways speed counts as stopped, which clears hurt and lets the right key move
        // the player again.
        Run("Player~0.05,0", "right");
        Assert.False(Anim("Player").GetBool("hurt"));
        Assert.Equal(6, Velocity("Player").x, 3);
    }

    [Fact]
    public void KnockbackIsAwayFromAnEnemyOnTheLeft()
    {
        Run("Player@20,0.5 Player.OnCollisionEnter2D:Frog");
        Assert.Equal(10, Velocity("Player").x);
    }

    [Fact]
    public void TheFourthHitStopsTheMusicAndReloadsOnlyAfterTwoSeconds()
    {
        var player = Find("Player");
        // *4 repeats the hit message in four frames, taking blood from 1 to 0 in steps of 0.25.
        Run("Player.OnCollisionEnter2D:Frog *4");
        Assert.False(player.GetComponent<AudioSource>().enabled);
        // Each frame adds 0.02 s to Time.time, so 95 frames after the fourth hit reach only 1.9 s,
        // and the 10 that follow pass 2 s.
        Run("*95");
        Assert.True(player);
        Run("*10");
        // The reload cleared the scene, so the old player tests false and Player gives the new one
        // at full blood.
        Assert.False(player);
        Assert.Equal(1, Player.blood.value);
    }
}

public class EnemyTests : InLevel
{
    [Fact]
    public void StompKillsTheEnemyAndBounces()
    {
        var frog = Find("Frog");
        // The player is placed above the frog and moving down when the contact arrives, which
        // makes it a stomp.
        Run("Player@15,2 Player~0,-2", "Player.OnCollisionEnter2D:Frog");
        Assert.False(frog.GetComponent<Collider2D>().enabled);
        Assert.True(Anim("Frog").GetBool("death"));
        Assert.Equal(1, frog.GetComponent<AudioSource>().plays);
        Assert.Equal(10, Velocity("Player").y);
        Assert.True(Anim("Player").GetBool("jumping"));
        // The script's method is called by its own name, as the animation would call it.
        Run("Frog.destroyenemie");
        Assert.False(frog);
    }

    [Fact]
    public void FrogHopsTheWayItFacesAndTurnsAtAMarkerWhenIdle()
    {
        // The frog's markers are expected to be gone after the first frame, while the frog keeps
        // its patrol range.
        Assert.Null(Find("FrogLeft"));
        Run("Frog.frogmove");
        // -3 is the speed and 5 the jumpForce that Build gives the frog, heading left while it
        // faces left.
        Assert.Equal((-3f, 5f), (Velocity("Frog").x, Velocity("Frog").y));
        Assert.True(Anim("Frog").GetBool("jumping"));
        Run("Frog@11,2 Frog~-3,-1");
        Assert.True(Anim("Frog").GetBool("landing"));
        // The frog lands left of its left marker at x 12, idles for one frame, then hops and is
        // expected to turn right.
        Run("Frog@11,0.5 Frog~0,0", "", "Frog.frogmove");
        Assert.Equal(-1, Find("Frog").transform.localScale.x);
        Assert.Equal(3, Velocity("Frog").x);
    }

    [Fact]
    public void FrogDoesNotTurnInTheAir()
    {
        // Three frames in the air past the left marker must not turn the frog.
        Run("Frog.frogmove", "Frog@11,2 *3");
        Assert.Equal(1, Find("Frog").transform.localScale.x);
    }

    [Fact]
    public void EagleTurnsPastItsMarkers()
    {
        Assert.Null(Find("EagleTop"));
        // Below the bottom marker at y 2 the eagle rises at speed 2; above the top one at y 6 it
        // falls.
        Run("Eagle@20,1", "");
        Assert.Equal(2, Velocity("Eagle").y);
        Run("Eagle@20,7", "");
        Assert.Equal(-2, Velocity("Eagle").y);
    }
}

public class LevelTests : InLevel
{
    [Fact]
    public void DeathLineReloadsTwoSecondsAfterThePlayer()
    {
        var player = Find("Player");
        // The same timing as the fourth hit: 95 frames fall short of two seconds, and 10 more pass
        // them.
        Run("DeathLine.OnTriggerEnter2D:Player", "*95");
        Assert.True(player);
        Run("*10");
        Assert.False(player);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void DeathLineDestroysANonPlayer()
    {
        // An object that is not the player is destroyed in the same frame.
        Run("DeathLine.OnTriggerEnter2D:Cherry");
        Assert.Null(Find("Cherry"));
    }

    [Fact]
    public void HouseDoorShowsTheDialogToThePlayerOnly()
    {
        Run("HouseDoor.OnTriggerEnter2D:Frog");
        Assert.False(Find("DoorDialog").activeSelf);
        Run("HouseDoor.OnTriggerEnter2D:Player");
        Assert.True(Find("DoorDialog").activeSelf);
        Run("HouseDoor.OnTriggerExit2D:Player");
        Assert.False(Find("DoorDialog").activeSelf);
    }

    [Fact]
    public void EEntersTheShownDoorOnly()
    {
        Run("e", "");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The dialog is shown on the first line; on the second, EnterDoor runs for the first time
        // and the pressed e loads level 2.
        Run("HouseDoor.OnTriggerEnter2D:Player", "e");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PauseResumeAndBackToTheMainMenu()
    {
        Run("Menu.PauseManu");
        Assert.True(Find("PausePanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Run("Menu.RetrunGame");
        Assert.False(Find("PausePanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Run("Menu.PauseManu", "Menu.RetrunMainManu");
        // Going back to the main menu from the pause must also restore timeScale to 1.
        Assert.Equal((1f, 0), (Time.timeScale, SceneManager.GetActiveScene().buildIndex));
    }

    [Fact]
    public void WhilePausedNoFixedUpdateAndTimersWait()
    {
        var player = Find("Player");
        // With timeScale 0, FixedUpdate is skipped, so right moves nothing, and Time.time stops,
        // so the death line's reload waits.
        Run("Menu.PauseManu DeathLine.OnTriggerEnter2D:Player", "right *200");
        Assert.Equal(0, Velocity("Player").x);
        Assert.True(player);
        Run("Menu.RetrunGame *105");
        Assert.False(player);
    }

    [Fact]
    public void ParallaxFollowsTheCameraAndKeepsItsHeightWithoutMoveY()
    {
        // Moving the camera to (10, 2) is expected to put Sky at (5, 4) and to move Hills only
        // sideways, to (2, 1).
        Run("Camera@10,2");
        Assert.Equal((5f, 4f), (Find("Sky").transform.position.x, Find("Sky").transform.position.y));
        Assert.Equal((2f, 1f), (Find("Hills").transform.position.x, Find("Hills").transform.position.y));
    }
}

public class MenuTests
{
    [Fact]
    public void MainMenuOptionsVolumePlayAndQuit()
    {
        // This test does not derive from InLevel, so it starts in the main menu and calls
        // Game.Start again to go back there before quitting.
        Game.Start();
        Game.Line("Menu.StartUi Menu.SetAudio:-20");
        Assert.True(GameObject.Find("Options").activeSelf);
        Assert.True(Game.mixer.GetFloat("MainVolume", out var volume) && volume == -20);
        Game.Line("Menu.PlayGame");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Game.Start();
        Game.Line("Menu.QuitGame");
        Assert.True(Application.quitAsked);
    }
}
