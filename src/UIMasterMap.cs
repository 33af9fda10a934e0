/*
 * Holds the map scene's UI camera behind a singleton that is looked up on first use and cleared on
 * disable, and switches on the listed GameObjects when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIM, Top-level UI management on the map
/// </summary>
public class UIMasterMap : MonoBehaviour {
        
	#region Singleton
    private static UIMasterMap pInstance;
    public static UIMasterMap instance
    {
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIMasterMap>();
			}
			return pInstance;
		}
	}

	private void OnDisable()
	{
        pInstance = null;
	}
    #endregion

    public Camera uiCamera;

    // MasterAudio reasons
    public GameObject[] enableGameObjectsAtRuntime;
    bool showDebugEnemies;
    int debugEnemyIndex;


	private void Awake()
	{
		// MasterAudio reasons

        for (int i = 0; i < enableGameObjectsAtRuntime.Length; i++)
        {
            // Each listed object is activated once, in array order, during Awake.
            enableGameObjectsAtRuntime[i].SetActive(true);
        }
    }

}
