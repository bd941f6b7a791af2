using UnityEngine;

/// <summary>
/// Moves the object by a fraction of the camera position; speed 0.5 with camera x 10 gives an
/// offset of 5.
/// </summary>
public class Parallex : MonoBehaviour
{
    public Transform cam; // kameranın pozisyonunu verir
    public float speed;
    /// <summary>
    /// Captured once in Start, so the object's placement in the scene sets the offset origin.
    /// </summary>
    float pointX, pointY; // nesnenin başlangıç pozisyonu
    public bool moveY;
    private void Start()
    {
        pointX = transform.position.x;
        pointY = transform.position.y; // start fonksiyonun içine nesnenin pozisyonu atıyor
    }

    private void Update()
    {
        if (moveY) // asşağı yukarı hareket edebilirliğini kontrol eeden if 
        {
            transform.position = new Vector2(pointX + speed * cam.position.x, pointY + speed * cam.position.y); // ve sağa sola hareket ediierek nesnenin hem sağ sola hemde aşağı yukarı hareket etmesini sağlayacak kod
        } 
        else
        {
            // Without moveY, vertical position stays at its start value.
            transform.position = new Vector2(pointX + speed * cam.position.x, pointY);
        }
    }

}
