/*
 * Loads the scene after the active one in build order whenever E is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnterDoor : MonoBehaviour
{
    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.E))
        { 
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

        } 
    }

}
