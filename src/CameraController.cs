/*
 * Provides first-person mouse look. Horizontal mouse motion turns the player object, and vertical
 * motion pitches this camera between -90 and 65 degrees. The sensitivity is read from a file under
 * persistentDataPath in Start and written back on every LateUpdate.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField] private GameObject player;
    public float mouseSensivity = 0.9f;
    public float xRotation;
    string path;

    private void Start()
    {
        path = Application.persistentDataPath + "/FUCKYOUASSHOLE";
        Cursor.lockState = CursorLockMode.Locked;
        LoadingData();
    }

    private void LateUpdate()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensivity;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensivity;

        player.transform.Rotate(new Vector3(0, mouseX, 0));

        // This applies the pitch from the previous frame; this frame's mouse input is added
        // afterwards, so it shows one frame later.
        transform.localRotation = Quaternion.Euler(xRotation, 0, 0);
        
        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90, 65);
        SavingData();
    }
    private void SavingData()
    {
        using(System.IO.StreamWriter writer = System.IO.File.CreateText(path))
        {
            writer.WriteLine(mouseSensivity);
        }
    }
    private void LoadingData()
    {
        if(System.IO.File.Exists(path))
        {
            using(System.IO.StreamReader reader = System.IO.File.OpenText(path))
            {
                mouseSensivity = float.Parse(reader.ReadLine());
            }
        }
    }
}
