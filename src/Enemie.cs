using UnityEngine;

/// <summary>
/// Base for stomped enemies; needs an Animator, AudioSource and Collider2D on the same object.
/// </summary>
public class Enemie : MonoBehaviour
{
    protected Animator animator;// enemie de anime etmek için
    protected AudioSource deathAudio; // playerleri ölü ses çalıyor

    protected virtual void Start()
    {
        animator = GetComponent<Animator>();
        deathAudio = GetComponent<AudioSource>();
    }

    public void deathanimation()
    {
        // The collider is turned off so the dying enemy cannot hurt or be stomped again.
        GetComponent<Collider2D>().enabled = false;
        animator.SetTrigger("death");
        deathAudio.Play();
    }
    /// <summary>
    /// Intended to run after the death animation, since deathanimation itself never destroys the
    /// object.
    /// </summary>
    public void destroyenemie()
    {  //public olduğun için eagle clsında çağırabilicez
        Destroy(gameObject);
    }
}
