using UnityEngine;
using UnityEngine.UI;

public class Torture : MonoBehaviour
{
    [SerializeField]
    private GameObject player;
    [SerializeField]
    private GameObject mainCamera;
    [SerializeField]
    private InGameUI inGameUI;

    private GameObject torture;

    [SerializeField]
    private GameObject armsForKnife;
    [SerializeField]
    private GameObject secondCoffin;

    private AudioSource heartbeatAudioSource;
    private AudioSource shotSound, knifeSound;

    private PlayerController playerController;
    private CameraController cameraController;
    private CharacterController playerCharacterController;

    [SerializeField]
    private Image blackScreenImage;
    [SerializeField]
    private Text thankingText;

    private float timeToTorture, endScreenCounter, timeToLookAtArms;
    private float alphaTextColor = -1.5f;
    private bool toShotHead, toHeartBeat, toStabKnife;
    private bool oneTimePlaySound = true;

    /// <summary>
    /// Rifle offset and rotation relative to the main camera; ShootingHead eases the rifle toward
    /// them each frame.
    /// </summary>
    private Vector3 riflePosition = new Vector3(0f, -0.025f, 1.8f);
    private Vector3 rifleRotation = new Vector3(0f, 180f, 0f);

    /// <summary>
    /// Caches components from the serialized objects. The heartbeat AudioSource must sit on this
    /// same GameObject.
    /// </summary>
    void Start()
    {
        playerController = player.GetComponent<PlayerController>();
        heartbeatAudioSource = GetComponent<AudioSource>();
        playerCharacterController = player.GetComponent<CharacterController>();
        cameraController = mainCamera.GetComponent<CameraController>();
    }

    /// <summary>
    /// Nothing runs until TotureDeviceChecker sets a flag. If both flags were set, the rifle branch
    /// would win.
    /// </summary>
    void Update()
    {
        if (toShotHead)
        {
            ShootingHead();
        }
        else if (toStabKnife)
        {
            Knife();
        }
    }

    /// <summary>
    /// Called every frame of a sequence, so volume climbs by 0.0025 per frame, while toHeartBeat
    /// limits Play to a single call.
    /// </summary>
    private void HeartBeat()
    {
        heartbeatAudioSource.volume += 0.0025f;
        if (toHeartBeat)
        {
            heartbeatAudioSource.Play();
            toHeartBeat = false;
        }
    }

    private void EndScreen()
    {
        // The step is per frame, not per second, so the timing of the end screen depends on frame
        // rate.
        endScreenCounter += 0.005f;
        blackScreenImage.color = Color.black;

        heartbeatAudioSource.Stop();

        // alphaTextColor starts at -1.5, so the text stays invisible for 1500 frames. After 2000
        // frames the counter reaches 10 and alpha reaches 0.5. Alpha then holds until 13 and fades
        // at 0.01 per frame.
        if (endScreenCounter < 10f)
        {
            alphaTextColor += 0.001f;
            thankingText.color = new Color(1, 1, 1, alphaTextColor);
        }
        else if (endScreenCounter >= 13f)
        {
            alphaTextColor -= 0.01f;
            thankingText.color = new Color(1, 1, 1, alphaTextColor);
        }

        // Quitting has no effect in the editor, which is why there is also a log line.
        if (endScreenCounter >= 18f)
        {
            Application.Quit();
            Debug.Log("Quit!");
        }
    }

    /// <summary>
    /// Entry point for the sequence, reading the chosen object from playerController.tortureDevice.
    /// The character and camera controllers are disabled so they don't fight the scripted motion. A
    /// tag other than Rifle or Knife disables them but starts nothing.
    /// </summary>
    public void TotureDeviceChecker()
    {
        inGameUI.toPause = false;

        torture = playerController.tortureDevice;
        torture.GetComponent<MeshCollider>().enabled = false;
        playerCharacterController.enabled = false;
        cameraController.enabled = false;

        if (torture.tag == "Rifle")
        {
            shotSound = torture.GetComponent<AudioSource>();
            timeToTorture = Time.time + 10f;

            toHeartBeat = true;
            toShotHead = true;
        }
        else if (torture.tag == "Knife")
        {
            knifeSound = torture.GetComponent<AudioSource>();

            armsForKnife.SetActive(true);
            // The knife mesh is hidden and armsForKnife is shown in its place.
            torture.GetComponent<MeshRenderer>().enabled = false;
            timeToLookAtArms = Time.time + 2.0f;
            timeToTorture = Time.time + 10f;

            toHeartBeat = true;
            toStabKnife = true;
        }
    }

    private void ShootingHead()
    {
        HeartBeat();

        // A Lerp factor of 1.25 * deltaTime covers a fraction of the remaining gap each frame, so
        // the rifle approaches the target without exactly reaching it.
        torture.transform.SetParent(Camera.main.transform);
        torture.transform.localPosition = Vector3.Lerp(torture.transform.localPosition, riflePosition, 1.25f * Time.deltaTime);
        torture.transform.localRotation = Quaternion.Lerp(torture.transform.localRotation, Quaternion.Euler(rifleRotation), 1.25f * Time.deltaTime);

        if (Time.time >= timeToTorture)
        {
            EndScreen();
            // The flag is shared by both devices, so the device sound plays once even though
            // EndScreen runs every frame.
            if (oneTimePlaySound)
            {
                shotSound.Play();
                oneTimePlaySound = false;
            }
        }
    }

    private void Knife()
    {
        if (mainCamera.transform.localEulerAngles.x > 26.235f && Time.time < timeToLookAtArms)
        {
            mainCamera.transform.localRotation = Quaternion.Lerp(mainCamera.transform.localRotation, Quaternion.Euler(0f, 0f, 0f), 1f * Time.deltaTime);
        }

        HeartBeat();

        if (Time.time >= timeToLookAtArms)
        {
            mainCamera.transform.localRotation = Quaternion.Lerp(mainCamera.transform.localRotation, Quaternion.Euler(26.235f, 0f, 0f), 1f * Time.deltaTime);
        }

        if (Time.time >= timeToTorture)
        {
            EndScreen();
            if (oneTimePlaySound)
            {
                knifeSound.Play();
                oneTimePlaySound = false;
            }
        }
    }
}
