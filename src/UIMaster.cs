using UnityEngine;

/// <summary>
/// Top-level UI management
/// </summary>
public class UIMaster : MonoBehaviour
{
	#region Singleton
    /// <summary>
    /// The cached instance is cleared on disable, so the next access searches again; that search
    /// finds nothing while the object is inactive.
    /// </summary>
    private static UIMaster pInstance;
    public static UIMaster instance
    {
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIMaster>();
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
    public Transform rootTransform;
    public TriggerStandard justiceSymbolOverlay;

    // MasterAudio reasons
    public GameObject[] enableGameObjectsAtRuntime;

    /// <summary>
    /// The UI camera and these objects are switched on here rather than left active in the scene.
    /// </summary>
    internal void Init()
    {
        uiCamera.enabled = true;

        // MasterAudio reasons

        for (int i = 0; i < enableGameObjectsAtRuntime.Length; i++)
        {
            enableGameObjectsAtRuntime[i].SetActive(true);
        }
    }

    /// <summary>
    /// Takes in a position normalized between (0,0) and (1,1), representing the viewport, and calculates what position this would equate to in 3D world coordinates relative to the UI camera.
    /// </summary>
    /// <param name="viewPortPosition"></param>
    /// <returns></returns>
    public Vector3 ViewportToUICameraWorldPosition(Vector3 viewPortPosition)
    {
        // The root's local z is used as the distance from the camera, so the result lies on the UI
        // root's plane.
        float offset = rootTransform.localPosition.z;

        return uiCamera.ViewportToWorldPoint(
            new Vector3(viewPortPosition.x, viewPortPosition.y, offset));
    }

    public void ShowJusticeSymbol()
    {
        justiceSymbolOverlay.Activate();
    }
}
