/*
 * Shows one object of the array at a time, advancing to the next every timeBetween seconds and
 * wrapping back to the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CycleGameObjects : MonoBehaviour
{
    public bool startAtRandomPercentageOfTime = true;

    public GameObject[] gameObjects;
    public float timeBetween;

    private WaitForSeconds delay;

    public int index = 0;
    
    void Awake()
    {
        delay = new WaitForSeconds(timeBetween);

        // Clamps the starting index into the array's range before the first UpdateObjects.
        index = Mathf.Clamp(index, 0, gameObjects.Length - 1);

        StartCoroutine(UpdateRoutine());
    }

    private IEnumerator UpdateRoutine()
    {
        UpdateObjects();

        if (startAtRandomPercentageOfTime)
        {
            // A random part of the interval desyncs instances; the next step then advances without
            // waiting the full interval.
            yield return new WaitForSeconds(timeBetween * Random.value);
        }

        for (; gameObject.activeInHierarchy;)
        {
            index++;

            if (index >= gameObjects.Length)
            {
                index = 0;
            }

            UpdateObjects();

            yield return delay;
        }
    }

    private void UpdateObjects()
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(i == index);
        }
    }
}
