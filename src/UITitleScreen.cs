/*
 * Title-screen singleton holding the UI camera. On Awake it activates each GameObject listed in
 * enableGameObjectsAtRuntime, in array order.
 */
using UnityEngine;

public class UITitleScreen : MonoBehaviour 
{
	static UITitleScreen pInstance;
	public static UITitleScreen instance
	{
		get
		{
			if (pInstance == null)
				pInstance = GameObject.FindObjectOfType<UITitleScreen> ();
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}



	public Camera uiCamera;

	public GameObject[] enableGameObjectsAtRuntime;

	void Awake()
	{
		for (int i = 0; i < enableGameObjectsAtRuntime.Length; i++) {
			enableGameObjectsAtRuntime [i].SetActive (true);
		}
	}
}
