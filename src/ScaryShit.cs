/*
 * Runs a one-shot scripted event chosen by the serialized day: day 1 shows help text until E is
 * pressed, day 3 starts the street-light flicker, and day 4 shows the director door indicator once
 * mainLight is inactive. oneTimeBeginningOfTheEnd stops each from repeating, and other days do
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScaryShit : MonoBehaviour
{
    [SerializeField]
    private GameObject mainLight, directorDoorIndicator, helpText, streetLight;

    [SerializeField]
    private int day;

    private bool oneTimeBeginningOfTheEnd = true;

    private IEnumerator ThirdDay()
    {
        // 1000 cycles of 0.15 s off and 0.75 s on last about 900 s, after which the light stays
        // off.
        for (int i = 0; i < 1000; i++)
        {
            streetLight.SetActive(false);
            yield return new WaitForSeconds(.15f);
            streetLight.SetActive(true);
            yield return new WaitForSeconds(.75f);
        }
        streetLight.SetActive(false);
    }

    private void Update()
    {
        if(day == 1 && oneTimeBeginningOfTheEnd)
        {
            helpText.SetActive(true);
            if (Input.GetKeyDown(KeyCode.E))
            {
                helpText.SetActive(false);
                oneTimeBeginningOfTheEnd = false;
            }
        }
        else if(day == 4 && oneTimeBeginningOfTheEnd && !mainLight.activeSelf)
        {
            directorDoorIndicator.SetActive(true);
            oneTimeBeginningOfTheEnd = false;
        }
        else if(day == 3 && oneTimeBeginningOfTheEnd)
        {
            StartCoroutine(ThirdDay());

            oneTimeBeginningOfTheEnd = false;
        }
        
    }
}
