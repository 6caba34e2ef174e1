/*
 * Runs the player's scripted interactions for one level. Each Update reads the left click,
 * advances the car fade-out and toilet-window escape, then calls RayChecker, which casts camera
 * rays to show prompts on productScanner and to open task lists, hide creatures, push the box,
 * talk and enter the car. The open-task-list state in inTaskList is shared: RayChecker sets it,
 * List clears it on E, and LateUpdate mirrors it to inTaskListPublic and toggles the camera
 * controller. FixedUpdate applies the push that RayChecker requests through isPushingBox. Start
 * builds a summary from three persistent-data files, and OnApplicationQuit deletes them.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Serialization;

[Serializable]
public class FourthDayPlayer : MonoBehaviour
{

    [SerializeField] private GameObject directorDoorIndicator;

    /// <summary>
    /// Reach of the interaction rays in world units. The toilet ray uses it divided by 5.75 (about
    /// 0.39), and the talk ray uses it minus 0.25 (2.0).
    /// </summary>
    private float maxRayDistance = 2.25f;

    private PlayerController playerController;

    /// <summary>
    /// Seconds between the kill ray first hitting a lit creature and Update hiding it.
    /// </summary>
    private float creatureDisappearDelta = 0.15f;
    private float timeToDisappearCreature;
    /// <summary>
    /// False while a hide deadline is pending, so further hits do not push the deadline back.
    /// </summary>
    private bool toAdjustTimeToDisappearCreature = true;

    private bool toPlayWarehouseDoorOpeningSound = true;
    private bool toLerpPositionEscapingToilet = true;
    private bool toLerpCamera = true;
    /// <summary>
    /// Absolute time at which the window escape ends. It is set to click time plus 4.5 s, and
    /// Update starts its movement phases 3 s and 1 s before it.
    /// </summary>
    private float timeToGoToFinalPositionEscapinngToilet;

    /// <summary>
    /// Holds the sensitivity the escape sequence zeroes, and is restored when the sequence ends.
    /// </summary>
    private float startMouseSensivity;
    private bool oneTimePushBox = true;
    /// <summary>
    /// Alpha written to the ending image after entering the car. At 0.25 per second it reaches the
    /// scene-loading threshold of 3 after 12 seconds.
    /// </summary>
    private float aColor;

    /// <summary>
    /// Sampled once per frame before RayChecker, so every ray check reacts to the same click.
    /// </summary>
    private bool inputInteract;

    /// <summary>
    /// Set while a task list has disabled the camera controller, so LateUpdate re-enables it once,
    /// after the list closes.
    /// </summary>
    private bool toSetMouseActive;

    /// <summary>
    /// True while a task list is shown. Movement and camera look stay disabled until List clears
    /// it.
    /// </summary>
    private bool inTaskList;
    /// <summary>
    /// Copy of inTaskList written in LateUpdate for other scripts to read.
    /// </summary>
    public bool inTaskListPublic;

    private bool toOpenToiletWindow;
    private bool isPushingBox;
    private bool inCar;

    #region UI Elements
    [SerializeField] private Image crossHair;
    [SerializeField] private Image endImage;
    [SerializeField] private Text directSpeech;
    [SerializeField] private Text helpText;
    [SerializeField] private Text userName;
    #endregion

    #region Layer Masks
    [SerializeField] private LayerMask propLayer;
    [SerializeField] private LayerMask toiletTaskLayer;
    [SerializeField] private InGameUI inGameUI;
    #endregion

    #region Script References
    private CameraController cameraController;
    #endregion

    #region Components
    private CharacterController characterController;
    [SerializeField] private AudioSource heartbeatAudioSource;
    [SerializeField] private AudioSource screamSource;
    [SerializeField] private AudioSource warehouseDoorOpeningSound;
    private AudioSource source;
    #endregion

    #region GameObjects
    #region Task Lists
    [SerializeField] private GameObject directorTaskList;
    [SerializeField] private GameObject warehouseTaskList;
    [SerializeField] private GameObject toiletTaskList;
    #endregion

    private GameObject creature;
    [SerializeField] private GameObject toiletCreature;

    [SerializeField] private GameObject realWarehouseTaskList;

    [SerializeField] private GameObject lastToiletIndicator;

    #region Doors
    [SerializeField] private GameObject door_1;
    [SerializeField] private GameObject door_2;
    [SerializeField] private AutomaticDoor automaticDoors;
    [SerializeField] private StandartDoor toiletDoor;
    #endregion

    [SerializeField] private GameObject mainLight;
    [SerializeField] private GameObject cashier;
    [SerializeField] private GameObject scaryCreature;
    [SerializeField] private GameObject directorScaryCreature;
    [SerializeField] private GameObject warehouseScaryCreature;
    [SerializeField] private Text productScanner;
    #endregion
    #region Transforms
    private Transform toiletWindow;
    #endregion

    [SerializeField] private GameObject slide;
    [SerializeField] private GameObject slide_2;

    [SerializeField] private GameObject toiletIndicator;
    [SerializeField] private GameObject bag;
    [SerializeField] private GameObject notOKAY;
    [SerializeField] private GameObject OKAY;

    [SerializeField] private GameObject toDeletePillsFromShoppingList;

    #region Physics Related Borkers

    [SerializeField] private GameObject doors;
    [SerializeField] private GameObject[] toMoveShoppingListPositions;
    [SerializeField] private Rigidbody box;

    #endregion


    string path_1;
    string path_2;
    string path_3;

    [SerializeField] private Text dataText;
    [SerializeField] private AudioSource creepyMusic;


    void Start()
    {
        playerController = GetComponent<PlayerController>();
        source = GetComponent<AudioSource>();
        heartbeatAudioSource.volume = -1.5f;
        cameraController = Camera.main.GetComponent<CameraController>();
        characterController = GetComponent<CharacterController>();
        #region Writing Data
        path_1 = Application.persistentDataPath + "/" + "DATA_1";
        path_2 = Application.persistentDataPath + "/" + "DATA_2";
        path_3 = Application.persistentDataPath + "/" + "DATA_3";

        // The first two files each add their first line, or a fixed sentence when absent. The
        // third file's first line is inserted into the count sentence and is blank when the file
        // is missing, because ReadingData then returns "".
        dataText.text += File.Exists(path_1) ? "- " + ReadingData(path_1) + "\n" : "- Has not bought unprescripted products" + "\n";
        dataText.text += File.Exists(path_2) ? "- " + ReadingData(path_2) + "\n" : "- Has not used toilet" + "\n";
        dataText.text += "- Has bought " + ReadingData(path_3) + " products in total";

        // Environment.UserName is the operating-system account name of whoever runs the game.
        userName.text = Environment.UserName + " (H-104)";
        #endregion
    }

    /// <summary>
    /// Types str into directSpeech one character every 0.055 s, holds it for time seconds and
    /// clears it, then does the same for str_2 with time_2. The text stays non-empty from the first
    /// character to the final clear, because the second loop adds a character before its first
    /// wait. For ("…", "No", 1.25, 2), "No" takes 0.11 s and then stays for 2 s.
    /// </summary>
    IEnumerator TextAppearing(string str, string str_2, float time, float time_2)
    {
        for (int i = 0; i < str.Length; ++i)
        {
            directSpeech.text += str[i];
            yield return new WaitForSeconds(.055f);
        }
        yield return new WaitForSeconds(time);
        directSpeech.text = "";
        for (int i = 0; i < str_2.Length; ++i)
        {
            directSpeech.text += str_2[i];
            yield return new WaitForSeconds(.055f);
        }
        yield return new WaitForSeconds(time_2);
        directSpeech.text = "";
    }

    #region Ray checkers
    /// <summary>
    /// Casts six rays from the main camera along its forward axis. A later matching ray overwrites
    /// productScanner.text, so the last matching check sets the prompt shown.
    /// </summary>
    private void RayChecker()
    {
        RaycastHit propHit;
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out propHit, maxRayDistance, propLayer))
        {
            // Among propLayer hits, only objects on layer 15 get the Look prompt and react to
            // clicks.
            if (propHit.transform.gameObject.layer == 15)
            {
                productScanner.text = "Look [LMB]";
                if (inputInteract)
                {
                    if (propHit.transform.gameObject.tag == "Paper")
                    {
                        // Child 0 is still active only on the first read, so the scare appears
                        // once. The child is hidden right after.
                        if (propHit.transform.GetChild(0).gameObject.activeSelf)
                        {
                            directorScaryCreature.SetActive(true);
                        }
                        directorTaskList.SetActive(true);
                        directorDoorIndicator.SetActive(false);
                        propHit.transform.GetChild(0).gameObject.SetActive(false);
                        realWarehouseTaskList.SetActive(true);
                        inTaskList = true;
                        door_1.transform.localEulerAngles = new Vector3(0, 0, 70f);
                        door_2.transform.localEulerAngles = new Vector3(0, 0, 70f);
                        // Disabling the controller freezes the player until List turns it back on
                        // when E is pressed.
                        characterController.enabled = false;
                    }

                    if (propHit.transform.gameObject.tag == "Warehouse Paper")
                    {
                        // Same one-time scare check as the director paper. This paper also arms
                        // the toilet door to close and shows both toilet indicators.
                        if (propHit.transform.GetChild(0).gameObject.activeSelf)
                        {
                            warehouseScaryCreature.SetActive(true);
                        }

                        warehouseTaskList.SetActive(true);
                        propHit.transform.GetChild(0).gameObject.SetActive(false);
                        propHit.transform.GetChild(1).gameObject.SetActive(false);
                        inTaskList = true;
                        toiletIndicator.SetActive(true);
                        lastToiletIndicator.SetActive(true);
                        toiletDoor.permanentClose = false;
                        toiletDoor.toClose = true;
                        characterController.enabled = false;
                    }
                }
            }
        }
        RaycastHit toiletHit;
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out toiletHit, (maxRayDistance / 5.75f), toiletTaskLayer))
        {
            productScanner.text = "Open [LMB]";
            if (inputInteract)
            {
                if (toiletHit.transform.gameObject.tag == "Toilet Window")
                {
                    toOpenToiletWindow = true;
                    toiletWindow = toiletHit.transform;
                    characterController.enabled = false;
                    // Starts the 4.5 s escape timeline that Update plays through while
                    // toOpenToiletWindow is set.
                    timeToGoToFinalPositionEscapinngToilet = Time.time + 4.5f;
                }
            }
        }

        RaycastHit killRay;
        // A 1000-unit ray that acts only when the flashlight is on and no list is open.
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out killRay, 1000f, propLayer))
        {
            if ((killRay.transform.gameObject.tag == "Scary Creature") && playerController.flashLight.activeSelf && !inTaskList)
            {
                creature = killRay.transform.gameObject;
                // Uses the creature's own height in the target, so it turns to face the player
                // only around the vertical axis.
                creature.transform.LookAt(new Vector3(this.transform.position.x, creature.transform.position.y, this.transform.position.z));
                if (toAdjustTimeToDisappearCreature)
                {
                    timeToDisappearCreature = Time.time + creatureDisappearDelta;
                    toAdjustTimeToDisappearCreature = false;
                }
            }
        }

        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, maxRayDistance, LayerMask.GetMask("Box")) && oneTimePushBox)
        {
            productScanner.text = "Push [Hold LMB]";
            // Holding the button keeps this true each frame the box is in reach. Looking away
            // clears it through the else branch.
            isPushingBox = Input.GetMouseButton(0);
        }
        else
        {
            isPushingBox = false;
        }

        RaycastHit attackHit;
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out attackHit, maxRayDistance - 0.25f, LayerMask.GetMask("Dead")))
        {
            if (attackHit.collider.gameObject.tag == "TalkCreature")
            {
                productScanner.text = "Talk [LMB]";
                // The empty-text check stops a second dialogue coroutine from starting while one
                // is still typing or showing.
                if (inputInteract && directSpeech.text == "")
                {
                    StartCoroutine(TextAppearing("Me: Ma'am, you good?..", "No", 1.25f, 2f));
                }
            }
        }


        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, maxRayDistance, LayerMask.GetMask("LastCar")))
        {
            if (inputInteract)
            {
                // Stops camera look and movement, and Update then runs the fade-out and next-scene
                // load.
                inCar = true;
                Camera.main.GetComponent<CameraController>().enabled = false;
                GetComponent<CharacterController>().enabled = false;
            }
            productScanner.text = "Get out [LMB]";
        }

    }
    #endregion
    /// <summary>
    /// When E is pressed with a list open, restores movement and hides all three lists.
    /// </summary>
    private void List()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (inTaskList)
            {
                characterController.enabled = true;
                inTaskList = false;
                // Read before hiding, because activeSelf would be false afterwards. The warehouse
                // door sound plays only the first time the director list is closed.
                bool directorListWasOpen = directorTaskList.activeSelf;
                toiletTaskList.SetActive(false);
                warehouseTaskList.SetActive(false);
                directorTaskList.SetActive(false);
                if (directorListWasOpen && toPlayWarehouseDoorOpeningSound)
                {
                    warehouseDoorOpeningSound.Play();
                    toPlayWarehouseDoorOpeningSound = false;
                }
            }
        }
    }

    void Update()
    {
        // Keeps the player's AudioSource between 0 and 0.65 each frame. A volume set to 1
        // elsewhere is pulled back to 0.65 on the next frame.
        source.volume = Mathf.Clamp(source.volume, 0f, 0.65f);
        // The player's own audio is silent while a task list is open.
        source.mute = inTaskList;
        inputInteract = Input.GetMouseButtonDown(0);

        if (inGameUI.pause)
        {
            creepyMusic.Pause();
        }
        else
        {
            creepyMusic.UnPause();
        }

        // Hides the creature once its deadline passes and rearms the kill ray for the next hit.
        if (!toAdjustTimeToDisappearCreature)
        {
            if (Time.time >= timeToDisappearCreature)
            {
                creature.SetActive(false);
                toAdjustTimeToDisappearCreature = true;
            }
        }

        
            if (inCar)
            {
                source.Stop();
                // Music fades by 0.25 per second while the ending image alpha rises at the same
                // rate, until it reaches 3.
                creepyMusic.volume -= 0.25f * Time.deltaTime;

                aColor += 0.25f * Time.deltaTime;
                playerController.endingLevelImage.color = new Color(0, 0, 0, aColor);
                if (aColor >= 3)
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                }
            }
        




        #region Other casual stuff like opening the toilet window
        if (toOpenToiletWindow)
        {
            Vector3 middlePos = new Vector3(4.911f, 1.95f, -5.55f);
            Vector3 endingPos = new Vector3(4.911f, 1.25f, -4f);
            // Each frame, the window turns toward 105 degrees on y and the camera pitch moves 2.5%
            // of the way toward 10. For example, a pitch of 30 becomes 29.5.
            toiletWindow.localRotation = Quaternion.Lerp(toiletWindow.localRotation, Quaternion.Euler(0, 105, 0), 2.25f * Time.deltaTime);
            if (toLerpCamera)
            {
                cameraController.xRotation = NumberLerp(cameraController.xRotation, 10, .025f);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), 1.25f * Time.deltaTime);
            }

            // Saved only while non-zero, so the zero written just below never replaces the stored
            // sensitivity.
            if (cameraController.mouseSensivity != 0)
            {
                startMouseSensivity = cameraController.mouseSensivity;
            }
            if (toLerpPositionEscapingToilet)
            {

                cameraController.mouseSensivity = 0;
                source.volume = 0;
                // With end time T = click + 4.5 s, the player moves toward middlePos from 1.5 s
                // after the click. From 3.5 s, a second lerp toward endingPos also runs in the
                // same frame, and control returns at T.
                if (Time.time >= timeToGoToFinalPositionEscapinngToilet - 3)
                {
                    transform.position = Vector3.Lerp(transform.position, middlePos, Time.deltaTime);

                }
                if (Time.time >= timeToGoToFinalPositionEscapinngToilet - 1)
                {

                    transform.position = Vector3.Lerp(transform.position, endingPos, Time.deltaTime);

                }
                // Ends the sequence: restores audio, movement and sensitivity, sets isHoldingBags,
                // moves the car object to layer 20 and hides the last toilet indicator.
                if (Time.time >= timeToGoToFinalPositionEscapinngToilet)
                {
                    source.volume = 1;
                    characterController.enabled = true;
                    toOpenToiletWindow = false;
                    playerController.isHoldingBags = true;
                    playerController.car.layer = 20;
                    lastToiletIndicator.SetActive(false);
                    cameraController.mouseSensivity = startMouseSensivity;
                    toLerpCamera = false;
                }
            }
        }
        #endregion
        // Clears the flashlight hint once the flashlight is on, and otherwise leaves the current
        // text.
        helpText.text = playerController.flashLight.activeSelf ? "" : helpText.text;
        RayChecker();
        List();
    }
    /// <summary>
    /// Each trigger is destroyed after it fires, so these level changes happen once.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Light Trigger")
        {
            helpText.gameObject.SetActive(true);
            helpText.text = "[F] - Flashlight";
            playerController.shoppingList.SetActive(false);
            playerController.toDisableShoppingList = true;
            creepyMusic.Play();
            // Closes and disables the automatic doors, turns off the main light, removes the
            // cashier and shows the scary creature.
            automaticDoors.PermanentClose();
            automaticDoors.enabled = false;
            mainLight.SetActive(false);
            cashier.SetActive(false);
            scaryCreature.SetActive(true);
            Destroy(collider.gameObject);
            return;
        }

        if (collider.gameObject.name == "ToiletTrigger")
        {
            toiletDoor.permanentClose = true;
            toiletDoor.toPlaySound = true;
            toiletDoor.theEnd = true;
            lastToiletIndicator.SetActive(false);
            Destroy(collider.gameObject);
            // Puts the box on layer 16 once the toilet trigger has been crossed.
            box.gameObject.layer = 16;
        }
    }

    /// <summary>
    /// Runs after Update, so a list closed by List this frame gives camera control back in the same
    /// frame.
    /// </summary>
    void LateUpdate()
    {

        if (inTaskList == false)
        {

            inTaskListPublic = false;

            if (toSetMouseActive == true)
            {
                cameraController.enabled = true;
                toSetMouseActive = false;
            }
            return;
        }
        else
        {
            inTaskListPublic = true;
            cameraController.enabled = false;
            toSetMouseActive = true;
        }



    }
    void FixedUpdate()
    {
        if (isPushingBox)
        {
            // Adds an impulse of 2 along the box's local forward on every physics step while the
            // push is held.
            box.AddRelativeForce(Vector3.forward * 2, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// Plain linear interpolation with no frame-time scaling. NumberLerp(0, 10, 0.025) returns
    /// 0.25.
    /// </summary>
    float NumberLerp(float a, float b, float t)
    {
        Mathf.Clamp01(t);
        return a + (b - a) * t;
    }

    /// <summary>
    /// Returns the file's first line, or "" when the file does not exist. ReadLine gives null for
    /// an empty file.
    /// </summary>
    string ReadingData(string path)
    {
        string data = "";
        if (File.Exists(path))
        {
            using (var sr = new StreamReader(path))
                data = sr.ReadLine();
        }
        else
        {
            data = "";
        }
        return data;
    }

    /// <summary>
    /// Removes the three summary files when the game quits. File.Delete does not throw for a file
    /// that is already gone.
    /// </summary>
    private void OnApplicationQuit()
    {

        File.Delete(path_1);
        File.Delete(path_2);
        File.Delete(path_3);
    }
}
