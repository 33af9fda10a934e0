/*
 * A light fixture that starts dark. Awake tints the second material with colorOff and hides the
 * volume light. Activate switches to colorOn, shows the volume light and spins it about its local
 * y axis at spinSpeed degrees per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinningLight : MonoBehaviour
{
    public bool startOnAwake;
    public float spinSpeed = 720;
    public Renderer lightRender;
    public Transform volumeLight;
    public Color colorOff;
    public Color colorOn;

    void Awake()
    {
        // lightRender needs at least two materials; index 1 is the one tinted.
        lightRender.materials[1].SetColor("_Color", colorOff);
        volumeLight.gameObject.SetActive(false);

        if(startOnAwake)
        {
            Activate();
        }
    }

    public void Activate()
    {
        lightRender.materials[1].SetColor("_Color", colorOn);
        volumeLight.gameObject.SetActive(true);
        StartCoroutine(Rotate());
    }

    IEnumerator Rotate()
    {
        // Each Activate call starts another coroutine, so a second call doubles the spin speed.
        // The loop ends once the object goes inactive.
        while(gameObject.activeInHierarchy)
        {
            volumeLight.Rotate(0, spinSpeed * Time.deltaTime, 0);
            yield return null;
        }
    }

}
