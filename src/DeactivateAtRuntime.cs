/*
 * Deactivates its GameObject in Awake, earlier than a Start-based deactivation would.
 */
using UnityEngine;

public class DeactivateAtRuntime : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }
}
