/*
 * Swings a door toward a serialized open rotation or back to the rotation it had at Start, driven
 * by public flags that other code sets. toOpen takes precedence over toClose. When a move starts
 * with toPlaySound set, the door plays its sound once and clears the flag. Opening also schedules
 * a scream 0.2 s later, which plays at most once for the life of the component.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class LastOpeningDoor : MonoBehaviour
{
    [SerializeField] private Vector3 openedRotation;
    private Vector3 closedRotation;
    private AudioSource audioSource;
    [SerializeField] private AudioSource screamAudio;

    public bool toOpen;
    public bool toClose;
    private float smooth = 4.25f;
    private bool toScream = true;

    public bool toPlaySound;

    void Start()
    {
        // The pose at Start is treated as the closed rotation.
        closedRotation = transform.localEulerAngles;
        audioSource = GetComponent<AudioSource>();
    }

    IEnumerator Scream()
    {
        yield return new WaitForSeconds(0.2f);
        // toScream starts true and is never reset, so later openings stay silent.
        if (toScream)
        {
            screamAudio.Play();
            toScream = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (toOpen)
        {
            if (toPlaySound)
            {
                audioSource.Play();
                StartCoroutine(Scream());
                toPlaySound = false;
            }
            // Eases toward the target every frame while the flag is set, slowing as it gets
            // closer.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(openedRotation), smooth * Time.deltaTime);
        }

        else if (toClose)
        {
            if (toPlaySound)
            {
                audioSource.Play();
                toPlaySound = false;
            }
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(closedRotation), smooth * Time.deltaTime);
        }
    }
}
