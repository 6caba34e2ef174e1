/*
 * Handles the main menu: the buttons switch between the menu and settings panels, load scene 1
 * asynchronously, or quit. A slider sets the camera controller's mouse sensitivity. Update shows
 * the slider value in a label rounded to two decimals, and whenever that text changes it calls
 * Sensivity to copy the value to the controller and save the label text to a file. On quit, three
 * data files are deleted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject settings;
    [SerializeField] private GameObject mainMenu;
    [SerializeField] private Text sensivityNumber;
    [SerializeField] private Slider sensivitySlider;
    private AudioSource source;

    string path;

    [SerializeField] private CameraController cameraController;

    private string updateMouseSensivity;

    string path_1;
    string path_2;
    string path_3;

    // Start is called before the first frame update
    void Start()
    {
        path = Application.persistentDataPath + "/FUCKYOUASSHOLE";
        Cursor.lockState = CursorLockMode.Confined;
        source = GetComponent<AudioSource>();
        // The slider starts from the controller's current sensitivity.
        sensivitySlider.value = cameraController.mouseSensivity;

        // These paths are only used when the application quits.
        path_1 = Application.persistentDataPath + "/DATA_1";
        path_2 = Application.persistentDataPath + "/DATA_2";
        path_3 = Application.persistentDataPath + "/DATA_3";
    }

    public void Play()
    {
        source.Stop();
        // Stops the menu audio before the game scene loads.
        SceneManager.LoadSceneAsync(1);
    }

    public void Settings()
    {
        settings.SetActive(true);
        mainMenu.SetActive(false);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Back()
    {
        settings.SetActive(false);
        mainMenu.SetActive(true);
    }

    public void Sensivity()
    {
        cameraController.mouseSensivity = sensivitySlider.value;

        //StreamWriter с помощью using, как бы закрывает файл после выполнения всего кода
        using (System.IO.StreamWriter file = System.IO.File.CreateText(path))
        {
            // Saves the rounded label text, not the raw slider value.
            file.WriteLine(sensivityNumber.text);
        }
    }

    private void Update()
    {
        // Rounds to two decimals, for example 1.234 → 123.4 → 123 → 1.23.
        sensivityNumber.text = ((float)System.Math.Round(sensivitySlider.value * 100) / 100).ToString();

        // updateMouseSensivity starts as null, so the first frame always saves once.
        if (sensivityNumber.text != updateMouseSensivity)
        {
            Sensivity();
            Debug.Log("D");
        }
    }

    private void LateUpdate()
    {
        // LateUpdate runs after Update, so the next Update compares against this frame's text.
        updateMouseSensivity = sensivityNumber.text;
    }

    private void OnApplicationQuit()
    {
        // File.Delete does not throw when a file is missing, so quitting works even if these files
        // were never created.
        System.IO.File.Delete(path_1);
        System.IO.File.Delete(path_2);
        System.IO.File.Delete(path_3);
    }
}
