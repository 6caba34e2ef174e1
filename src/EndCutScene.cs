/*
 * Plays the closing scene. It sets the day skybox and fades a black overlay out. Once the fade is
 * nearly done, the car speeds up with spinning wheels and engine volume tied to its speed, while
 * the main camera eases toward a fixed offset and keeps looking at the car. A BRAKE trigger slows
 * time to 0.15 and shows smoke. BrakingWall then swaps the intact object for the broken one and
 * moves the car to layer 16. QuitGame quits 22.5 s after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndCutScene : MonoBehaviour
{
    [SerializeField] private GameObject frWheel;
    [SerializeField] private GameObject rrWheel;
    [SerializeField] private GameObject flWheel;
    [SerializeField] private GameObject rlWheel;
    [SerializeField] private GameObject broken;
    [SerializeField] private GameObject unBroken;
    [SerializeField] private GameObject smoke;
    private GameObject mainCamera;
    private AudioSource source;

    private Vector3 offset = new Vector3(1.75f, 1, 3.5f);

    [SerializeField] private Material daySkybox;
    [SerializeField] private Image endingLevelImage;
    float rotationSpeed = 300;
    float speed;
    float aColor = 1.4f;
    void Start()
    {
        mainCamera = Camera.main.gameObject;
        Cursor.lockState = CursorLockMode.Locked;
        RenderSettings.skybox = daySkybox;
        source = GetComponent<AudioSource>();
        StartCoroutine(QuitGame());
    }
    private void Update()
    {
        // This steps once per frame, not per second. From 1.4 it reaches 0.1 after about 289
        // frames, about 4.8 s at 60 fps.
        aColor -= 0.0045f;
        endingLevelImage.color = new Color(0, 0, 0, aColor);
        if (aColor <= 0.1f)
        {
            frWheel.transform.Rotate(new Vector3(rotationSpeed * Time.deltaTime, 0, 0));
            rrWheel.transform.Rotate(new Vector3(rotationSpeed * Time.deltaTime, 0, 0));
            flWheel.transform.Rotate(new Vector3(rotationSpeed * Time.deltaTime, 0, 0));
            rlWheel.transform.Rotate(new Vector3(rotationSpeed * Time.deltaTime, 0, 0));

            speed += 0.8f * Time.deltaTime;
            // Volume reaches 1 at speed 4, and speed is capped at 12.
            source.volume = speed / 4;
            speed = Mathf.Clamp(speed, 0, 12);
            transform.Translate(0, 0, speed * Time.deltaTime);
        }
        else
        {
            source.volume = 0;
        }

        mainCamera.transform.LookAt(transform);
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, transform.position + offset, 0.95f * Time.deltaTime);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.name == "BRAKE")
        {
            Time.timeScale = 0.15f;
            smoke.SetActive(true);         
            StartCoroutine(BrakingWall());
        }
    }
    IEnumerator BrakingWall()
    {
        // WaitForSeconds uses scaled time, so with timeScale at 0.15 this wait lasts about 3.3
        // real seconds, and QuitGame's remaining wait stretches the same way.
        yield return new WaitForSeconds(0.5f);
        broken.SetActive(true);
        
        unBroken.SetActive(false); 
        gameObject.layer = 16;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.layer = 16;
        }
    }
    IEnumerator QuitGame()
    {
        yield return new WaitForSeconds(22.5f);
        Application.Quit();
        print("Quit!");
    }
}
