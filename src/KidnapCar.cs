/*
 * Plays a scripted scene in a moving car. Each frame the object moves forward along its local z
 * axis and a head turns to face the player. Start picks one of two coroutine scripts by toTalk.
 * The long script types out a dialogue and then offers a pill that the player takes with Y or
 * refuses once with N. The short script shows one line, fades to black and loads scene 4.
 * Coroutines pass control to Update and FixedUpdate only through boolean flags, and they read
 * timeToStartTalking, which TextAppearing sets, to know how long each typed line lasts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using System.Collections;

public class KidnapCar : MonoBehaviour
{
    /// <summary>
    /// Picks the script that Start runs, and also decides whether FixedUpdate loads scene 2 once
    /// the fade to black is complete.
    /// </summary>
    [SerializeField] private bool toTalk;
    [SerializeField] private Image eyesImage;
    [SerializeField] private Text howToTakePill;
    [SerializeField] private Image crossHair;
    [SerializeField] private GameObject head;
    [SerializeField] private GameObject cashierHead;
    [SerializeField] private GameObject pill;
    [SerializeField] private Transform player;
    [SerializeField] private Transform leftDoor;
    [SerializeField] private Transform rightDoor;
    [SerializeField] private Transform shoulder;
    [SerializeField] private Transform elbow;
    [SerializeField] private Transform hand;
    private AudioSource audioSource;
    [SerializeField] private AudioSource shotSound;
    [SerializeField] private PostProcessVolume psychedelicVFX;
    private CameraController cameraController;
    [SerializeField] private Text directSpeech;

    /// <summary>
    /// Target Euler angles that the heads and arm joints ease toward.
    /// </summary>
    private Vector3 finalHeadRotation = new Vector3(80f, -90f, 0f);
    private Vector3 startRotation = new Vector3(23f, -175f, -80f);

    private Vector3 shoulderRotation = new Vector3(-6, 47, 40);
    private Vector3 elbowRotation = new Vector3(-74.6f, 169f, -115.5f);
    private Vector3 handRotation = new Vector3(-32.5f, 21, -23);

    /// <summary>
    /// Captured in Start so that FixedUpdate can swing the arm back to its resting pose after the
    /// pill is taken.
    /// </summary>
    private Quaternion startShoulderRotation;
    private Quaternion startElbowRotation;
    private Quaternion startHandRotation;

    private float speed = 2.8f;
    /// <summary>
    /// FixedUpdate clamps this to 0..1 before changing it, so the start value acts as 1. It then
    /// drops by 0.005 per fixed step: the black overlay goes from opaque to clear in 200 steps.
    /// </summary>
    private float aColor = 1.1f;
    /// <summary>
    /// StartCoroutine runs TextAppearing up to its first yield, so this is already set when the
    /// caller's next line waits on it.
    /// </summary>
    private float timeToStartTalking;
    private float textAColor = 1f;
    /// <summary>
    /// Raised or lowered in FixedUpdate without a limit and clamped to 0..1 in Update before it is
    /// applied.
    /// </summary>
    private float howToTakePillColorA;

    private bool toRotateHeadBack;
    private bool toRotateHead;
    private bool toStartLoop;
    private bool toStartAnimation;
    private bool interactWithPill;
    /// <summary>
    /// Set after the first refusal, so N stops working and Y is the only choice left.
    /// </summary>
    private bool secondDismiss;
    /// <summary>
    /// Set once the pill is taken. It locks out any further Y or N input and starts the camera
    /// turn.
    /// </summary>
    private bool notToCheckForInput;
    private bool toPsychedel;
    private bool toEndLevel;
    private bool toStopGivingArm;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();

        if (toTalk)
        {
            StartCoroutine(EveryDirectSpeechHolder());
        }
        else
        {
            StartCoroutine(BetweenFirstAndSecondDays());
        }

        // The coroutines started above first wait several seconds, so this field is assigned
        // before Update needs it.
        cameraController = Camera.main.GetComponent<CameraController>();
        startShoulderRotation = shoulder.localRotation;
        startElbowRotation = elbow.localRotation;
        startHandRotation = hand.localRotation;
        
    }

    /// <summary>
    /// Short script. After the line is typed, the head turns. The fade starts 2.5 s later, and
    /// scene 4 loads 7.5 s after that, whether or not the fade has finished.
    /// </summary>
    IEnumerator BetweenFirstAndSecondDays()
    {
        yield return new WaitForSeconds(6f);
        StartCoroutine(TextAppearing("She: It's just a beginning...", 2f));
        yield return new WaitForSeconds(timeToStartTalking);
        directSpeech.text = "";
        toRotateHead = true;
        yield return new WaitForSeconds(2.5f);
        toEndLevel = true;
        yield return new WaitForSeconds(7.5f);
        SceneManager.LoadScene(4);
    }

    /// <summary>
    /// TextAppearing appends to the existing text, so each line is cleared before the next one
    /// starts.
    /// </summary>
    IEnumerator EveryDirectSpeechHolder()
    {
        yield return new WaitForSeconds(7.5f);
        StartCoroutine(TextAppearing("You: What?! What happened? I can't remember...", 2f));
        yield return new WaitForSeconds(timeToStartTalking);
        toRotateHead = true;
        directSpeech.text = "";
        StartCoroutine(TextAppearing("She: The time is now... NOW!!!", 2f));
        yield return new WaitForSeconds(timeToStartTalking);
        directSpeech.text = "";
        StartCoroutine(TextAppearing("She: You were chosen to see the things others cannot...", 2f));
        yield return new WaitForSeconds(timeToStartTalking);
        directSpeech.text = "";
        StartCoroutine(TextAppearing("She: Trust me...", 2f));
        yield return new WaitForSeconds(timeToStartTalking);
        directSpeech.text = "";
        StartCoroutine(TextAppearing("She: But this would be your choice...", 4f));
        yield return new WaitForSeconds(timeToStartTalking);
        directSpeech.text = "";
        // Starts the arm reaching out and the key hint fading in. The crosshair is hidden while
        // the choice is pending.
        toStartAnimation = true;
        pill.SetActive(true);
        crossHair.gameObject.SetActive(false);
    }

    /// <summary>
    /// After the pill is taken: two lines, a 4 s pause, then the post-process effect ramps up for
    /// 26 s before the fade to black. FixedUpdate then loads scene 2.
    /// </summary>
    IEnumerator Took()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(TextAppearing("She, 'Good boy...'", 2f));
        yield return new WaitForSeconds(timeToStartTalking);
        directSpeech.text = "";
        StartCoroutine(TextAppearing("She, 'Now relax...'", 2f));
        yield return new WaitForSeconds(timeToStartTalking);
        directSpeech.text = "";
        yield return new WaitForSeconds(4f);
        toPsychedel = true;
        yield return new WaitForSeconds(26f);
        toEndLevel = true;
    }

    /// <summary>
    /// Resetting interactWithPill makes FixedUpdate fade the hint back in, now showing the new
    /// text.
    /// </summary>
    IEnumerator Dismissed()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(TextAppearing("She, 'Asshole! Wrong choice! WRONG!'", 2.5f));
        yield return new WaitForSeconds(timeToStartTalking);
        directSpeech.text = "";
        StartCoroutine(TextAppearing("She, 'You must take! MUST TAKE IT!'", 1.5f));
        yield return new WaitForSeconds(timeToStartTalking);
        directSpeech.text = "";
        howToTakePill.text = "To take - [Y], You cannot dismiss it...";
        interactWithPill = false;
        secondDismiss = true;
        crossHair.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Uses the head's own height so the look rotation only turns the head around its vertical
        // axis.
        Vector3 pos = new Vector3(player.position.x, head.transform.position.y, player.position.z);
        head.transform.LookAt(pos);

        speed = Mathf.Clamp(speed, 0f, 100f);
        transform.Translate(0f, 0f, speed * Time.deltaTime);

        if (toRotateHeadBack)
        {
            // Slerping by a factor scaled with deltaTime eases the rotation quickly at first and
            // slows as it nears the target. finalHeadRotation takes precedence over startRotation.
            cashierHead.transform.localRotation = Quaternion.Slerp(cashierHead.transform.localRotation, Quaternion.Euler(finalHeadRotation), 2.5f * Time.deltaTime);
        }
        else if (toRotateHead)
        {
            cashierHead.transform.localRotation = Quaternion.Slerp(cashierHead.transform.localRotation, Quaternion.Euler(startRotation), 2.5f * Time.deltaTime);
        }

        if (toStartLoop && textAColor > 0)
        {
            textAColor -= Time.deltaTime * 0.2f;
            directSpeech.color = new Color(directSpeech.color.r, directSpeech.color.g, directSpeech.color.b, textAColor);
        }

        if (toStartAnimation)
        {
            if (!toStopGivingArm)
            {
                shoulder.localRotation = Quaternion.Slerp(shoulder.localRotation, Quaternion.Euler(shoulderRotation), 3 * Time.deltaTime);
                elbow.localRotation = Quaternion.Slerp(elbow.localRotation, Quaternion.Euler(elbowRotation), 3 * Time.deltaTime);
                hand.localRotation = Quaternion.Slerp(hand.localRotation, Quaternion.Euler(handRotation), 3 * Time.deltaTime);
            }
            
            // The clamp is needed here because FixedUpdate changes the value without bounds.
            howToTakePillColorA = Mathf.Clamp(howToTakePillColorA, 0f, 1f);
            howToTakePill.color = new Color(howToTakePill.color.r, howToTakePill.color.g, howToTakePill.color.b, howToTakePillColorA);
            
            if (Input.GetKeyDown(KeyCode.Y) && !notToCheckForInput)
            {
                // Hiding the pill is the signal FixedUpdate uses to retract the arm.
                pill.SetActive(false);
                StartCoroutine(Took());
                interactWithPill = true;
                notToCheckForInput = true;
                crossHair.gameObject.SetActive(true);
            }

            else if (Input.GetKeyDown(KeyCode.N) && !secondDismiss && !notToCheckForInput)
            {
                // Not blocked by notToCheckForInput, so the player can still press Y after
                // refusing.
                StartCoroutine(Dismissed());
                interactWithPill = true;
                crossHair.gameObject.SetActive(true);
            }

            if (notToCheckForInput)
            {
                // Eases the camera toward a yaw of 360 (facing forward) once the pill is taken.
                Camera.main.transform.localRotation = Quaternion.Lerp(cameraController.transform.localRotation, Quaternion.Euler(0f, 360f, 0f), 1.5f * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Types str one character every 0.07 s, then holds it for timeToDisAppear. The duration is
    /// written before the first yield so that callers can read it right away.
    /// </summary>
    IEnumerator TextAppearing(string str, float timeToDisAppear)
    {
        float timeToDrawTheNextCharacter = 0.07f;
        // For example, "She: Trust me..." has 16 characters: 16 × 0.07 + 2 + 0.5 = 3.62 s.
        timeToStartTalking = str.Length * timeToDrawTheNextCharacter + timeToDisAppear + 0.5f;

        for (int i = 0; i < str.Length; i++)
        {
            directSpeech.text += str[i];
            yield return new WaitForSeconds(timeToDrawTheNextCharacter);
        }
        yield return new WaitForSeconds(timeToDisAppear);
    }

    /// <summary>
    /// All changes here are fixed amounts per physics step, not per second.
    /// </summary>
    private void FixedUpdate()
    {
        aColor = Mathf.Clamp(aColor, 0f, 1f);

        if (toPsychedel)
        {
            // Raises the volume's weight by 0.001 per fixed step while the effect is active.
            psychedelicVFX.weight += 0.001f;
        }

        if (toStartAnimation)
        {
            if (!interactWithPill)
            {
                // At 0.025 per step, the hint takes 40 fixed steps to fade fully in or out.
                howToTakePillColorA += 0.025f;
            }
            else
            {
                howToTakePillColorA -= 0.025f;

                // The pill is hidden only by Y. After N it stays visible, so the arm stays held
                // out.
                if (!pill.activeSelf)
                {
                    // Stops Update's reach-out slerp so that it does not fight this return slerp.
                    toStopGivingArm = true;
                    shoulder.localRotation = Quaternion.Slerp(shoulder.localRotation, startShoulderRotation, 0.5f * Time.deltaTime);
                    elbow.localRotation = Quaternion.Slerp(elbow.localRotation, startElbowRotation, 0.5f * Time.deltaTime);
                    hand.localRotation = Quaternion.Slerp(hand.localRotation, startHandRotation, 0.5f * Time.deltaTime);
                }
            }
        }

        if (toEndLevel)
        {
            aColor += 0.005f;
            eyesImage.color = new Color(0f, 0f, 0f, aColor);
            // Only the long script loads scene 2 here. The short script loads scene 4 from its
            // coroutine.
            if (aColor >= 1f && toTalk)
            {
                SceneManager.LoadScene(2);
            }
        }
        else
        {
            aColor -= 0.005f;
            eyesImage.color = new Color(0f, 0f, 0f, aColor);
        }
    }
}
