/*
 * Every frame, points this object along the player's facing, turns it so its forward takes its
 * former right axis, and fixes its local roll at -37.5 degrees.
 */
using UnityEngine;

public class DeadCashier : MonoBehaviour
{
    [SerializeField] private GameObject player;
    private void Update()
    {
        Vector3 direction = player.transform.TransformDirection(Vector3.forward);
        transform.LookAt(transform.position + direction);
        transform.forward = transform.right;
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -37.5f);
    }
}
