using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeathLine : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The player is not destroyed, only reloaded after two seconds.
        if(collision.tag == "Player")
        {
            // let the player be restart.
            Invoke("Restart",2f);
            
        } 
        else
        { //DESTRY e butun gameobjelerin girkisinde vurduğunda
            // Any other collider entering the trigger is removed outright.
            Destroy(collision.gameObject); 


        }
    }
                // reload the loaded scene
    private void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
