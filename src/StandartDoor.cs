/*
 * Animates a door from public flags that other code sets: toOpen or toClose eases rotation toward
 * openedRotation or the starting pose, and toPlaySound plays the clip once. permanentClose clears
 * both flags, snaps the door shut and, unless theEnd is set, swaps in the locked clip.
 */
using UnityEngine;

public class StandartDoor : MonoBehaviour
{
    [SerializeField]
    private Vector3 openedRotation;

    [SerializeField]
    private AudioClip lockedDoorSound;

    private Vector3 closedRotation;

    private AudioSource audioSource;
    private AudioClip startDoorSound;
    private float smooth = 4.25f;

    public bool toOpen, toClose, toPlaySound, permanentClose;

    [HideInInspector]
    public bool theEnd;


    void Start()
    {
        // The scene pose at Start becomes the closed rotation.
        closedRotation = transform.eulerAngles;

        audioSource = GetComponent<AudioSource>();
        startDoorSound = audioSource.clip;
    }

    void Update()
    {
        if (toOpen)
        {
            if (toPlaySound)
            {
                audioSource.Play();
                toPlaySound = false;
            }

            // Slerp by 4.25 × deltaTime each frame keeps closing part of the remaining gap to the
            // target.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(openedRotation), smooth * Time.deltaTime);
        }
        else if (toClose)
        {
            if (toPlaySound)
            {
                audioSource.Play();
                toPlaySound = false;
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(closedRotation), smooth * Time.deltaTime);
        }

        if(permanentClose)
        {
            toOpen = false;
            toClose = false;
            if (toPlaySound)
            {
                audioSource.Play();
                toPlaySound = false;
                // Playing under permanentClose clears theEnd, so the locked clip is set for later
                // plays.
                theEnd = false;
            }
            
            transform.rotation = Quaternion.Euler(closedRotation);

            if (!theEnd)
            {
                audioSource.clip = lockedDoorSound;
            }
        } else
        {
            // Leaving permanentClose restores the original clip.
            audioSource.clip = startDoorSound;
        }
        
    }




}
