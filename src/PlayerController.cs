/*
 * Drives a first-person shopper through scripted levels. Each Update reads the movement axes and
 * the left-click press, then runs the flashlight toggle, CharacterController movement, a
 * camera-forward raycast and the shopping-list toggle. The raycast picks its action from the hit
 * object's layer or tag: doors, products, shopping bags, the toilet, rifle or knife, and the car.
 * A product is picked up when clicked, follows the camera while the button is held, drops on
 * release, and is pushed away by a right click that FixedUpdate applies. Three files under
 * persistentDataPath hold progress: SavingData writes them, Start reads the bought count back and
 * OnApplicationQuit deletes them. FixedUpdate fades the global volume in and a black overlay out,
 * and after the car is entered fades the overlay back in and loads the next build-index scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Camera object that supplies the AudioListener, the pickup AudioSource and the
    /// CameraController; it is also the ray origin and the parent a held product rides on.
    /// </summary>
    [SerializeField]
    private GameObject mainCamera;
    
    public GameObject flashLight;
    public GameObject shoppingList;
    // For bags
    [SerializeField]
    private GameObject lBag, rBag, hands;
    // Ending level
    public GameObject car;
    /// <summary>
    /// Product currently in hand; set on pickup in RayChecker and read by Update and both
    /// ThrowProduct overloads, which only run after a pickup has set it.
    /// </summary>
    private GameObject product;
    /// <summary>
    /// Optional component; when present, its inTaskListPublic flag is copied every Update and
    /// blocks opening the shopping list, and urinating is refused.
    /// </summary>
    private FourthDayPlayer fourthDayPlayer;
    [SerializeField]
    private InGameUI inGameUI;
    [SerializeField]
    private Torture torture;
    /// <summary>
    /// Shopping list labels; ProductChecker compares product tags with their text and appends " -
    /// done" on a match, so each entry can be ticked once.
    /// </summary>
    [SerializeField]
    private Text[] shoppingListPositions;
    public string[] productToButName;
    /// <summary>
    /// Speeds are per second: Update multiplies the axes by speed and Time.deltaTime, and Movement
    /// swaps speed only after moving, so a sprint change takes effect the next frame.
    /// </summary>
    private float speed = 2.5f, sprintSpeed = 3.5f;
    private float startSpeed;
    private float maxRayDistance = 2.25f;
    /// <summary>
    /// After any release, RayChecker refuses a new pickup until Time.time reaches timeToThrow, 0.1
    /// s later.
    /// </summary>
    private float throwDelta = .1f, timeToThrow;
    /// <summary>
    /// Shown by Update rounded to cents, e.g. 19.999 becomes 1999.9, rounds to 2000 and displays as
    /// "20$".
    /// </summary>
    public float money = 250.0f;
    /// <summary>
    /// aColor is the ending overlay alpha raised by InCar; aStartColor is the opening overlay
    /// alpha, lowered by 0.0035 per FixedUpdate from 1.1 until it drops below zero, about 315
    /// steps.
    /// </summary>
    private float aColor, aStartColor = 1.1f;
    float startMouseSensivity;
    /// <summary>
    /// Count of checked products carried between scenes through path_3: Start reads it and entering
    /// the car writes it.
    /// </summary>
    int numberOfBoughtProducts;
    /// <summary>
    /// toTake keeps the held product following the camera; inputInteract is this frame's
    /// left-button press; toToggleFlashlight true means the next F press turns the light on.
    /// </summary>
    private bool
        isHolding,
        toTake,
        inList,
        inCar,
        inputInteract,
        isInListFourthDay,
        toTakeBags,
        toToggleFlashlight = true;
    /// <summary>
    /// Set once the bags are taken; it blocks product pickup and unlocks the car interaction.
    /// </summary>
    public bool isHoldingBags;
    /// <summary>
    /// Blocks opening the list with E but not closing it.
    /// </summary>
    public bool toDisableShoppingList;
    [SerializeField]
    private bool toSayCouponIsExpired;
    /// <summary>
    /// Set by a right click while holding and consumed in FixedUpdate, so the throwing force is
    /// applied in a physics step.
    /// </summary>
    private bool toTHROW = false;
    /// <summary>
    /// True for the whole toilet sequence; Update keeps posing the player each frame until Pee
    /// clears it.
    /// </summary>
    private bool toPee = false;
    private bool hasNotBoughtOdd;
    /// <summary>
    /// Stops Pee from being started again on every frame of the sequence; Pee resets it when done.
    /// </summary>
    private bool oneTimePee = true;
    /// <summary>
    /// Limits the toilet flag write in Pee to the first use.
    /// </summary>
    [SerializeField]
    private bool onePeeed = true;
    /// <summary>
    /// Limits the off-list purchase write in ProductChecker to the first such product.
    /// </summary>
    [SerializeField]
    private bool oneHasBoughtOddProduct = true;
    private float horizontal, vertical;
    private Vector3 movement;
    private Vector3 startProductScale;
    private Vector3 productPosition = new Vector3(0f, 0f, .65f);
    /// <summary>
    /// Right bag offset; the left bag uses the same values with x negated, and both take y negated
    /// so the bags hang below.
    /// </summary>
    [SerializeField]
    private Vector3 bagsPosition = new Vector3(.6f, .8f, .5f);
    /// <summary>
    /// Listed items still to buy; once it reaches zero Update puts lBag on layer 7, which
    /// RayChecker needs before the bags can be taken.
    /// </summary>
    private int mustBuyProducts = 3;
    public Image crossHair;
    public Image endingLevelImage;
    public Text moneyText, productScanner;

    /// <summary>
    /// Flag files under persistentDataPath: path_1 records an off-list purchase, path_2 toilet use,
    /// path_3 the bought-product count.
    /// </summary>
    private string path_1;
    private string path_2;
    private string path_3;

    
    
    private CharacterController character;
    public LayerMask propLayer;
    private AudioSource source;
    private AudioSource pickUpSource;
    private AudioListener listener;
    private AudioSource peeSound, flashlightAudio;
    public Transform startProductParent;
    private Collider productCollider;

    /// <summary>
    /// Toilet being used; the player is parented to it for the sequence, and its "Peeer" tag picks
    /// which of two poses Update eases to.
    /// </summary>
    private GameObject peeer;
    private ParticleSystem peeParticles;
    private CameraController cameraController;

    [SerializeField]
    private Text directSpeech;

    /// <summary>
    /// Set to the rifle or knife being looked at just before torture.TotureDeviceChecker is called.
    /// </summary>
    [HideInInspector]
    public GameObject tortureDevice;

    private void Start()
    {
        // Global volume starts muted; FixedUpdate raises it by 0.005 per step and clamps at 1, so
        // sound fades in over 200 physics steps.
        AudioListener.volume = 0.0f;

        listener = mainCamera.GetComponent<AudioListener>();
        listener.enabled = true;

        pickUpSource = mainCamera.GetComponent<AudioSource>();

        mainCamera.GetComponent<CameraController>().enabled = true;
        enabled = true;
        flashLight.SetActive(false);

        character = GetComponent<CharacterController>();

        startSpeed = speed;

        // Fills the list labels before any product can be checked against them.
        ShoppingListRearrangement();

        fourthDayPlayer = GetComponent<FourthDayPlayer>();

        source = GetComponent<AudioSource>();
        source.Play();
        // These lookups depend on hierarchy order: the flashlight click sits on the second-to-last
        // child and the pee particles on child index 3.
        flashlightAudio = transform.GetChild(transform.childCount - 2).GetComponent<AudioSource>();


        peeParticles = transform.GetChild(3).GetComponent<ParticleSystem>();
        peeSound = peeParticles.GetComponent<AudioSource>();

        cameraController = mainCamera.GetComponent<CameraController>();

        path_1 = Application.persistentDataPath + "/DATA_1";
        path_2 = Application.persistentDataPath + "/DATA_2";
        path_3 = Application.persistentDataPath + "/DATA_3";
        // Restores the count saved when the previous scene ended in the car; without the file it
        // stays 0, and a first line that is not an integer makes Convert throw.
        if (File.Exists(path_3))
        {
            using (StreamReader sr = new StreamReader(path_3))
            {
                numberOfBoughtProducts = Convert.ToInt32(sr.ReadLine());
            }
        }

    }
    private void Movement()
    {
        // Gravity is a fixed downward displacement of 6 units per second, not an accelerating
        // fall; horizontal and vertical already include speed and deltaTime.
        Vector3 gravityForce = new Vector3(0f, -6.0f * Time.deltaTime, 0f);

        movement = transform.right * horizontal + transform.forward * vertical + gravityForce;
        
        // Footstep loop volume follows the controller's speed, so it is silent when standing
        // still.
        source.volume = character.velocity.magnitude;

        character.Move(movement);
        
        if (Input.GetKey(KeyCode.LeftShift))
        {
            speed = sprintSpeed;
            source.pitch = 1.2f;
        } else
        {
            speed = startSpeed;
            source.pitch = 1f;
        }
    }
    private void FlashLight()
    {
        // Each F press plays the click and flips the light; toToggleFlashlight records which way
        // the next press goes.
        if(Input.GetKeyDown(KeyCode.F) && toToggleFlashlight)
        {
            flashlightAudio.Play();
            flashLight.SetActive(true);

            toToggleFlashlight = false;
        }
        else if (Input.GetKeyDown(KeyCode.F) && !toToggleFlashlight)
        {
            flashlightAudio.Play();
            flashLight.SetActive(false);

            toToggleFlashlight = true;
        }
    }

    private void RayChecker()
    {
        // Cleared every frame so a prompt shows only while the ray is on something.
        productScanner.text = "";

        RaycastHit hit;
        if (Physics.Raycast(mainCamera.transform.position, mainCamera.transform.forward, out hit, maxRayDistance, propLayer))
        {
            // Objects are dispatched by layer index or tag in this chain; only the layer-12 car
            // check below stands apart from it.
            if (hit.transform.gameObject.layer == 3)
            {
                productScanner.text = "Door [LMB]";

                if (inputInteract)
                {
                    if (hit.transform.gameObject.GetComponent<StandartDoor>())
                    {
                        StandartDoor door = hit.transform.gameObject.GetComponent<StandartDoor>();

                        // A closed door opens and an open one closes, checked in that order; a
                        // permanently closed door only plays its sound, which StandartDoor may
                        // have swapped to the locked clip. A door with none of these flags does
                        // nothing.
                        if (door.toClose)
                        {
                            door.toOpen = true;
                            door.toClose = false;
                            door.toPlaySound = true;
                        }
                        else if (door.toOpen)
                        {
                            door.toClose = true;
                            door.toOpen = false;
                            door.toPlaySound = true;
                        }
                        else if (door.permanentClose)
                        {
                            door.toPlaySound = true;
                        }
                    }

                }
            }
            else if (hit.transform.gameObject.layer == 6 && !isHolding && timeToThrow <= Time.time && !hit.transform.gameObject.CompareTag("Purchased") && !isHoldingBags)
            {
                if (!isHolding)
                {
                    if (inputInteract)
                    {
                        pickUpSource.Play();
                        product = hit.transform.gameObject;
                        startProductScale = product.transform.localScale;

                        // Physics and collision are turned off while the product rides the camera,
                        // and ThrowProduct turns both back on; products must carry a MeshCollider
                        // or a BoxCollider.
                        product.GetComponent<Rigidbody>().isKinematic = true;
                        if (product.GetComponent<MeshCollider>())
                        {
                            productCollider = product.GetComponent<MeshCollider>();
                        }
                        else
                        {
                            productCollider = product.GetComponent<BoxCollider>();
                        }
                        productCollider.enabled = false;

                        // Parenting to the camera makes the product follow the view; the stored
                        // local scale is then re-applied, as ThrowProduct does on release.
                        product.transform.SetParent(mainCamera.transform);
                        product.transform.localScale = startProductScale;


                        toTake = true;

                        // Held products sit on layer 9 and go back to layer 6, the pickup layer,
                        // on release.
                        product.layer = 9;

                        isHolding = true;
                    }

                    // The prompt is the product tag, the same string ProductChecker matches
                    // against the list.
                    productScanner.text = hit.transform.gameObject.tag;
                }
            }
            else if (hit.transform.gameObject.layer == 7 && hit.transform.gameObject.tag == "Shopping bag")
            {
                if (inputInteract)
                {
                    // toTakeBags is never cleared here, so from this click on Update keeps the
                    // bags in hand every frame.
                    toTakeBags = true;

                    hit.transform.gameObject.GetComponent<AudioSource>().Play();
                }
                productScanner.text = "Shopping bags [LMB]";
            }
            else if(hit.transform.gameObject.layer == 18)
            {
                productScanner.text = "Urinate [LMB]";
                if (inputInteract)
                {
                    // With FourthDayPlayer present the player only says a line, started only when
                    // no speech is showing so lines don't pile up; otherwise movement, footsteps
                    // and look are frozen and Update takes over the pose.
                    if(GetComponent<FourthDayPlayer>() && directSpeech.text == "")
                    {
                        StartCoroutine(TextAppearing("- I'm too scared to pee", 1.25f));
                    }
                    else if (!GetComponent<FourthDayPlayer>())
                    {
                        startMouseSensivity = cameraController.mouseSensivity;
                        toPee = true;

                        source.enabled = false;

                        character.enabled = false;
                        peeer = hit.transform.gameObject;
                    }
                }
            }
            else if (hit.transform.gameObject.CompareTag("Rifle") || hit.transform.gameObject.CompareTag("Knife"))
            {
                productScanner.text = hit.transform.gameObject.tag + " [LMB]";
                if (inputInteract)
                {
                    tortureDevice = hit.transform.gameObject;
                    torture.TotureDeviceChecker();
                }
            }

            // The car only gets layer 12 once the bags are taken, and the click works only while
            // holding them; entering freezes camera and movement, saves the count to path_3 and
            // lets FixedUpdate run the fade-out.
            if (hit.transform.gameObject.layer == 12)
            {
                if (isHoldingBags)
                {
                    if (inputInteract)
                    {
                        inCar = true;
                        mainCamera.GetComponent<CameraController>().enabled = false;
                        GetComponent<CharacterController>().enabled = false;
                        SavingData(numberOfBoughtProducts.ToString());
                    }
                    productScanner.text = "My car [LMB]";
                }
            }

        }
        
    }

    /// <summary>
    /// Drops the held product: it goes back under startProductParent if that is active, otherwise
    /// to the scene root, regains physics and the pickup layer, and starts the pickup cooldown.
    /// </summary>
    private void ThrowProduct()
    {
        if (startProductParent.gameObject.activeSelf)
        {
            product.transform.SetParent(startProductParent);
        }
        else
        {
            product.transform.parent = null;
        }

        product.transform.localScale = startProductScale;
        productCollider.enabled = true;
        product.GetComponent<Rigidbody>().isKinematic = false;
        product.layer = 6;

        isHolding = false;
        toTake = false;

        timeToThrow = Time.time + throwDelta;
    }

    /// <summary>
    /// Same release as the overload above plus a push of 300 along the camera forward; in Force
    /// mode within one FixedUpdate this changes velocity by 300 × fixedDeltaTime / mass.
    /// </summary>
    private void ThrowProduct(bool toThrow)
    {
        if (startProductParent.gameObject.activeSelf)
        {
            product.transform.SetParent(startProductParent);
        }
        else
        {
            product.transform.parent = null;
        }

        product.transform.localScale = startProductScale;
        productCollider.enabled = true;
        product.GetComponent<Rigidbody>().isKinematic = false;
        product.GetComponent<Rigidbody>().AddForce(mainCamera.transform.forward * 300.0f, ForceMode.Force);
        product.layer = 6;

        isHolding = false;
        toTake = false;

        timeToThrow = Time.time + throwDelta;
    }

    /// <summary>
    /// Copies the first three names into the list labels; both arrays need at least three entries.
    /// </summary>
    public void ShoppingListRearrangement()
    {
        shoppingListPositions[0].text = productToButName[0];
        shoppingListPositions[1].text = productToButName[1];
        shoppingListPositions[2].text = productToButName[2];
    }
    private void ShoppingList()
    {
        // E toggles the list; opening is blocked by the fourth-day task list or
        // toDisableShoppingList, while closing always works.
        if(Input.GetKeyDown(KeyCode.E) && !inList && !isInListFourthDay && !toDisableShoppingList)
        { 
            shoppingList.SetActive(true);
            inList = true;
        } else if(Input.GetKeyDown(KeyCode.E) && inList)
        {
            shoppingList.SetActive(false);
            inList = false;
        }
    }
    public void ProductChecker(GameObject product)
    {
        // numberOfProducts counts entries passed without a match before the break, so with three
        // entries it reaches 3 only for a product not on the list. With Milk, Bread, Eggs, a
        // product tagged Bread fails at 0, matches at 1, becomes "Bread - done", mustBuyProducts
        // goes from 3 to 2 and the count stays 1; a product tagged Soap reaches 3 and is saved to
        // path_1.
        int numberOfProducts = 0;
        for (int i = 0; i <= shoppingListPositions.Length - 1; i++)
        {
            if (product.tag == shoppingListPositions[i].text)
            {
                shoppingListPositions[i].text += " - done";

                mustBuyProducts -= 1;
                break;
            }
            numberOfProducts++;
        }
        if(numberOfProducts == 3 && oneHasBoughtOddProduct)
        {
            SavingData("Has bought unprescripted products");
            oneHasBoughtOddProduct = false;
        }
        // Every checked product counts here, listed or not.
        numberOfBoughtProducts++;
    }
    private void InCar()
    {
        source.Stop();
        // Runs every FixedUpdate while inCar; alpha grows 0.015 per step, so from 0 the next scene
        // loads after about 100 steps, when it reaches 1.5.
        aColor += .015f;
        endingLevelImage.color = new Color(0f, 0f, 0f, aColor);

        if (aColor >= 1.5f) 
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
    void Update()
    {
        horizontal = Input.GetAxis("Horizontal") * speed * Time.deltaTime; 
        vertical = Input.GetAxis("Vertical") * speed * Time.deltaTime;

        // Only the press frame counts for interaction; holding a product is checked separately
        // with GetMouseButton.
        inputInteract = Input.GetMouseButtonDown(0);

        if (fourthDayPlayer != null)
        {
            isInListFourthDay = fourthDayPlayer.inTaskListPublic;
        }

        moneyText.text = (float)Math.Round(money * 100.0f) / 100.0f + "$";

        // The product stays only while the left button is held, easing toward productPosition;
        // releasing drops it in place, and a right click queues a throw for FixedUpdate.
        if (toTake)
        {
            if (Input.GetMouseButton(0))
            {
                product.transform.localPosition = Vector3.Lerp(product.transform.localPosition, productPosition, 7.5f * Time.deltaTime);
            } else
            {
                ThrowProduct();
            }
            

            if(Input.GetMouseButtonDown(1))
            {
                toTHROW = true;
            }
        }
        if (toTakeBags)
        {
            // Taking the bags puts the car on layer 12, which RayChecker needs for the car prompt.
            // Both bags are parented to the player and eased toward their offsets; each frame
            // closes 7.5 × deltaTime of the gap, about 12.5% at 60 fps.
            car.layer = 12;
            isHoldingBags = true;
            hands.SetActive(true);

            lBag.transform.parent = transform;
            lBag.transform.localPosition = Vector3.Lerp
                (
                    lBag.transform.localPosition, 
                    new Vector3(-bagsPosition.x, -bagsPosition.y, bagsPosition.z), 
                    7.5f * Time.deltaTime
                );
            lBag.SetActive(true);

            rBag.transform.parent = transform; 
            rBag.transform.localPosition = Vector3.Lerp
                (
                    rBag.transform.localPosition, 
                    new Vector3(bagsPosition.x, -bagsPosition.y, bagsPosition.z), 
                    7.5f * Time.deltaTime
                );
            rBag.SetActive(true);
        }
        if(mustBuyProducts <= 0)
        {
            lBag.layer = 7;
        }


        if (toPee)
        {
            // During the sequence look is disabled and inGameUI.toPause is set false, and Pee
            // restores both. The player is parented to the toilet and eased each frame into one of
            // two fixed poses picked by its tag, while the camera pitch eases with NumberLerp.
            cameraController.mouseSensivity = 0.0f;

            inGameUI.toPause = false;
            transform.parent = peeer.transform;

            if (peeer.tag == "Peeer")
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-0.01194f, 0.0f, 0.00833f), 5.0f * Time.deltaTime);
                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0.0f, 90.0f, 90.0f), 5.0f * Time.deltaTime);
                
                peeParticles.transform.localPosition = new Vector3(0f, 0.0f, 0.0f);
                cameraController.xRotation = NumberLerp(cameraController.xRotation, 30f, 5f * Time.deltaTime);
            }
            else
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-0.01436f, 0.0f, 0.00535f), 5.0f * Time.deltaTime);
                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0.0f, 90.0f, 90.0f), 5.0f * Time.deltaTime);
                
                peeParticles.transform.localPosition = new Vector3(0f, .12f, 0f);
                cameraController.xRotation = NumberLerp(cameraController.xRotation, 35f, 5f * Time.deltaTime);
            }
            // Layer 8 takes the toilet out of RayChecker's layer-18 branch so it can't be started
            // again; Pee sets it back to 18.
            peeer.layer = 8;
            productScanner.text = "";
            if (oneTimePee)
            {
                StartCoroutine(Pee());
                oneTimePee = false;
            }
        }


        FlashLight();
        Movement();
        RayChecker();
        ShoppingList();
    }

    /// <summary>
    /// Runs once per toilet visit: the first visit writes path_2, then after 1.25 s particles and
    /// sound start, and 7.75 s later (9 s in all, scaled time) control, pause, sensitivity, the
    /// toilet layer and footsteps are restored.
    /// </summary>
    private IEnumerator Pee()
    {
        if (onePeeed)
        {
            SavingData("Has used toilet");
            onePeeed = false;
        }

        yield return new WaitForSeconds(1.25f);
        peeParticles.Play();
        peeSound.Play();
        yield return new WaitForSeconds(7.75f);

        inGameUI.toPause = true;

        peeer.layer = 18;
        character.enabled = true;
        cameraController.mouseSensivity = startMouseSensivity;
        toPee = false;
        oneTimePee = true;
        source.enabled = true;
        source.Play();
        transform.localRotation = Quaternion.Euler(0f, 90f, 90f);
    }

    private void FixedUpdate()
    {
        // Fades global audio in by 0.005 per physics step, clamped to 0..1.
        AudioListener.volume += 0.005f;
        AudioListener.volume = Mathf.Clamp(AudioListener.volume, 0, 1);
        
        if (inCar)
        {
            InCar();
        }

        // The opening overlay fades out first; once aStartColor is below zero the overlay follows
        // aColor, which stays 0 until InCar raises it.
        if(aStartColor >= 0f)
        {
            aStartColor -= 0.0035f;
            endingLevelImage.color = new Color(0f, 0f, 0f, aStartColor);
        } else
        {
            endingLevelImage.color = new Color(0f, 0f, 0f, aColor);
        }

        if (toTHROW)
        {
            ThrowProduct(true);
            toTHROW = false;
        }
    }


    private float NumberLerp(float a, float b, float t)
    {
        // t is clamped so a long frame can't overshoot; e.g. a = 0, b = 30, t = 0.1 gives 3.
        t = Mathf.Clamp01(t);
        return a + (b - a) * t;
    }

    private IEnumerator TextAppearing(string str, float time)
    {
        // Types one character every 0.055 s, holds for time seconds, then clears; the 23-character
        // line in RayChecker takes about 1.27 s to type. Clearing to empty is what lets RayChecker
        // start the next line.
        for (int i = 0; i < str.Length; i++)
        {
            directSpeech.text += str[i];
            yield return new WaitForSeconds(0.055f);
        }
        yield return new WaitForSeconds(time);
        directSpeech.text = "";
    }

    //-- Saving data
    public void SavingData(string what)
    {
        // Routes by exact text: the two fixed messages go to path_1 and path_2, anything else (the
        // bought count) to path_3. File.CreateText overwrites, so each file holds only its last
        // message.
        if(what == "Has bought unprescripted products")
        {

            using (StreamWriter sw = File.CreateText(path_1))
            {
                sw.WriteLine(what);
            }
        }
        else if (what == "Has used toilet")
        {

            using (StreamWriter sw = File.CreateText(path_2))
            {
                sw.WriteLine(what);
            }
        }
        else
        {
            using (StreamWriter sw = File.CreateText(path_3))
            {
                sw.WriteLine(what);
            }
        }

    }

    private bool ComparingFilesText(string path, string text)
    {
        // True only when the file exists and its first line equals text exactly.
        bool equal = false;
        if (File.Exists(path))
        {
            using (StreamReader sr = File.OpenText(path))
            {
                string readText = sr.ReadLine();
                if (readText == text)
                {
                    equal = true;
                }
            }
        }

        return equal;
    }

    private bool FindingNullFile(string path)
    {
        // A missing file counts as empty; a zero-length file gives null from ReadLine, which is
        // not "", so only a file whose first line is blank returns true.
        if (File.Exists(path))
        {
            using (StreamReader sr = File.OpenText(path))
            {
                string readText = sr.ReadLine();
                if (readText == "")
                {
                    return true;
                }

                return false;
            }
        }
        else
        {
            return true;
        }
        
    }

    void OnApplicationQuit()
    {
        // All three flag files are removed on quit, so the next launch starts without them;
        // File.Delete does nothing for a file that doesn't exist.
        File.Delete(path_1);
        File.Delete(path_2);
        File.Delete(path_3);
    }
}
