using UnityEngine;



/// <summary>
/// Flies between two marker heights, reversing when it passes either one.
/// </summary>
public class Eaglescript : Enemie
{
    Rigidbody2D rbody;
    public Transform topPoint, bottomPoint;
    float top, bottom;
    public float speed;
    bool faceTop; 
        // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
        rbody = GetComponent<Rigidbody2D>();
        // Only the y values are kept; the markers are destroyed right after, so they must be read
        // first.
        top = topPoint.position.y; // y ekseni gibi im top ile bottomun Y eksenini alıyorum 
        bottom = bottomPoint.position.y; // topların ikisini de alabilirsin sadece y ekseni
        Destroy(topPoint.gameObject);// bu top point ile bottompointi oyun çalıştıktan sonra kayboldurmasını sağlaıyor
        Destroy(bottomPoint.gameObject);

    }

    // Update is called once per frame
    void Update()
    {
        eaglemove();
        facechange();

    }
    void eaglemove()
    {
        if (faceTop)
        {
            rbody.velocity = new Vector2(rbody.velocity.x, speed);
        } else
        {
            rbody.velocity = new Vector2(rbody.velocity.x, -speed);
        }
    }

    void facechange()
    {
        // Direction flips only past a bound, so the eagle overshoots slightly each turn. If top is
        // below bottom, it flips every frame.
        if (transform.position.y > top) // eagle in positionunun y eksenindeki pozisyonu topun pozisyonunun y ekseninden büyükse
        {
            faceTop = false;
        } 
        else if (transform.position.y < bottom)
        {
            faceTop = true;
        }
    }
}
