using UnityEngine;

/// <summary>
/// Hops between two marker x positions, turning only while idle.
/// </summary>
public class Frogscript : Enemie
{
    Rigidbody2D rbody;
    Collider2D coll;

    public Transform leftPoint, rightPoint;
    public LayerMask groud;
    float left, right;

    public float speed,jumpForce;
    bool faceRight;
    protected override void Start()
    {
        base.Start();
        rbody = GetComponent<Rigidbody2D>();
        coll = GetComponent<Collider2D>();
        // Marker positions are copied before the markers are destroyed.
        left = leftPoint.position.x; //karakterin yürüyeceği yönlerin X eksenini iki değişkene verdiğim bölüm
        right = rightPoint.position.x;
        Destroy(leftPoint.gameObject); // leftpointi gidiyosun 
        Destroy(rightPoint.gameObject); // rigtpointi gidiyosun


    }

    // Update is called once per frame
    void Update()
    {
        facechange();
        changeanimation();

    }
    /// <summary>
    /// Not called here; it sets horizontal speed and an upward jump together.
    /// </summary>
    void frogmove()
    {
        if (faceRight)
        {
            rbody.velocity = new Vector2(speed, rbody.velocity.y);
        }
        else
        {
            rbody.velocity = new Vector2(-speed, rbody.velocity.y); //ikisininde yani vector2 ile y nin hızını falan ayarlıyor
        }
        rbody.velocity = new Vector2(rbody.velocity.x, jumpForce);
        animator.SetBool("jumping", true);
    }

    void facechange()
    {
        // Facing changes only when idle, so the frog never turns mid-jump.
        if (animator.GetBool("idle"))
        {

            if (transform.position.x < left) // frog un x pozisyonu sol noktanın x inden küçükse
            {

                // Scale x of -1 mirrors the sprite to face right.
                transform.localScale = new Vector3(-1, 1, 1);//frog nun karaktr görseliğini sağ sola çeviriri
                faceRight = true;
            }
            else if (transform.position.x > right)
            {
                transform.localScale = new Vector3(1, 1, 1);
                faceRight = false;
            }
        }
    }
    void changeanimation()
    {
        // Idle is cleared every frame and set again only once grounded with no jump in progress.
        animator.SetBool("idle", false);
        // Falling or slow rising while off the ground counts as landing.
        if(rbody.velocity.y < .1 && !coll.IsTouchingLayers(groud))
        {
            animator.SetBool("landing", true);
        }
        if (animator.GetBool("jumping")) // eğer zıplıyorsak 
        {
            if (rbody.velocity.y < 0)
            {
                animator.SetBool("jumping", false);
                animator.SetBool("landing", true);
            }


        }
        else if (coll.IsTouchingLayers(groud))
        {
            animator.SetBool("landing", false);
            animator.SetBool("idle", true);
        }

    }
}
