/*
 * Writes howBad log lines on every Update call; zero or a negative value logs nothing.
 */
using UnityEngine;

public class SimulateBadFrameRate : MonoBehaviour
{
    public int howBad = 5;

    void Update()
    {

        for (int i = 0; i < howBad; i++)
        {

            Debug.Log("BADFRAMERATE!");
        
        }


    }
}
