using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.iOS;

/// <summary>
/// Moves a placement marker onto a detected plane near the camera, or floats it in front of the
/// camera when none is hit.
/// </summary>
public class UnityARBoxPlacer : MonoBehaviour {
	public Camera arCamera;
	public UnityARCameraDoubleManager arCameraManager;
	public bool hideBoxAfterPlacing = true;
	public float placeDistanceFromCamera = 1.0f;
	public float floatDistanceFromCamera = 1.0f;

	public enum ShowPlacementBoxMode {
		Show,
		DespawnAndHide,
		Hide
	}

	public PlacementMarker m_PlacementTargetGameObject;

	private Transform placementTargetTransform;
	private Transform placementTargetParentTransform;

	private bool showingPlacementBox;
	private bool currentlyPlacedOnSurface;

	private Vector3 currentlyPlacedOnSurfacePos;
	/// <summary>
	/// Hits closer than this to the last placed position do not move the marker, which keeps it
	/// from jittering.
	/// </summary>
	private const float minRepositionDistance = 0.1f;

	private const float detectSurfaceInterval = 1.0f;
	/// <summary>
	/// Counts down to the next hit test; starting at zero makes the first test run on the next
	/// frame.
	/// </summary>
	private float timeSinceLastDetect;

	private bool trackingReady = false;
	public bool isTrackingReady { get { return trackingReady; } }

	// Use this for initialization
	void Start () 
    {
		timeSinceLastDetect = 0.0f;
		showingPlacementBox = false;
		currentlyPlacedOnSurface = false;
		// grab the transform and parent of the cube to bring in and out for placing
		placementTargetTransform = m_PlacementTargetGameObject.transform;
		placementTargetParentTransform = placementTargetTransform.parent;
		// Plane detection stays off until the box is shown, and the marker starts hidden.
		arCameraManager.EnablePlaneDetection(false);
		m_PlacementTargetGameObject.SetInvisible();
	}

	public void ShowPlacementBox(ShowPlacementBoxMode boxMode)
	{
		bool showBox = boxMode == ShowPlacementBoxMode.Show;
		arCameraManager.EnablePlaneDetection(showBox); // enable detection of SDK planes
		// Reset here, so the SetPlaced branch below is never taken and showing always starts
		// floating.
		currentlyPlacedOnSurface = false; // reset the box
		timeSinceLastDetect = 0.0f;
		showingPlacementBox = showBox;

		trackingReady = false;
		// Removing first keeps the handler from being subscribed twice when Show is called
		// repeatedly.
		UnityARSessionNativeInterface.ARFrameUpdatedEvent -= UpdateTrackingQuality;
		if (showBox) {
			UnityARSessionNativeInterface.ARFrameUpdatedEvent += UpdateTrackingQuality;
			// set the target object visibility
			if (currentlyPlacedOnSurface)
			{
				m_PlacementTargetGameObject.SetPlaced();
			}
			else
			{
				m_PlacementTargetGameObject.SetFloating();
			}
		} else if (hideBoxAfterPlacing) { // if we told the box to hide after placing, process the hide/despawn modes
			if (boxMode == ShowPlacementBoxMode.DespawnAndHide)
			{
				// Turn Off and Reset Position
				m_PlacementTargetGameObject.SetDespawned();
			}
			else
			{
				//turn off, but leave the position (e.g. transform.parent = Camera)
				m_PlacementTargetGameObject.SetInvisible();
			}
		}
	}

	private void UpdateTrackingQuality(UnityARCamera camera) {
		if (camera.trackingState == ARTrackingState.ARTrackingStateNormal) {
			trackingReady = true;
		} else {
			trackingReady = false;
		}
	}
		
