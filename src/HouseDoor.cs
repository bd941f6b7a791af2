/*
 * Shows the door dialog object while a Player-tagged collider is inside this trigger and hides it
 * again on exit.
 */
using UnityEngine;

public class HouseDoor : MonoBehaviour
{
    public GameObject doorDialog;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            doorDialog.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            doorDialog.SetActive(false);
        }
    }

}
