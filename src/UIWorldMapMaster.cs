/*
 * Switches on every object listed in activateOnAwake when this object awakes, and gives access to
 * a scene instance that is found lazily, cached, and cleared on disable.
 */
using UnityEngine;

public class UIWorldMapMaster : MonoBehaviour
{
    private static UIWorldMapMaster pInstance;
    public GameObject[] activateOnAwake;
    public static UIWorldMapMaster instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<UIWorldMapMaster>();
            }
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    void Awake()
    {
        for (int index = 0; index < activateOnAwake.Length; index++)
        {
            activateOnAwake[index].gameObject.SetActive(true);
        }
    }
}
