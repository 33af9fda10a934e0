/*
 * Holds references to a connection panel's buttons, toggle, status label and colours, and exposes
 * its scene instance through a lazily searched static that is cleared on disable.
 */
using UnityEngine;
using UnityEngine.UI;


public class UITransitionGooglePlayConnect : UITransition
{

	/// <summary>
	/// No OnEnable assigns this, so it is filled only by the scene search in the getter.
	/// </summary>
	private static UITransitionGooglePlayConnect pInstance;
	
	public static UITransitionGooglePlayConnect instance
	{
		get
		{
			if (pInstance == null)
			{		
				pInstance = GameObject.FindObjectOfType<UITransitionGooglePlayConnect>();
			}
			return pInstance;
		}
	}

	public UIButtonSimple BackButton;

	public UIButtonOutlineColor ConnectButton;
	public UIButtonOutlineColor DisconnectButton;

	public Toggle connectAutoToggle;

	public Text connectionStatusText;
	public Color colConnected;
	public Color colDisconnected;

	public bool debugPirate = false;

	void OnDisable()
	{
		pInstance = null;
	}

}
