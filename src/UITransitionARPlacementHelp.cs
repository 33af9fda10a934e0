/*
 * Guides the player through placing the AR play area. StartPlacement runs only when no placement
 * is in progress. It hides the target camera, shows the placement box and starts a coroutine that
 * shows the second tip and enables the place button once tracking is ready. SetPlacement places
 * the box only when tracking is ready. It chooses base-level rendering or the floating cube
 * depending on whether a quad plane was found, then restores the camera and closes.
 * CancelPlacement hides the box and closes. It restores the camera unless a quit on cancel was
 * requested, in which case it quits the game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UITransitionARPlacementHelp : UITransition
{
	public Text tipText;

	public Button placementButton;
	public UIButtonSimple cancelButton;

	private static UITransitionARPlacementHelp pInstance;
	public static UITransitionARPlacementHelp instance
	{
		get
		{
			if (pInstance == null)
				pInstance = FindObjectOfType<UITransitionARPlacementHelp>();
			return pInstance;
		}
	}

	/// <summary>
	/// Setting the cached instance on enable avoids a scene search; OnDisable clears it again.
	/// </summary>
	void OnEnable()
	{
		pInstance = this;
	}

	void OnDisable()
	{
		pInstance = null;
	}

	private bool _isPlacementInProgress = false;
	public bool isPlacementInProgress
	{
		get{ return _isPlacementInProgress;}
	}

	private bool quitOnCancelRequested = false;


	void Start ()
	{
		// Plain assignment replaces any click handlers already on the cancel button.
		cancelButton.clickEvents = CancelPlacement;
	}

	public void StartPlacement(bool quitOnCancel = false)
	{
		if (!_isPlacementInProgress)
		{
			_isPlacementInProgress = true;

			quitOnCancelRequested = quitOnCancel;

			tipText.text = I2.Loc.ScriptLocalization.UI_Help_AR.Tip1;

			// The button stays disabled until the coroutine sees tracking ready.
			placementButton.enabled = false;

			UnityARCameraDoubleManager arCamManager = FindObjectOfType<UnityARCameraDoubleManager>();
			UnityARBoxPlacer arPlacementControl = FindObjectOfType<UnityARBoxPlacer>();
			if (arCamManager != null &&  arPlacementControl != null)
			{
				Debug.Log("Showing placement guide...");
				arCamManager.ShowTargetCamera(false);

				arPlacementControl.ShowPlacementBox(UnityARBoxPlacer.ShowPlacementBoxMode.Show);
			}

			// Started even when the box placer was not found, in which case arPlacementControl is
			// null and the coroutine enables the button at once.
			StartCoroutine(UpdateTrackingStatus(arPlacementControl));

			Activate();

		}
	}

	IEnumerator UpdateTrackingStatus(UnityARBoxPlacer arPlacementControl)
	{


		while (arPlacementControl != null && !arPlacementControl.isTrackingReady)
		{

			// WaitForSecondsRealtime ignores Time.timeScale, so polling continues even when the
			// time scale is zero.
			yield return new WaitForSecondsRealtime(0.1f);
		}

		tipText.text = I2.Loc.ScriptLocalization.UI_Help_AR.Tip2;

		placementButton.enabled = true;


	}

	public void SetPlacement()
	{
		if (_isPlacementInProgress)
		{
			UnityARCameraDoubleManager arCamManager = FindObjectOfType<UnityARCameraDoubleManager>();
			UnityARBoxPlacer arPlacementControl = FindObjectOfType<UnityARBoxPlacer>();
			if (arCamManager != null && arPlacementControl != null)
			{
				// If tracking is not ready, nothing changes and placement stays in progress, so
				// pressing again retries.
				if (arPlacementControl.isTrackingReady)
				{
					Debug.Log("Placed the grid...");

					bool hasQuadPlane;
					// The out flag reports whether a quad plane was found and selects the render
					// mode below.
					arPlacementControl.PlaceBox(out hasQuadPlane);

					arPlacementControl.ShowPlacementBox(UnityARBoxPlacer.ShowPlacementBoxMode.DespawnAndHide);

					if (hasQuadPlane)
					{
						EnvironmentControl.instance.SwitchToBaseLevelRender();
					}
					else{
						EnvironmentControl.instance.SwitchToFloatingCube();
					}



					arCamManager.ShowTargetCamera(true);

					Deactivate();
					_isPlacementInProgress = false;
					return;
				}
			}
			else
			{
				Deactivate();
				_isPlacementInProgress = false;
			}
		}
	}

	public void CancelPlacement()
	{
		if (_isPlacementInProgress)
		{
			UnityARCameraDoubleManager arCamManager = FindObjectOfType<UnityARCameraDoubleManager>();
			UnityARBoxPlacer arPlacementControl = FindObjectOfType<UnityARBoxPlacer>();
			if (arCamManager != null && arPlacementControl != null)
			{
				Debug.Log("Cancel Placement...");
				arPlacementControl.ShowPlacementBox(UnityARBoxPlacer.ShowPlacementBoxMode.Hide);

				if (!quitOnCancelRequested)
				{
					arCamManager.ShowTargetCamera(true);
				}

			}

			Deactivate();
			_isPlacementInProgress = false;

			// The game quits only after the panel is closed and the placement state is cleared.
			if (quitOnCancelRequested)
			{
				MasterControl.instance.QuitGame_UserRequested();
			}
		}
	}
}
