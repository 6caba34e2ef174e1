/*
 * Turns toward the player every frame and blinks its first child, a red light, on and off at
 * one-second intervals from a coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecurityCamera : MonoBehaviour
{
    [SerializeField]
    private Transform player;

    private GameObject redLight;

    void Start()
    {
        redLight = transform.GetChild(0).gameObject;
        StartCoroutine(Blinking());
    }
    private IEnumerator Blinking()
    {
        for(int i = 0; i < 999999; i++){
            redLight.SetActive(true);
            yield return new WaitForSeconds(1);
            redLight.SetActive(false);
            yield return new WaitForSeconds(1);
        }
    }
    
    private void Update()
    {
        transform.LookAt(player);
    }

}
