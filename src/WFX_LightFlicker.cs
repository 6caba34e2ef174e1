/*
 * Toggles the attached Light on and off forever. Each state lasts time seconds, counted down with
 * deltaTime, and always at least one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour
{
    public float time = 0.05f;
    private float timer;

    void Start()
    {
        timer = time;

        StartCoroutine("Flicker");
    }

    IEnumerator Flicker()
    {
        while (true)
        {
            GetComponent<Light>().enabled = !GetComponent<Light>().enabled;

            do
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            while (timer > 0f);

            timer = time;
        }
    }

}
