/*
 * Runs a checkout counter. While the cashier is active, products on layer 6 that touch this
 * object's collider are pushed along negative x. Once a product reaches x = -3.1, it is charged,
 * reported to the PlayerController, tagged Purchased and made kinematic. Update keeps the cashier
 * model turned toward the player on the horizontal plane. While a payment is running, Update calls
 * ToPay to pull the product into the bag and tilt the arm, and ToPay hides the product once the
 * delay runs out.
 */
using UnityEngine;

public class Cachier : MonoBehaviour
{
    float timeToDestroy;
    [HideInInspector] public GameObject product;
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject cashier;
    [SerializeField] private Transform bag;
    [SerializeField] private Transform arm;

    private Vector3 startArmsEulerAngles;
    private PlayerController playerController;
    /// <summary>
    /// Belt speed in units per second along negative x, applied by Translate on every stay
    /// callback.
    /// </summary>
    float speed = 0.2f;
    float destroyDelta = 0.7f;
    Vector3 goodEulerAngles = new Vector3(15, 137.5f, 10);
    bool toPay;
    /// <summary>
    /// Cleared after the payment sound plays and set again by each ToPay frame, so the sound can
    /// play again on a later charge.
    /// </summary>
    bool toSound = true;
    private AudioSource audioSource;
    [SerializeField] private bool isThirdDay;
    private void Start()
    {
        playerController = player.GetComponent<PlayerController>();
        startArmsEulerAngles = arm.localEulerAngles;
        audioSource = GetComponent<AudioSource>();
    }
    private void Update()
    {
        Vector3 pos = new Vector3(player.transform.position.x, cashier.transform.position.y, player.transform.position.z);
        cashier.transform.LookAt(pos);
        if (toPay)
        {
            ToPay(product);
        }
        else
        {
            arm.localRotation = Quaternion.Lerp(arm.localRotation, Quaternion.Euler(startArmsEulerAngles), 3.5f * Time.deltaTime);
        }
    }
    private void ToPay(GameObject product)
    {
        product.transform.position = Vector3.Lerp(product.transform.position, bag.position, 2.75f * Time.deltaTime);
        arm.localRotation = Quaternion.Lerp(arm.localRotation, Quaternion.Euler(goodEulerAngles), 3.5f * Time.deltaTime);
        toSound = true;
        // toPay stays true until destroyDelta (0.7 s) after the last charge. Then the product is
        // put away, and Update eases the arm back to its start angles.
        if (Time.time >= timeToDestroy)
        {
            product.SetActive(false);
            toPay = false;
        }
    }
    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.layer == 6 && cashier.activeSelf)
        {
            DestroyableObject destroyable = collision.gameObject.GetComponent<DestroyableObject>();
            if (collision.gameObject != null && collision.gameObject.transform.position.x <= -3.1f)
            {
                // product holds only one object, so a product still being paid for is hidden
                // before the new one takes its place.
                if (toPay) product.SetActive(false);
                product  = collision.gameObject;
                Rigidbody rg = product.GetComponent<Rigidbody>();
                // If the balance after paying is below this product's cost, it is set to 100. For
                // example, money 30 minus cost 25 leaves 5, which is below 25, so money becomes
                // 100.
                playerController.money -= destroyable.cost;
                if (playerController.money < destroyable.cost)
                {
                    playerController.money = 100;
                }
                playerController.ProductChecker(product);
                
                product.tag = "Purchased";
                toPay = true;
                rg.isKinematic = true;
                // Restarted on every charge: a charge at Time.time 10.0 hides the product at 10.7,
                // unless a later charge moves the deadline.
                timeToDestroy = Time.time + destroyDelta;
                if (toSound)
                {
                    audioSource.Play();
                    toSound = false;
                }
                
            }
            
            collision.gameObject.transform.Translate(new Vector3(-speed * Time.deltaTime, 0, 0));
        }
    }
}
