using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Player movement, jumping, climbing, crouching, pickups, damage and restart.
/// </summary>
public class Playerscript : MonoBehaviour
{
    Animator animator;
    public Collider2D coll, headColl;
    public LayerMask groud;
    public Transform ceilingCheck;
    Rigidbody2D rbody;
    public float speed;
    float highSpeed, lowSpeed, climbSpeed;
    public float jumpForce;
    bool doubleJump;
    bool hurt;



    bool isCherry;
    public int cherry;
    bool isGem;
    public int gem;
    public Text cherryNum, gemNum;


    public Slider blood;


    public AudioSource jumpAudio, hurtAudio, cherryAudio, gemAudio;


    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        rbody = GetComponent<Rigidbody2D>();
        // Speeds derive from the inspector speed; 10 gives crouch 6 and climb 4.
        highSpeed = speed;
        lowSpeed = speed * .6f;
        climbSpeed = speed * .4f;
    }

    /// <summary>
    /// While hurt, input movement is skipped so the knockback velocity is not overwritten.
    /// </summary>
    private void FixedUpdate()
    {
        if (!hurt) //eğer hurt false ise PlayerMove çalışacak hurt true ise çalışmayacak
        {

            PlayerMove(); //karakterin hareket etmesini sağlayacak tus
        }
        if (animator.GetBool("climb")) // eğer climb animasyonu true ise climb metodunu çagır
        {
            Climb();
        }
    }
    void Update()
    {
        Jump();
        ChangeAnimation();
        Collection();
    }
    void PlayerMove()
    {
        float h = Input.GetAxis("Horizontal"); //yatay ekseende bir çarpan yani input alınan değer vermek.
        float h1 = Input.GetAxisRaw("Horizontal");
        if (h != 0)
        {
            // Multiplying by fixedDeltaTime means speed must be large; 300 at 0.02 s gives 6 units
            // per second.
            rbody.velocity = new Vector2(h * speed * Time.fixedDeltaTime, rbody.velocity.y);//hem sağ ile solu ayaralayıp hemde karakterin y eksenindeki hızını ayarlar
            animator.SetFloat("running", Mathf.Abs(h)); // Mathf.Abs matematiksel olarak değeri mutlak değere çeviriyo
        }
        // Raw axis is -1, 0 or 1, so flipping is instant and never scales the sprite partially.
        if (h1 != 0)
        {
            transform.localScale = new Vector3(h1, 1, 1);
        }
        // Crouch runs inside PlayerMove, so no crouch changes happen while hurt.
        Crouch();
    }

    void Climb()
    {
        float v = Input.GetAxis("Vertical");//dikey ekseende bir çarpan yani input alınan değer vermek.
        if (v != 0) // p velocity player velocty yani rigidbody velocity ile aynı nokktayı ifade ediyor v dikey ekseni value.
        {
            // Only applies while the ladder set gravityScale to 0; otherwise gravity pulls against
            // it.
            rbody.velocity = new Vector2(rbody.velocity.x, v * climbSpeed * Time.fixedDeltaTime); //dikey ekseni ayarlıyor

            animator.SetFloat("climbing", Mathf.Abs(v));
        }
    }
    void Jump()
    {
        // No jumping while crouched or on a ladder.
        if (animator.GetBool("crouch") || animator.GetBool("climb"))
        { //eğer animatorun içindeki objelerden biri crouch sa veya climb ise bu if olay bitsin diyor yani animasyonlar var oalnca zıpalma yasak diyor.
            return;
        }
        if (coll.IsTouchingLayers(groud))
        { /*  isTouchingLayers() bulunduğumuz collider ögenin hangi layerde sayıldığını gösterir */

            // Touching ground refills the one air jump each frame.
            doubleJump = true;
        }
        if (Input.GetButtonDown("Jump") && coll.IsTouchingLayers(groud))
        { //Jump tusu zıplama olarak ayarlıyor
            jumpAudio.Play();
            rbody.velocity = new Vector2(rbody.velocity.x, jumpForce);//karakteri zıplatıyor
            animator.SetBool("jumping", true);
        }
        else if (Input.GetButtonDown("Jump") && doubleJump)
        { //yerde olmadığımız zaman bir kere daha zıplamanızı sağlıyor
            jumpAudio.Play();
            rbody.velocity = new Vector2(rbody.velocity.x, jumpForce);
            animator.SetBool("jumping", true);
            animator.SetBool("landing", false);
            doubleJump = false; //ve tabiki zıplama false ke ikinciden sonra zıplaya bilsin diye böyle yaptık
        }

    }
    void ChangeAnimation()
    {
        // Any near-zero or downward vertical speed in the air counts as landing; landing is what
        // lets a contact stomp an enemy.
        if (rbody.velocity.y < 0.1f && !coll.IsTouchingLayers(groud))
        { //karakter y nin eksinde hareket halindeyse bu if bloğuna giriyor
            animator.SetBool("landing", true);
        }
        if (animator.GetBool("jumping")) //karakter havada mıyken oalcaks yanı.
        {
            if (rbody.velocity.y < 0.1f)
            {
                animator.SetBool("jumping", false);
                animator.SetBool("landing", true);
            }
        }
        else if (hurt)
        { //player colliderlerden biri enemie colliderı ile teması olursa hurt değişkeni true olucak 
            animator.SetBool("hurt", true);
            animator.SetFloat("running", 0);

            if (Mathf.Abs(rbody.velocity.x) < 0.1f)
            { //eğer hurt true ise that scripti ilk bölümde sol taraftaki iflere giret bu bölümde de hurt false olsun diyor
                animator.SetBool("hurt", false);
                hurt = false;
            }

        }
        else if (coll.IsTouchingLayers(groud))
        {
            animator.SetBool("landing", false);
        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Cherry")
        {
            Destroy(collision.gameObject);//kiraz silicek kiraz yers
            cherryAudio.Play();

            isCherry = true;
        }
        else if (collision.tag == "Gem")
        {
            Destroy(collision.gameObject);//gem yeersek değer artırması için onu yapıyor
            gemAudio.Play();
            isGem = true;
        }
        //Ladder
        else if (collision.tag == "Ladder")
        {
            animator.SetBool("climb", true);
            // Zeroing velocity stops the fall on grabbing the ladder.
            rbody.velocity = new Vector2(0, 0);
            rbody.gravityScale = 0; // nesnenin bütün yerçekimini 0 a düşürüyo
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {  //yani collider eksilttiğimiz kısım
        if (collision.tag == "Ladder")
        {
            animator.SetBool("climb", false);
            // Assumes the rigidbody's normal gravity scale is 3.
            rbody.gravityScale = 3; // ilk değeri 3 le aynı olsun diye yaptım 
        }
    }
    /// <summary>
    /// Handles at most one pickup per frame; a gem flag waits a frame if a cherry was also set.
    /// </summary>
    void Collection()
    {
        if (isCherry)
        {
            cherry++;
            isCherry = false;
            cherryNum.text = cherry.ToString(); // piksele aktarır
        }
        else if (isGem)
        {
            gem++;
            isGem = false;
            gemNum.text = gem.ToString();
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemie")
        {
            Enemie enemie = collision.gameObject.GetComponent<Enemie>(); //düşmanın Enemie bileşenini alıyoruz
            // A contact while landing counts as a stomp and bounces the player up.
            if (animator.GetBool("landing"))
            {
                enemie.deathanimation(); //düşman ölür


                rbody.velocity = new Vector2(rbody.velocity.x, jumpForce);//yukarı akşağı hareket ettiriyor karakteri
                animator.SetBool("jumping", true); //zıpla enemin üzerinden
                animator.SetBool("landing", false); //durma
            }
            else if (transform.position.x < collision.gameObject.transform.position.x)
            {
                rbody.velocity = new Vector2(-10f, rbody.velocity.y); //hasar aldığında geri geri gidiior
                hurt = true;
                hurtAudio.Play();
                //sağda enemie varsa
                BloodDelete(); //kan azalır 1. enemie çarpısı 
            }
            else if (transform.position.x > collision.gameObject.transform.position.x)
            {//soldaki part

                rbody.velocity = new Vector2(10f, rbody.velocity.y); //sağ taraf
                hurt = true;
                hurtAudio.Play();

                BloodDelete();
            }
        }

    }
    void Crouch()
    { //eğilme metodu
        // Crouch state is left unchanged while airborne.
        if (!coll.IsTouchingLayers(groud))
        { //eğer karakterimiz havadaysa
            return; // metoddan çık 
        }
        else if (!Physics2D.OverlapCircle(ceilingCheck.position, 0.2f, groud))
        { //ceilingCheck noktasının üstünde zemin yoksa bu bölüm çalışıyor
            if (Input.GetButton("Crouch")) //crouchtuşuna basarsa çalışır
            {
                // Disabling the head collider lets the player fit under low gaps.
                headColl.enabled = false; //hangi collidera basmaüz önemli değil herhangi birine basarsak diğeri de kapanıyor
                animator.SetBool("crouch", true);
                speed = lowSpeed;
            }
            else
            {
                headColl.enabled = true;
                animator.SetBool("crouch", false);
                speed = highSpeed;
            }
        }
    }
    void BloodDelete()
    {
        // Four hits empty the bar from 1.
        blood.value -= 0.25f;
        // Exact equality relies on 0.25 steps; with a start value that is not a multiple of 0.25,
        // the bar is clamped at 0 but the restart check can be missed.
        if (blood.value == 0)
        {
            GetComponent<AudioSource>().enabled = false; // arkayı sessiz yapıyo off ediyo
            Invoke("Restart", 2f);
        }
    }
    private void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
