/*
 * Scrolls a text object upward at a speed unaffected by Time.timeScale, and opens the button
 * label's text as a URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextMover : MonoBehaviour
{
    [SerializeField]
    private GameObject text;

    [SerializeField]
    private Button linkButton;

    void Update()
    {
        text.transform.Translate(Vector3.up * 54f / Time.timeScale * Time.deltaTime);
    }

    public void TwitterLink(){
        Application.OpenURL(linkButton.GetComponentInChildren<Text>().text);
    }
}
