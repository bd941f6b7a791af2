/*
 * Menu button handlers for loading scenes, quitting, showing the ui panel, pausing and setting
 * mixer volume; pausing sets Time.timeScale to 0, which the return handlers reset to 1.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Audio;
public class Menu : MonoBehaviour
{
    public GameObject ui;
    public AudioMixer audioMixer;
    public void PlayGame()
    {

        // butona tıklayıp bir sonraki scene burdaki 1 probuild = oyun ekranını açıyor
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void QuitGame()
    {// quit butonu
        Application.Quit();
    }
    public void StartUi()
    {
        ui.SetActive(true);
    }
    public void PauseManu()
    {
        ui.SetActive(true);
        Time.timeScale = 0f;
    }
    public void RetrunGame()
    {
        ui.SetActive(false);
        Time.timeScale = 1f;
    }
    public void RetrunMainManu()
    {
        // Time.timeScale persists across scene loads, so it is reset before loading scene 0.
        Time.timeScale = 1f; 
        SceneManager.LoadScene(0);
    }
    public void SetAudio (float value)
    {  

        audioMixer.SetFloat("MainVolume", value);
    }
}
