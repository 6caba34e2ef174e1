/*
 * Plays an opening cutscene of a car. Each frame the car moves forward at speed, the four wheels
 * spin and the main camera keeps looking at the car. Triggers named Turn, TurnAgain and Stop start
 * a yaw decrease, a yaw increase and braking. Stop also starts StartGame, which swaps the driving
 * sound for the hand-brake object after 2 s and sets toStartGame 4 s later. FixedUpdate fades the
 * black overlay out at the start, then fades it back in and loads the next scene in build order.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CutScene : MonoBehaviour
{
    bool toRotate;
    bool toStop;
    bool toStartGame;
    /// <summary>
    /// Cleared by StartGame after its first wait. From then on, Update fades the brake lights
    /// toward 0 and stops the fade-up toward 8.
    /// </summary>
    bool oneShot = true;
    bool toRotateAgain;
    bool toStopLerpingIntensity;

    float speed = 1.9f;
    float rotationSpeed = 300;
    float aColorDelta = 0.0025f;
    float rotationSpeedAgain = 20;

    [SerializeField] private GameObject frWheel;
    [SerializeField] private GameObject rrWheel;
    [SerializeField] private GameObject flWheel;
    [SerializeField] private GameObject rlWheel;
    [SerializeField] private GameObject brakeLights;
    /// <summary>
    /// Alpha of the opening overlay. At 0.0035 per fixed step (50 steps per second at Unity's
    /// default 0.02 s), it takes about 214 steps (4.3 s) to fall from 1.75 to 1 and 500 steps (10
    /// s) to reach 0.
    /// </summary>
    float aStartColor = 1.75f;
    float aColor;
    private AudioSource driveAudio;
    [SerializeField] private AudioSource handBrakeAudio;

    [SerializeField] private Image endingLevelImage;

    private Light brakeLightLight_1;
    private Light brakeLightLight_2;
    private void Start()
    {
        driveAudio = GetComponent<AudioSource>();
        brakeLightLight_1 = brakeLights.transform.GetChild(0).GetComponent<Light>();
        brakeLightLight_2 = brakeLights.transform.GetChild(1).GetComponent<Light>();
        Cursor.lockState = CursorLockMode.Locked;
    }
    private void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
        Camera.main.transform.LookAt(transform.position);

        frWheel.transform.Rotate(new Vector3(rotationSpeed * Time.deltaTime, 0, 0));
        rrWheel.transform.Rotate(new Vector3(rotationSpeed * Time.deltaTime, 0, 0));
        flWheel.transform.Rotate(new Vector3(rotationSpeed * Time.deltaTime, 0, 0));
        rlWheel.transform.Rotate(new Vector3(rotationSpeed * Time.deltaTime, 0, 0));

        // eulerAngles.y is reported in 0 to 360, so the turn stops once the yaw drops to 90.
        if (toRotate && transform.eulerAngles.y > 90)
        {
            transform.Rotate(new Vector3(0, -15.5f * Time.deltaTime, 0));
        }
        if (toStop)
        {
            brakeLights.SetActive(true);

            if (!toStopLerpingIntensity)
            {
                brakeLightLight_1.intensity = NumberLerp(brakeLightLight_1.intensity, 8, 10 * Time.deltaTime);
                brakeLightLight_2.intensity = NumberLerp(brakeLightLight_2.intensity, 8, 10 * Time.deltaTime);
            }

            // A factor of 1.1 * deltaTime removes about 1.8% of speed per frame at 60 fps, so the
            // car slows smoothly toward zero.
            speed = NumberLerp(speed, 0, 1.1f * Time.deltaTime);
            rotationSpeed = NumberLerp(rotationSpeed, 0, 1.1f * Time.deltaTime);
        }

        if(toRotateAgain  && transform.eulerAngles.y < 180)
        {

            transform.Rotate(new Vector3(0, rotationSpeedAgain * Time.deltaTime, 0));

            speed = NumberLerp(speed, 1, 0.1f * Time.deltaTime);
            rotationSpeedAgain = NumberLerp(rotationSpeedAgain, 35, 0.3f * Time.deltaTime);
        }
        if (!oneShot)
        {
            brakeLightLight_1.intensity = NumberLerp(brakeLightLight_1.intensity, 0, 10 * Time.deltaTime);
            brakeLightLight_2.intensity = NumberLerp(brakeLightLight_2.intensity, 0, 10 * Time.deltaTime);
            toStopLerpingIntensity = true;
        }
    }
    private void FixedUpdate()
    {
        if (toStartGame)
        {
            aColor += 0.0035f;
            endingLevelImage.color = new Color(0, 0, 0, aColor);
            // aColor starts at 0 and counts past full opacity, so the screen stays black before
            // loading: 1.4 / 0.0035 = 400 fixed steps, or 8 s at the default step.
            if (aColor >= 1.4f)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }
        if (aStartColor >= 0)
        {
            aStartColor -= 0.0035f;
            endingLevelImage.color = new Color(0, 0, 0, aStartColor);
        }
    }
    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(2);
        if (oneShot)
        {
            handBrakeAudio.gameObject.SetActive(true);
            driveAudio.Stop();
            oneShot = false;
        }
        yield return new WaitForSeconds(4);
        toStartGame = true;

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Turn")
        {
            toRotate = true;
            Camera.main.transform.position = new Vector3(-6.281f, 1.25f, -53.75f);
        }
        if(other.gameObject.name == "TurnAgain")
        {
            toRotateAgain = true;
        }
        if (other.gameObject.name == "Stop")
        {
            toStop = true;
            StartCoroutine(StartGame());
        }
    }
    /// <summary>
    /// Linear interpolation with t clamped to 0 to 1, so a long frame can at most land on b. For
    /// example, a = 300, b = 0, t = 0.02 gives 294.
    /// </summary>
    float NumberLerp(float a, float b, float t)
    {
        t = Mathf.Clamp01(t);
        return a + (b - a) * t;
    }
}
