/*
 * Controls the gameplay camera: a drag-to-pan zoom triggered by tile selection, a two-character
 * framing shot during attacks, and the choice between mobile and high-quality flash effects. Zoom
 * is driven by selection events, which are subscribed for the player's turn and removed at its
 * end. ZoomIn hands off to ZoomUpdate, which calls ZoomComplete to run ZoomOff once the mouse
 * button is released or the gamepad selection ends. Each entry point stops all coroutines on this
 * component first, so only one camera motion runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	/// <summary>
	/// Cleared on enable and disable so that the next access to instance looks the component up
	/// again instead of returning an old reference.
	/// </summary>
	private static CameraControl pInstance = null;

	public static CameraControl instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = (CameraControl)FindObjectOfType(typeof(CameraControl));
			}
			return pInstance;
		}
	}

	private void OnEnable()
	{
		pInstance = null;    
	}

	private void OnDisable()
	{
		pInstance = null;    
	}

    public Camera gameCamera;
    public Camera flashCamera;
    public WayPointPath frameExtents;
    public Transform zoomNode;
    public Camera overlayCamera;
    public float zoomDistance = 4f;
    public float iPadZoomDistance = 7f;
    public float iPhoneZoomDistance = 8f;
    public float iPhone4ZoomDistance = 9f;
	public bool isZoomed { get; private set; }

    Vector2 mousePosition0;
	Plane testPlane;
	/// <summary>
	/// These are local offsets for zoomNode: zero when not zoomed, and (0, 0, zoomDistance) when
	/// zoomed.
	/// </summary>
	Vector3 zoomPositionOff = Vector3.zero;
    Vector3 zoomPositionOn;
    Vector3 cameraPositionNormal;
    Quaternion cameraRotationNormal;
    float cameraFOVNormal;
	public int cameraFOVFramed = 60;
    PlayerStateControl playerStateControl;

    void Awake()
    {
        // Three points (the origin, one along +X and one along +Z) define the ground plane y = 0
        // used for all screen-to-world projections.
        testPlane = new Plane(
            Vector3.zero, 
            Vector3.right, 
            Vector3.forward);
        // zoomDistance is read only here, so changing it after Awake does not affect zooming.
        zoomPositionOn = new Vector3(0, 0, zoomDistance);
        this.cameraPositionNormal = transform.position;
        cameraRotationNormal = transform.rotation;
        cameraFOVNormal = gameCamera.fieldOfView;

		// Only one flash-effect setup is kept. Mobile rendering destroys the high-quality group
		// and control; other platforms destroy the mobile group and start with the high-quality
		// control disabled.
		if (PlatformUtility.isMobileRender)
		{
			DestroyImmediate(flashFXGroupHI);
			DestroyImmediate(flashFXControlHI);
			flashFXControlMobile.SetStaticReference(flashFXControlMobile);
		}
		else
		{
			DestroyImmediate(flashFXGroupMobile);
			flashFXControlHI.SetStaticReference(flashFXControlHI);
			flashFXControlHI.enabled = false;
		}
    }

	void Start()
	{
		if (MasterControl.instance)
		{
			MasterControl.instance.turnStartedEvents += this.CharacterTurnBegins;
			MasterControl.instance.turnCompletedEvents += this.CharacterTurnEnds;
		}
	}

    [Header("iPhoneX Safe Zone Handling")]
    public iPhoneX_CameraAdjuster iPhoneXCameraAdjuster;

    void CharacterTurnBegins(CharacterStateControl characterStateControl)
    {
        // Clearing zooming at each turn start ends a gamepad ZoomUpdate loop left over from an
        // earlier turn.
        zooming = false;
        if (characterStateControl is PlayerStateControl)
        {
            PlayerStateControl playerStateControl = characterStateControl as PlayerStateControl;
            // These subscriptions are paired with removals in CharacterTurnEnds, so the handlers
            // are attached only during a player's turn and never pile up.
            playerStateControl.selectionControlRef.SelectionUpdatedEvent += this.SelectionUpdated;
            playerStateControl.selectionControlRef.SelectionStartedEvent += this.SelectionStarted;
            playerStateControl.selectionControlRef.SelectionEndedEvent += this.SelectionEnded;
        }
    }

    void CharacterTurnEnds(CharacterStateControl characterStateControl)
    {
        if (characterStateControl is PlayerStateControl)
        {
            PlayerStateControl playerStateControl = characterStateControl as PlayerStateControl;
            playerStateControl.selectionControlRef.SelectionUpdatedEvent -= this.SelectionUpdated;
            playerStateControl.selectionControlRef.SelectionStartedEvent -= this.SelectionStarted;
            playerStateControl.selectionControlRef.SelectionEndedEvent -= this.SelectionEnded;
        }
    }
    
    void SelectionUpdated(List<FieldElement> fieldElements)
    {
        if (!GamepadInputManager.instance.gamePadInputEnabled)
        {
            // With mouse input, zoom begins once the selection holds exactly one element, camera
            // zoom is enabled in the save settings, and AR mode is off.
            if (fieldElements.Count == 1 &&
                SaveControl.GetCameraZoomEnabled() &&
                !MasterControl.instance.inARMode)
            {
                instance.Zoom();
            }
        }
    }

	void SelectionStarted()
	{
        if (GamepadInputManager.instance.gamePadInputEnabled)
        {	
            // For gamepad input, the zooming flag keeps ZoomUpdate running until SelectionEnded
            // clears it. The flag is set even when zoom is disabled.
            zooming = true;
            if (SaveControl.GetCameraZoomEnabled() && !MasterControl.instance.inARMode)
			{
				instance.Zoom();
			}
        }
	}

	void SelectionEnded(List<FieldElement> fieldElements)
	{
        if (GamepadInputManager.instance.gamePadInputEnabled)
        {   
            zooming = false;
        }
	}

    public void Zoom()
    {
        if(!isZoomed)
        {
            this.isZoomed = true;

            StopAllCoroutines();
            StartCoroutine(ZoomIn());
        }
    }
    
    public void ZoomComplete()
    {
        if (isZoomed)
        {
            this.isZoomed = false;
            StopAllCoroutines();
            StartCoroutine(ZoomOff());
        }
    }

    /// <summary>
    /// Zooms toward the point under the cursor. The ground point under the input is measured with
    /// zoomNode at both the off and on offsets, and the camera is shifted by the difference so that
    /// point stays under the cursor when zoomed. Both moves then blend at speed 10, reaching full
    /// zoom in about 0.1 seconds, before panning continues in ZoomUpdate.
    /// </summary>
    IEnumerator ZoomIn()
    {
        float lerp = 0;
        float speed = 10;
        
        Vector3 mousePosition = GetInputPosition();
        Vector3 worldPosition0 = GetMouseWorldPositionPlane(mousePosition);
        
        zoomNode.localPosition = zoomPositionOn;
        
        Vector3 worldPosition1 = GetMouseWorldPositionPlane(mousePosition);
        Vector3 cameraPositionStart = transform.position;
        Vector3 cameraPositionEnd = cameraPositionStart + (worldPosition0 - worldPosition1);
        
        zoomNode.localPosition = zoomPositionOff;
        while (lerp < 1)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            transform.position = Vector3.Lerp(cameraPositionStart, cameraPositionEnd, lerp);
            zoomNode.localPosition = Vector3.Lerp(zoomPositionOff, zoomPositionOn, lerp);
            yield return null;
        }	

		mousePosition0 = mousePosition;

        StartCoroutine(ZoomUpdate());
    }

    Vector3 GetInputPosition()
    {
        if (!GamepadInputManager.instance.gamePadInputEnabled)
        {
            return Input.mousePosition;
        }
        else
        {
            // With a gamepad, the input position is the screen projection of the locator of the
            // currently highlighted field element.
            return Camera.main.WorldToScreenPoint(GamepadInputManager.instance.currFieldElementGamepad.GetLocator().transform.position);
        }
    }

	bool IsStillZooming()
	{
        if (GamepadInputManager.instance.gamePadInputEnabled)
        {
            return zooming;
        }
        else
        {
            return Input.GetMouseButton(0);
        }
	}

    IEnumerator ZoomUpdate()
    {
		while(IsStillZooming())
		{
            Vector3 worldPosition0 = GetMouseWorldPositionPlane(GetInputPosition());
            Vector3 worldPosition1 = GetMouseWorldPositionPlane(mousePosition0);
            // The camera moves by a quarter of the ground-plane motion between this frame's input
            // and the previous frame's, so dragging pans the view at a reduced rate.
            transform.position += (worldPosition0 - worldPosition1) * .25f;
			mousePosition0 = GetInputPosition();
            yield return null;
        }	
        // Releasing the mouse button, or ending the gamepad selection, unzooms.
        ZoomComplete();
    }

    bool zooming = false;


    IEnumerator ZoomOff()
    {
        Vector3 zoomLocalPosition = zoomNode.localPosition;
        Vector3 cameraPosition = transform.position;
        float lerp = 0;
        while (lerp < 1)
        {
            // A rate of 30/9 per second finishes the return in 0.3 seconds. Only the position and
            // zoom offset are blended; rotation is left as it is.
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * (30f/9f));
            zoomNode.localPosition = Vector3.Lerp(zoomLocalPosition, zoomPositionOff, lerp);
            transform.position = Vector3.Lerp(cameraPosition, cameraPositionNormal, lerp);
            yield return null;
        }
    }

    Vector3 GetMouseWorldPositionPlane(Vector3 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        float distance = 0;
        if(testPlane.Raycast(ray, out distance))
        {
            return ray.GetPoint(distance);
        }
        return Vector3.zero;
    }

    public void FrameCharacters(Character characterAttacker, Character character2)
    {
        // Framing is skipped entirely when either character has no collider, because the shot is
        // sized from collider bounds.
        if (!characterAttacker.m_Collider || !character2.m_Collider)
        {
            return;
        }
        StopAllCoroutines();
        isZoomed = false;
        zoomNode.localPosition = zoomPositionOff;
        StartCoroutine(FrameCharactersRoutine(characterAttacker, character2));
    }

    public IEnumerator FrameCharactersRoutine(Character characterAttacker, Character character2)
    {
        Vector3 position;
        Vector3 frameCenter;
        if(FindPositionForCamera(out position, out frameCenter, characterAttacker, character2))
        {
            gameCamera.fieldOfView = cameraFOVFramed;
			flashCamera.fieldOfView = cameraFOVFramed;
            transform.position = position;
            transform.LookAt(frameCenter);
            // The framed shot holds while the attacker is attacking or moving; then the rest
            // position, rotation and field of view are restored on both cameras. When no position
            // is found, the camera is left untouched.
            while(
                characterAttacker.characterStateControl.state == CharacterStateControl.State.Attack ||
                characterAttacker.characterStateControl.state == CharacterStateControl.State.Movement
                )
            {
                yield return null;
            }
            transform.position = cameraPositionNormal;
            transform.rotation = cameraRotationNormal;
            gameCamera.fieldOfView = cameraFOVNormal;
			flashCamera.fieldOfView = cameraFOVNormal;
        }
    }

    /// <summary>
    /// Tries six candidate spots around the pair: on either side of the line between them, and 45
    /// degrees either way from each side, each raised one unit. It keeps those inside frameExtents
    /// and returns one at random, along with the bounds centre to look at.
    /// </summary>
    bool FindPositionForCamera(out Vector3 position, out Vector3 frameCenter, Character characterAttacker, Character character2)
    {
        List<Vector3> possiblePositions = new List<Vector3>();

        Vector3 c2toAttacker = characterAttacker.transform.position - character2.transform.position;
        // The bounds start as a zero-size box at a point half a unit past the attacker on the side
        // away from character2, so that point is always included along with both colliders.
        Vector3 checkCenter = characterAttacker.transform.position + 
            c2toAttacker.normalized*.5f;

        Bounds b = new Bounds();
        b.center = checkCenter;
        b.Encapsulate(characterAttacker.m_Collider.bounds);
        b.Encapsulate(character2.m_Collider.bounds);

        // The distance from the centre is the half-diagonal divided by sin(FOV/2). With the
        // default 60° FOV, sin 30° = 0.5, so a half-diagonal of 3 gives a radius of 6.
        float radius =  (b.center - b.max).magnitude/
            Mathf.Abs(Mathf.Sin(this.cameraFOVFramed*Mathf.Deg2Rad/2f));
        
        Vector3 offsetV = Vector3.up*1;
        // X +, -
		Vector3 v = new Vector3(c2toAttacker.z, 0, -c2toAttacker.x);
		// v is c2toAttacker turned a quarter turn in the horizontal plane, so this candidate views
		// the pair from the side.
		Vector3 pos = b.center + v.normalized * radius;
        pos += offsetV;
        if(TestCameraPositionForFramed(pos))
        {
            possiblePositions.Add(pos);
        }
		// This rotates the offset about the bounds centre, so the 45 degree variants orbit the
		// characters.
		pos = b.center + Quaternion.Euler(0, 45, 0) * (v.normalized * radius);
        pos += offsetV;
        if(TestCameraPositionForFramed(pos))
        {
            possiblePositions.Add(pos);
        }
		pos = b.center + Quaternion.Euler(0, -45, 0) * (v.normalized * radius);
        pos += offsetV;
        if(TestCameraPositionForFramed(pos))
        {
            possiblePositions.Add(pos);
        }
        // X -, +
		v = new Vector3(-c2toAttacker.z, 0, c2toAttacker.x);
        pos = b.center + v.normalized * radius;
        pos += offsetV;
        if(TestCameraPositionForFramed(pos))
        {
            possiblePositions.Add(pos);
        }
		pos = b.center + Quaternion.Euler(0, 45, 0) * (v.normalized * radius);
        pos += offsetV;
        if(TestCameraPositionForFramed(pos))
        {
            possiblePositions.Add(pos);
        }
		pos = b.center + Quaternion.Euler(0, -45, 0) * (v.normalized * radius);
        pos += offsetV;
        if(TestCameraPositionForFramed(pos))
        {
            possiblePositions.Add(pos);
        }
        if(possiblePositions.Count > 0)
        {
            // Random.Range with integer arguments excludes the upper bound, so any stored
            // candidate can be picked.
            position = possiblePositions[Random.Range(0, possiblePositions.Count)];
            frameCenter = b.center;
            return true;
        }

        position = Vector3.zero;
        frameCenter = Vector3.zero;
        return false;
    }

    bool TestCameraPositionForFramed(Vector3 position)
    {
        if(!frameExtents.PointInShape(position))
        {
            return false;
        }
        return true;
    }

	public void ActivateOverlayCamera()
    {
		if (PlatformUtility.isMobileRender)
		{
			// In AR mode, the overlay camera copies the game camera's projection so that overlays
			// line up with the AR view.
			if (MasterControl.instance.inARMode)
			{
				this.overlayCamera.projectionMatrix = this.gameCamera.projectionMatrix;
			}
			this.overlayCamera.enabled = true;
		}
    }

    public void DeactivateOverlayCamera()
    {
		if (PlatformUtility.isMobileRender)
		{
			this.overlayCamera.enabled = false;
		}
    }

	[Header("Related To Switching FlashFX-Controls")]
	public GameObject flashFXGroupMobile;
	public GameObject flashFXGroupHI;

    public FlashFXControlHI flashFXControlHI;
    public FlashFXControlMobile flashFXControlMobile;
    public BlurHighlight blurHighlight;

    public void ActivateBlurDamageFX(Transform target)
    {
        if (this.blurHighlight != null)
        {
            blurHighlight.ActivateForDamageOnTarget(target);
        }
    }
}
