// Stand-in of Steamworks.NET's SteamManager helper: the Steam client is not running, so Initialized stays false.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	static SteamManager instance;

	public static bool Initialized { get { return false; } }

	void Awake()
	{
		// One manager for the whole run, kept across scenes.
		if (instance != null) { Destroy(gameObject); return; }
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
