// The example: does the Unity engine's part for the scripts in src/. It builds each loaded scene's
// objects in code, fills the scripts' fields as the editor's Inspector would, and runs one engine
// frame for each line of typed input (see README.md).
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Game.Start loads scene 0, the main menu, whose objects Build makes through the sceneLoaded
// handler before the first input line is read.
Game.Start();
// The loop ends when input runs out or when a script has called Application.Quit; the check comes
// before the next read, so the line that asked to quit still gets its printed state.
for (string line; !Application.quitAsked && (line = Console.ReadLine()) != null;)
{
    Game.Line(line);
    Console.WriteLine(Game.Show());
}

public static class Game
{
    /// <summary>
    /// Ground-like objects go on this layer, and scripts get the mask 1 &lt;&lt; 8 = 256, so
    /// Physics2D.Overlap matches only objects on layer 8.
    /// </summary>
    const int GroundLayer = 8;
    /// <summary>
    /// Words of an input line that name held keys rather than placements or messages; they match
    /// the names Input reads.
    /// </summary>
    static readonly string[] keys = { "left", "right", "up", "down", "jump", "crouch", "e" };
    /// <summary>One mixer asset serves every scene.</summary>
    public static readonly AudioMixer mixer = new();
    /// <summary>
    /// Each AudioSource made by Sound, paired with the label Show prints for every play; Build
    /// clears it because the old scene's sources are gone.
    /// </summary>
    static readonly List<(string name, AudioSource source)> sounds = new();
    /// <summary>
    /// Objects of the current level; after a return to the menu they still point at old objects,
    /// which then test false, so Show skips the level part.
    /// </summary>
    static GameObject player, frog, eagle, dialog, panel, sky, hills;