	//if we're showing the box, try hit testing the grid surface with the center of the screen;
	// if that succeeds, we're on a grid and we should move the placing target to be nearby the camera
	// (float-mode if on horizontal grid, worldspace face camera mode otherwise)
	// if that fails, we're not on a horizontal grid, and so we should move the placing target out in
	// front of the camera but facing straight up (face in a horizontal plane so it doesn't get
	// all warped like a headstone)
	void Update () {
		if (showingPlacementBox) {
			// Unscaled time, so detection keeps running while the game's timeScale is zero.
			timeSinceLastDetect -= Time.unscaledDeltaTime;
			if (timeSinceLastDetect < 0.0f) {
				timeSinceLastDetect = detectSurfaceInterval;
				ARPoint point = new ARPoint
                {
					x = 0.5,
					y = 0.5
				};

				ARHitTestResultType[] resultTypes = {
                    ARHitTestResultType.ARHitTestResultTypeExistingPlaneUsingExtent
				};
				bool prevPlaced = currentlyPlacedOnSurface;
				if (!prevPlaced) {
					currentlyPlacedOnSurfacePos = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
				}
				currentlyPlacedOnSurface = false;
				foreach (ARHitTestResultType resultType in resultTypes) {
					if (HitTestWithResultType (point, resultType)) {
						currentlyPlacedOnSurface = true;
                        break;
					}
				}
				// Only state changes call the marker, rather than calling it again every second.
				if (prevPlaced != currentlyPlacedOnSurface) {
					if (currentlyPlacedOnSurface) {
						m_PlacementTargetGameObject.SetPlaced();
					} else {
						m_PlacementTargetGameObject.SetFloating();
					}
				}
			}
			if (!currentlyPlacedOnSurface) {
				// float box in front of camera
				placementTargetTransform.SetParent(arCamera.transform);
                placementTargetTransform.localPosition = new Vector3(0, 0, floatDistanceFromCamera);
                Vector3 camPos = arCamera.transform.position;
                // Uses the marker's own height so LookAt only yaws and the marker stays level.
                Vector3 camFloorPos = new Vector3(camPos.x, placementTargetTransform.position.y, camPos.z);
                placementTargetTransform.LookAt(camFloorPos);
			} else {
				placementTargetTransform.SetParent(placementTargetParentTransform);
				// even if we're deeply relative to phone, orient the box so its top normal is up (y),
				//but it still faces the face.
				Vector3 camPos = arCamera.transform.position;

				// calculate the up vector to the camera direction
				float dot = Vector3.Dot(placementTargetTransform.up, camPos - placementTargetTransform.position);

				// move the target to be directly (dis-)aligned with "up" axis
				Vector3 stickTarget = camPos - placementTargetTransform.up * dot;

				// look at the camera with the true up direction
				placementTargetTransform.LookAt(stickTarget, placementTargetTransform.up);
			}
		}
	}

	/// <summary>
	/// Returns true for the first hit within placeDistanceFromCamera, even if it was too close to
	/// move the marker.
	/// </summary>
	bool HitTestWithResultType (ARPoint point, ARHitTestResultType resultTypes)
	{
		List<ARHitTestResult> hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface ().HitTest (point, resultTypes);
		if (hitResults.Count > 0) {
			foreach (var hitResult in hitResults) {
                Vector3 worldPosition = UnityARMatrixOps.GetPosition (hitResult.worldTransform);
                float magnitude = Vector3.Magnitude (worldPosition - arCamera.transform.position);
                Debug.Log("Magnitude: " + magnitude);
                if (magnitude <= placeDistanceFromCamera) {
                    if (Vector3.Magnitude (currentlyPlacedOnSurfacePos - worldPosition) > minRepositionDistance) {
                        Debug.Log ("Got hit!");
                        placementTargetTransform.position = worldPosition;
                        placementTargetTransform.rotation = UnityARMatrixOps.GetRotation (hitResult.worldTransform);
                        Debug.Log (string.Format ("x:{0:0.######} y:{1:0.######} z:{2:0.######}", placementTargetTransform.position.x, placementTargetTransform.position.y, placementTargetTransform.position.z));
                        currentlyPlacedOnSurfacePos = worldPosition;
                    }
                    return true;
                }
			}
        }
        return false;
	}

	public bool PlaceBox(out bool wasPlacedOnSurface)
	{
		if (showingPlacementBox)
		{
			// adapt to moving grid...
			placementTargetTransform.SetParent(null);
			arCameraManager.AlignTargetToPlacedObject(placementTargetTransform);
			placementTargetTransform.SetParent(placementTargetParentTransform);
			wasPlacedOnSurface = currentlyPlacedOnSurface;
			return true;
		}

		// When no box is showing, nothing is placed and both results are false.
		wasPlacedOnSurface = false;
		return false;
	}
}
