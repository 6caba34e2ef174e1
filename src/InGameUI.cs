/*
 * Toggles a pause menu with Escape. Pausing disables the audio listener and camera controller,
 * confines the cursor and sets timeScale to 0. ResumeGame reverses this and returns the menu to
 * its main page. Other scripts read the public pause flag.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameUI : MonoBehaviour
{

    [SerializeField] private GameObject inGameUI;
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject settings;
    [SerializeField] private GameObject menu;

    private AudioListener listener;

    public bool pause;

    public bool toPause = true;

    void Start()
    {
        listener = Camera.main.GetComponent<AudioListener>();
        listener.enabled = true;
    }
    void Update()
    {
        // toPause can block opening the menu but never blocks closing it.
        if (Input.GetKeyDown(KeyCode.Escape) && !pause && toPause)
        {
            PauseGame();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && pause)
        {
            ResumeGame();
        }
    }
    public void MainMenu()
    {
        // timeScale carries over between scenes, so it is reset to 1 before loading scene 0 from a
        // paused state.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    void PauseGame()
    {
        listener.enabled = false;
        pauseMenu.SetActive(true);
        inGameUI.SetActive(false);
        Cursor.lockState = CursorLockMode.Confined;
        Camera.main.GetComponent<CameraController>().enabled = false;
        Time.timeScale = 0;
        pause = true;
    }

    public void ResumeGame()
    {
        listener.enabled = true;
        pauseMenu.SetActive(false);
        inGameUI.SetActive(true);

        // Resuming always switches the menu back from settings to its main page.
        settings.SetActive(false);
        menu.SetActive(true);

        Cursor.lockState = CursorLockMode.Locked;
        Camera.main.GetComponent<CameraController>().enabled = true;
        Time.timeScale = 1;
        pause = false;
    }
}
