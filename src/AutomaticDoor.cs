/*
 * Slides a pair of door leaves between their placement at load and fixed open positions whenever
 * an object tagged Player enters or leaves this object's trigger. Start records the closed
 * positions. The trigger callbacks set exactly one of toOpen or toClose and play the sound, and
 * Update then eases both leaves toward the matching target every frame.
 */
using UnityEngine;

public class AutomaticDoor : MonoBehaviour
{
    [SerializeField] private Vector3 leftOpenedPosition;
    [SerializeField] private Vector3 rightOpenedPosition;
    [SerializeField] private GameObject leftDoor;
    [SerializeField] private GameObject rightDoor;

    /// <summary>
    /// Captured in Start from the leaves' world positions, so wherever the leaves sit when the
    /// scene loads is what counts as closed.
    /// </summary>
    Vector3 closedPositionRight;
    Vector3 closedPositionLeft;

    public bool toOpen;
    public bool toClose;

    [SerializeField] bool isBroken;
    private AudioSource audioSource;
    /// <summary>
    /// This is the Lerp rate per second. With 3.5 at 60 fps (deltaTime about 0.0167), each frame
    /// covers about 5.8% of the remaining distance, so the leaves approach their target ever more
    /// slowly and never land on it exactly.
    /// </summary>
    float smooth = 3.5f;
    private void Start()
    {
        closedPositionRight = rightDoor.transform.position;
        closedPositionLeft = leftDoor.transform.position;
        audioSource = GetComponent<AudioSource>();
    }
    /// <summary>
    /// Snaps both leaves to the closed positions at once. It leaves toOpen unchanged, so if it is
    /// still set, the next Update pulls the leaves open again.
    /// </summary>
    public void PermanentClose()
    {
        leftDoor.transform.position = closedPositionLeft;
        rightDoor.transform.position = closedPositionRight;
    }
    private void Update()
    {
        if (toOpen)
        {
            leftDoor.transform.position = Vector3.Lerp(leftDoor.transform.position, leftOpenedPosition, smooth * Time.deltaTime);
            rightDoor.transform.position = Vector3.Lerp(rightDoor.transform.position, rightOpenedPosition, smooth * Time.deltaTime);
        }
        else if (toClose)
        {
            leftDoor.transform.position = Vector3.Lerp(leftDoor.transform.position, closedPositionLeft, smooth * Time.deltaTime);
            rightDoor.transform.position = Vector3.Lerp(rightDoor.transform.position, closedPositionRight, smooth * Time.deltaTime);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            toOpen = true;
            toClose = false;

            // The sound starts only if it is not already playing and the component is enabled, so
            // a quick enter and exit does not restart it.
            if (!audioSource.isPlaying && this.enabled)
            {
                audioSource.Play();
            }
        }
    } 
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            toClose = true;
            toOpen = false;

            if (!audioSource.isPlaying && this.enabled)
            {
                audioSource.Play();
            }
        }
    }
}
