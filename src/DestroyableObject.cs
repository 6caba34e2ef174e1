/*
 * Holds a product's price, which the checkout deducts, and turns off playOnAwake.
 */
using UnityEngine;

public class DestroyableObject : MonoBehaviour
{
    public float cost;
    private AudioSource source;
    void Start()
    {
        source = GetComponent<AudioSource>();
        source.playOnAwake = false;
    }
}