    /// <summary>Starts as the engine does: build settings, then scene 0.</summary>
    public static void Start()
    {
        // Keeps float.Parse in Apply and the numbers Show writes on a dot decimal point, whatever
        // the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.scenes = new[] { "MainMenu", "Level1", "Level2" };
        // Removing before adding leaves exactly one Build handler however often Start is called,
        // as each test does; otherwise every load would build the scene several times.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        // Pausing sets timeScale to 0 and QuitGame sets quitAsked, so both are reset here for a
        // fresh run.
        Time.timeScale = 1;
        Application.quitAsked = false;
        // With no keys this empties the held and pressed sets, so no key carries over from an
        // earlier run.
        Input.Hold();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.scene, so GameObject.Find and input
    /// words can reach it by name.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", int layer = 0)
    {
        var g = new GameObject(name) { tag = tag, layer = layer };
        g.transform.position = new Vector2(x, y);
        return g;
    }

    static Collider2D Box(GameObject g, float width, float height)
    {
        var box = g.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static AudioSource Sound(GameObject g, string name)
    {
        var source = g.AddComponent<AudioSource>();
        sounds.Add((name, source));
        return source;
    }

    static Text Label(string name)
    {
        var label = new GameObject(name).AddComponent<Text>();
        label.text = "0";
        return label;
    }

    static GameObject Enemy(string name, float x, float y)
    {
        var g = Make(name, x, y, "Enemie");
        g.AddComponent<Animator>();
        g.AddComponent<Rigidbody2D>();
        Box(g, 1, 1);
        Sound(g, name + "Death");
        return g;
    }

    /// <summary>
    /// Runs after LoadScene has cleared the old objects; build index 0 gets only the menu and its
    /// Options panel, and every other index gets the same level layout with a PausePanel.
    /// </summary>
    static void Build(Scene scene)
    {
        sounds.Clear();
        var menu = new GameObject("Menu").AddComponent<Menu>();
        menu.audioMixer = mixer;
        menu.ui = panel = new GameObject(scene.buildIndex == 0 ? "Options" : "PausePanel");
        panel.SetActive(false);
        if (scene.buildIndex == 0) return;

        // Ground spans y -2 to 0; the player's 1-tall box at y 0.5 reaches down to 0, and Overlap
        // counts touching edges (|0.5 - (-1)| - 0.5 - 1 = 0).
        Box(Make("Ground", 0, -1, layer: GroundLayer), 80, 2);
        // Its bottom edge is at 1.8, just above the ceiling check, which sits at 1.7 while the
        // player stands at y 0.5.
        Box(Make("Ceiling", 10, 2.3f, layer: GroundLayer), 4, 1); // low enough to crouch under

        player = Make("Player", 0, 0.5f, "Player");
        var p = player.AddComponent<Playerscript>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>().gravityScale = 3;
        p.coll = Box(player, 1, 1);
        p.headColl = Box(player, 0.8f, 1);
        // The check is placed in world space first; the parent setter keeps that world position,
        // so it stays 1.2 above the player and moves with it.
        p.ceilingCheck = Make("CeilingCheck", 0, 1.7f).transform;
        p.ceilingCheck.parent = player.transform;
        // This must stay the player's first AudioSource: Show and the tests read music on or off
        // through GetComponent<AudioSource>, which returns the first one added.
        Sound(player, "music");
        p.jumpAudio = Sound(player, "jump");
        p.hurtAudio = Sound(player, "hurt");
        p.cherryAudio = Sound(player, "cherry");
        p.gemAudio = Sound(player, "gem");
        p.cherryNum = Label("CherryText");
        p.gemNum = Label("GemText");
        p.blood = new GameObject("Blood").AddComponent<Slider>();
        p.blood.value = 1;
        p.groud = 1 << GroundLayer;
        p.speed = 300;
        p.jumpForce = 10;

        Box(Make("Ladder", 5, 2, "Ladder"), 1, 4);
        Box(Make("Cherry", 2, 1, "Cherry"), 1, 1);
        Box(Make("Cherry2", 3, 1, "Cherry"), 1, 1);
        Box(Make("Gem", 4, 1, "Gem"), 1, 1);

        frog = Enemy("Frog", 15, 0.5f);
        var f = frog.AddComponent<Frogscript>();
        f.leftPoint = Make("FrogLeft", 12, 0.5f).transform;
        f.rightPoint = Make("FrogRight", 18, 0.5f).transform;
        f.groud = 1 << GroundLayer;
        f.speed = 3;
        f.jumpForce = 5;

        eagle = Enemy("Eagle", 20, 4);
        var e = eagle.AddComponent<Eaglescript>();
        e.topPoint = Make("EagleTop", 20, 6).transform;
        e.bottomPoint = Make("EagleBottom", 20, 2).transform;
        e.speed = 2;

        var deathLine = Make("DeathLine", 0, -10);
        Box(deathLine, 80, 1);
        deathLine.AddComponent<DeathLine>();

        // The dialog starts inactive, and Engine.Ready skips scripts on inactive objects, so
        // EnterDoor gets no frames until HouseDoor shows the dialog.
        var door = Make("HouseDoor", 30, 1);
        Box(door, 1, 2);
        dialog = new GameObject("DoorDialog");
        dialog.AddComponent<EnterDoor>();
        dialog.SetActive(false);
        door.AddComponent<HouseDoor>().doorDialog = dialog;

        // A bare transform that input words such as Camera@10,2 move; both parallax layers read
        // it.
        var cam = new GameObject("Camera").transform;
        sky = Background("Sky", 3, 0.5f, true, cam);
        hills = Background("Hills", 1, 0.2f, false, cam);
    }

    static GameObject Background(string name, float y, float speed, bool moveY, Transform cam)
    {
        var g = Make(name, 0, y);
        var layer = g.AddComponent<Parallex>();
        layer.cam = cam;
        layer.speed = speed;
        layer.moveY = moveY;
        return g;
    }

    /// <summary>Runs one line of input as a frame, its placements and messages where the engine delivers contacts; `*N` runs it N frames.</summary>
    public static void Line(string line)
    {
        // A trailing *N repeats the line N times, for example "right *200" holds right for 200
        // frames and "*95" runs 95 frames with no words.
        var repeat = Regex.Match(line, @"\*(\d+)\s*$");
        var words = line[..(repeat.Success ? repeat.Index : line.Length)].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = repeat.Success ? int.Parse(repeat.Groups[1].Value) : 1;
        // Counts are reset once per line, not per frame, so Show lists every play over all N
        // frames of that line.
        foreach (var sound in sounds) sound.source.plays = 0;
        for (int frame = 0; frame < frames; frame++)
        {
            // Holding the same keys every frame makes them pressed only in the first frame, since
            // pressed means held now but not before; "jump *3" presses jump once.
            Input.Hold(words.Where(w => keys.Contains(w)).ToArray());
            Engine.Frame(() =>
            {
                // Placements and messages run inside the frame after Start calls and before
                // FixedUpdate and Update, and they are repeated in each frame of a *N line.
                foreach (var word in words.Where(w => !keys.Contains(w))) Apply(word);
            });
        }
    }

    static void Apply(string word)
    {
        // "Name@x,y" sets a position, "Name~x,y" sets a velocity, and "Name.Method" or
        // "Name.Method:arg" sends a message.
        var place = Regex.Match(word, @"^(\w+)([@~])(-?[\d.]+),(-?[\d.]+)$");
        var message = Regex.Match(word, @"^(\w+)\.(\w+)(?::(.+))?$");
        var target = GameObject.Find((place.Success ? place : message).Groups[1].Value);
        if (target && place.Success)
        {
            var at = new Vector2(float.Parse(place.Groups[3].Value), float.Parse(place.Groups[4].Value));
            if (place.Groups[2].Value == "@") target.transform.position = at;
            else target.GetComponent<Rigidbody2D>()?.velocity = at;
            return;
        }
        if (target && message.Success)
        {
            string method = message.Groups[2].Value, arg = message.Groups[3].Value;
            var other = GameObject.Find(arg);
            // The argument is tried as a number first (Menu.SetAudio:-20 sends -20f), then as a
            // Collision2D for OnCollision methods, then as the named object's collider.
            object value = float.TryParse(arg, out var number) ? number
                : method.StartsWith("OnCollision") && other ? new Collision2D { gameObject = other }
                : other?.GetComponent<Collider2D>();
            // No argument sends null, which a method without parameters never receives; an
            // argument that resolves to nothing is reported below by itself.
            if (arg == "" || value != null)
            {
                target.SendMessage(method, value);
                return;
            }
            word = arg;
        }
        Console.WriteLine($"unknown: {word}");
    }

    /// <summary>One line of what a player would see and what the jobs change.</summary>
    public static string Show()
    {
        var scene = SceneManager.GetActiveScene();
        var text = $"{scene.name} #{scene.buildIndex} time {Time.timeScale}";
        // False once the player is destroyed or its scene is gone, leaving only scene, panel and
        // volume in the line.
        if (player)
        {
            var p = player.GetComponent<Playerscript>();
            text += $" | Player {Body(player)} face {player.transform.localScale.x} gravity {player.GetComponent<Rigidbody2D>().gravityScale}"
                + $" head {(p.headColl.enabled ? "on" : "off")} cherry {p.cherryNum.text} gem {p.gemNum.text} blood {p.blood.value}"
                + $" music {(player.GetComponent<AudioSource>().enabled ? "on" : "off")}"
                + $" | sounds [{string.Join(" ", sounds.SelectMany(s => Enumerable.Repeat(s.name, s.source.plays)))}]"
                + $" | Frog {Body(frog)} | Eagle {Body(eagle)} | dialog {Shown(dialog)} | Sky {(Vector2)sky.transform.position} Hills {(Vector2)hills.transform.position}";
        }
        // A volume never set prints as 0.
        return text + $" | panel {Shown(panel)} | volume {(mixer.GetFloat("MainVolume", out var volume) ? volume : 0)}";
    }

    static string Shown(GameObject g) => g.activeSelf ? "shown" : "hidden";

    static string Body(GameObject g)
    {
        if (!g) return "gone";
        // False bools are left out, true ones print by name and other values as key=value, so
        // running = 1 shows as "running=1".
        var flags = g.GetComponent<Animator>().parameters.Where(p => p.Value is not false).Select(p => p.Value is true ? p.Key : $"{p.Key}={p.Value}");
        return $"{(Vector2)g.transform.position} v{g.GetComponent<Rigidbody2D>().velocity} [{string.Join(" ", flags)}]";
    }
}
