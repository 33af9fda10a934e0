/*
 * Runs the on-board body of a game piece. A CharacterStateControl passes itself to Init, which
 * checks which animator states exist, picks an SFXHelper, and creates UI, a ragdoll and the scale
 * node's rest scale. Turn, attack, spawn, movement, death and victory are exposed as coroutines or
 * virtual hooks that callers yield on and subclasses override. A tile move either arms a Guided
 * root-motion state, which OnAnimatorMove advances each frame under a timeout, or runs a lerp
 * coroutine; both signal the end through rootMotionComplete. Static helpers snap any vector to
 * four or eight grid directions.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// TurnBegins checks `this is Player` so that Player replays its turn animation every turn while
/// other characters play it once.
/// </summary>
public class Character : FieldElementObject
{
	public Animator animator;
	/// <summary>
	/// Created in Init only when the animator has a runtime controller; OnAnimatorMove queries it
	/// while root motion is Guided.
	/// </summary>
	protected MovementSpline movementSpline;
	public Collider m_Collider;
	protected IKControl ikControl;
	/// <summary>
	/// Created only when uiHealthBarPosition is assigned; CleanUpPreDestruction destroys it and
	/// sets it back to null.
	/// </summary>
	public UIHealthBar uiHealthBar { get; private set; }
	public UICharacterInfoText uiCharacterInfoText { get; private set; }
	public Transform uiHealthBarPosition;				// used to determine where the Canvas UI is placed...

	public SFXHelper sfxHelper;
	public Transform scaleNode;							// use this node for things like scaling animation.
	/// <summary>
	/// Set in Init, or Vector3.one without a scaleNode. The spawn scale-in grows toward it,
	/// KilledRemoveFromBoard shrinks from it and ReviveFromKilled restores it.
	/// </summary>
	public Vector3 scaleNodeDefaultScale { get; protected set; }

	public Transform weaponAttachmentPoint;

	/// <summary>
	/// Resources path loaded in Init, but only when ragDollTransformRoot is set.
	/// </summary>
	public string ragDollResource;
	public Transform ragDollTransformRoot;				// this is the root skeleton joint for the ragdoll.
	/// <summary>
	/// When present, Killed launches this ragdoll and hides the character instead of playing a
	/// death animation.
	/// </summary>
	private Ragdoll ragDoll;

	//--Enemy Footsteps
	private float timeSinceLastFootstep;
	/// <summary>
	/// LateUpdate adds deltaTime to timeSinceLastFootstep only while it is below this value, so the
	/// counter stops growing once it reaches it.
	/// </summary>
	private const float minFootstepInterval = 0.45f;

	[SerializeField] private Transform preferredAttackPosition;
	/// <summary>
	/// Falls back to the character's own transform when no serialized position is set; spawn FX are
	/// placed here.
	/// </summary>
	public Transform preferredAttackTransform {
		get {
			if (preferredAttackPosition) {
				return preferredAttackPosition;
			}
			return this.transform;
		}
	}

	/// <summary>
	/// Used by LateUpdate as the per-second lerp factor toward currentLookDirection.
	/// SetRotationSpeedMax raises it, and FacePosition zeroes it for the duration of its turn.
	/// </summary>
	protected float rotationSpeed;
	public TriggerStandard damageFX;
	public TriggerStandard specialPowerActivateFX;

	/// <summary>
	/// Off leaves root motion unused, Free adds the animator's deltas to the transform unchanged,
	/// and Guided feeds only the delta length into the movement spline.
	/// </summary>
	public enum RootMotionState { Off, Guided, Free }
	protected RootMotionState rootMotionState;
	/// <summary>
	/// Set to the first path tile by MoveToTile; the character is snapped here when guided motion
	/// times out.
	/// </summary>
	protected Vector3 rootMotionDestination;
	public bool useRootMotion;

	/// <summary>
	/// Names of the controller's clips that contain "Death". Killed passes one of them to CrossFade
	/// as a state name.
	/// </summary>
	private string[] deathStates;
	private bool hasIdleState;
	private bool hasInAirState;
	protected bool isInAir;
	public float spawnScaleTime = 0.75f;

	private OccluderLos[] occluders;

	/// <summary>
	/// Incremented on every TurnBegins call; non-Player characters play the TurnBegins animation
	/// only when it equals 1.
	/// </summary>
	protected int turnBeginsCounter;
	/// <summary>
	/// While true, TurnBegins skips the TURN_BEGIN sound once and clears the flag; SpawnRoutine
	/// also clears it after the spawn slide.
	/// </summary>
	internal bool playSpawnSFXOnly = true;		// Play SFX in TurnBegins but don't repeat again.
	public CharacterStateControl characterStateControl { get; protected set; }

	/// <summary>
	/// Virtual so subclasses can change turn speeds; SetRotationSpeedMax copies the max into
	/// rotationSpeed.
	/// </summary>
	protected virtual float ROTATION_SPEED_MIN { get { return 7f; } }
	protected virtual float ROTATION_SPEED_MAX { get { return 10f; } }

	/// <summary>
	/// Seconds per world unit of travel. The 0.6-unit spawn slide at 0.5 gives a speed of 1 / 0.3
	/// per second, so it lasts 0.3 s.
	/// </summary>
	public float movementTimePerUnit = 0.5f;

	private float previousLeftFootstep;
	private float previousRightFootstep;

	private bool hasFootstepParams;
	/// <summary>
	/// Makes SpawnRoutine play its slide, sound and FX once; later Spawn or ForceSpawn calls only
	/// run the callback.
	/// </summary>
	internal bool hasAlreadyPlayedSpawnAnims;

	public float skeletonScale = 1f;

	/// <summary>
	/// Set together with customSpawnDirection by SetupCustomSpawnDirection; it replaces the
	/// grid-derived facing in both SetupPreSpawn and SpawnRoutine.
	/// </summary>
	protected bool useCustomSpawnDirection;
	protected Vector3 customSpawnDirection;

	public ParticleSystem coldFX;
	public bool noLaserSkeleton;
	/// <summary>
	/// Default countdown for guided root-motion moves; IncreaseTimeAllowedForMovement sets 3 s
	/// instead.
	/// </summary>
	protected const float maxTimeAllowedForTileMove = 1.5f;
	protected float moveToTileTimer;

    //--Constants

	protected static Vector3[] movementLookDirections = {
		new Vector3( 1f, 0f,  0f),
		new Vector3(-1f, 0f,  0f),
		new Vector3( 0f, 0f, 1f),
		new Vector3( 0f, 0f, -1f),
		new Vector3( 1f, 0f, 1f).normalized,
		new Vector3( 1f, 0f, -1f).normalized,
		new Vector3(-1f, 0f, 1f).normalized,
		new Vector3(-1f, 0f, -1f).normalized };

	/// <summary>
	/// Axis-aligned subset used by CreateDirectionVectorRightAngles; the eight-entry table above
	/// adds the normalized diagonals.
	/// </summary>
	protected static Vector3[] movementLookDirectionsRightAngles = {
		new Vector3( 1f, 0f,  0f),
		new Vector3(-1f, 0f,  0f),
		new Vector3( 0f, 0f, 1f),
		new Vector3( 0f, 0f, -1f)};

	private bool hasVictoryAnim;
	private bool hasVictoryBrutalAnim;
	/// <summary>
	/// Victory uses this flag and lastVictoryCharacterType to stop brutal victories from playing
	/// twice in a row or for the same kind of victim.
	/// </summary>
	private bool previousVictoryWasBrutal;
	private CharacterType lastVictoryCharacterType;

	/// <summary>
	/// Invoked first in Killed, before any death sound, FX or animation.
	/// </summary>
	public System.Action characterKilledEvents;
	
	/// <summary>
	/// Set false when a tile move starts. It becomes true when guided motion finishes or times out,
	/// when the lerp coroutine ends, or when a charge attack starts; callers poll it.
	/// </summary>
	public bool rootMotionComplete { get; protected set; } 

    /// <summary>
    /// Must run before the character is used, because later methods rely on the flags it caches
    /// instead of querying the animator. Without an animator controller, deathStates becomes empty
    /// and the other flags stay false, so Killed falls through to the ragdoll or to plain
    /// deactivation.
    /// </summary>
    public virtual void Init (CharacterStateControl controlRef)
    {
		hasFootstepParams = HasFootsteps ();
		// Seeded with opposite signs so that a left curve already positive, or a right curve
		// already negative, counts as a step on the first frame.
		previousLeftFootstep = -1f;
		previousRightFootstep = 1f;
        characterStateControl = controlRef;

        if (!m_Collider) {
        	m_Collider = GetComponent<Collider>();
        }

        if ((animator) && (animator.runtimeAnimatorController)) {
            moveToTileTimer = maxTimeAllowedForTileMove;
            ikControl = animator.GetComponent<IKControl>();
            movementSpline = new MovementSpline();
			List<string> deathStateList = new List<string>();		
			foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips) {
				if (clip.name.Contains("Death")) {
					deathStateList.Add(clip.name);
				}
			}
			deathStates = deathStateList.ToArray();
			hasIdleState = animator.HasState(0, Animator.StringToHash("Idle"));
			if (hasIdleState) {
				// Starts Idle at a random normalized time in [0,1] so that several characters do
				// not idle in lockstep.
				if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
					animator.Play("Idle", 0, Random.value); /// randomize idle...
				}
			}
			hasInAirState = animator.HasState(0, Animator.StringToHash("InAir"));
			hasVictoryAnim = animator.HasState(0, Animator.StringToHash("Victory"));
			hasVictoryBrutalAnim = animator.HasState(0, Animator.StringToHash("VictoryBrutal"));
			previousVictoryWasBrutal = false;
			lastVictoryCharacterType = CharacterType.Undefined;
		} else {
			deathStates = new string[0];
		}

		SFXHelper[] sfxHelpers = gameObject.GetComponents<SFXHelper>();
		// The first helper is the default, and a helper tagged with this character's type replaces
		// it. Helpers left Undefined never match; for example, with [Undefined, Player_Char] on a
		// Player_Char the second one is used.
		if (sfxHelpers != null && sfxHelpers.Length >= 1) {
			sfxHelper = sfxHelpers[0];
			for (int i = 0; i < sfxHelpers.Length; i++) {
				if (sfxHelpers[i].useForCharType != CharacterType.Undefined && sfxHelpers[i].useForCharType == characterStateControl.characterType) {
					sfxHelper = sfxHelpers[i];
					break;
				}
			}
		}
        
        if (uiHealthBarPosition) {
			uiHealthBar = UIInfo.instance.CreateHealthBar (this);
			uiCharacterInfoText = UIInfo.instance.CreateTextInfo (this);
		}
        
        if (ragDollTransformRoot) {
			// Unity's SetParent keeps world scale by adjusting localScale, so the prefab's
			// localScale is saved and re-applied to make it scale with the scene root.
			GameObject ragDollObj = Instantiate (Resources.Load (ragDollResource)) as GameObject;
			if (MasterControl.instance.sceneRootObject != null) {
				Vector3 scale = ragDollObj.transform.localScale;
				ragDollObj.transform.SetParent (MasterControl.instance.sceneRootObject.transform);
				ragDollObj.transform.localScale = scale;
			}
			ragDoll = ragDollObj.GetComponent<Ragdoll>();
		}

		if (scaleNode) {
			scaleNodeDefaultScale = scaleNode.localScale;
		} else {
			scaleNodeDefaultScale = Vector3.one;
		}

    }

	/// <summary>
	/// True if either footstep parameter exists; LateUpdate then reads both by name.
	/// </summary>
	private bool HasFootsteps ()
	{
		if (animator) {
			foreach (AnimatorControllerParameter p in animator.parameters) {
				if (p.name == "LeftFootstep" || p.name == "RightFootstep") {
					return true;
				}
			}
		}
		return false;
	}

	protected virtual void LateUpdate ()
	{
        if (animator && hasFootstepParams) {
			float leftFootstep = animator.GetFloat("LeftFootstep");
			float rightFootstep = animator.GetFloat("RightFootstep");
			// A left step fires when LeftFootstep crosses from negative to positive, and a right
			// step when RightFootstep crosses from positive to negative. For example, left values
			// -0.2 then 0.3 give one step, while staying at 0.3 gives none.
			if (leftFootstep > 0f && previousLeftFootstep < 0f) FootstepFromCurve ();
			if (rightFootstep < 0f && previousRightFootstep > 0f) FootstepFromCurve ();
			previousLeftFootstep = leftFootstep;
			previousRightFootstep = rightFootstep;
			if (timeSinceLastFootstep < minFootstepInterval) {
				timeSinceLastFootstep += Time.deltaTime;
			}
        }
        // A zero vector is skipped because LookRotation needs a direction. At rotationSpeed 10 and
        // 60 fps, each frame covers about a sixth of the remaining angle.
        if (rotatesWhenMoving && currentLookDirection.sqrMagnitude > 0f) {
            transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (currentLookDirection), Time.deltaTime * rotationSpeed);
        }
	}

    public virtual IEnumerator TurnBegins ()
    {
		turnBeginsCounter++;
		// only do this once.
    	if (animator && characterStateControl.isSpawned) {
    		// Player characters replay this every turn; others only on their first TurnBegins
    		// call.
    		if (this is Player || turnBeginsCounter == 1) {
		    	int idleHash = Animator.StringToHash("TurnBegins");
				if (animator.HasState(0, idleHash)) {
					animator.CrossFade(idleHash, 0.05f);
				}
			}
		}
		if (sfxHelper && !playSpawnSFXOnly) {
			sfxHelper.PlaySFX(eSFX.TURN_BEGIN);
		}
		if (playSpawnSFXOnly) {
			playSpawnSFXOnly = false;
		}
        yield break;
    }

    public virtual IEnumerator TurnComplete()
    {
        yield break;
    }

    public virtual void AttackInit(Character attackThisCharacter)
    {
    }

    /// <summary>
    /// First waits for the target's reaction FX. It then yields until this attacker's animator is
    /// back in Idle and not transitioning, or until the animator is disabled; a controller without
    /// Idle waits a flat second instead.
    /// </summary>
    public IEnumerator AttackExecuted(Character attackThisCharacter)
    {
		yield return StartCoroutine(attackThisCharacter.ShowWasAttackedSpecialFX(this));
		
        if (hasIdleState) {
	        bool complete = false;
	        while(!complete && animator.isActiveAndEnabled)
	        {
	            yield return null;
	            if (animator.GetCurrentAnimatorStateInfo (0).IsName ("Idle") && !animator.IsInTransition (0))
	            {
	                complete = true;
	             }
	        }
        } else {
        	yield return new WaitForSeconds(1f);
        }
    }

    public virtual IEnumerator ShowWasAttackedSpecialFX(Character attackedByThis)
    {
    	yield break;
    }

    public virtual IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
    {
       	// Base reaction is only a 0.2 s pause; subclasses add the visible reaction.
       	yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Waits only if the current state is Damage, Attack or TurnBegins; any other state returns at
    /// once. The wait is capped at 4 s of frame time, after which it logs a warning and stops.
    /// </summary>
    public virtual IEnumerator YieldTillIdle ()
    {
    	if (!animator) {
    		yield break;
    	}
    	int idleHash = Animator.StringToHash("Idle");
    	if (!animator.HasState(0, idleHash)) {
     		yield break;
    	}
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo (0);
        if (info.IsName ("Damage") || info.IsName ("Attack") || info.IsName("TurnBegins")) {
        	float maxYieldTime = 4f;
        	bool complete = false;
	        while (!complete) {
	        	maxYieldTime -= Time.deltaTime;
	        	if (maxYieldTime <= 0f) {
	        		Debug.LogWarning("Resorted to max yield time in YieldTillIdle.");
	        		complete = true;
	        	} else {
		            complete = animator.GetCurrentAnimatorStateInfo (0).IsName ("Idle") && !animator.IsInTransition (0);
		        }
	            yield return null;
	        }
	    }
    }
    
    /// <summary>
    /// Faces the character before it appears. The direction points from its tile locator toward the
    /// world origin, snapped to an axis; for example, a locator at (3,0,1) gives (-1,0,0).
    /// Obstacles keep their rotation unless a custom direction was set.
    /// </summary>
    public virtual void SetupPreSpawn()
    {
		if (useCustomSpawnDirection) {
			SetRotationFromLookDirection(customSpawnDirection, true);
		} else {
			if (characterStateControl.characterFieldElement && characterStateControl.characterRace != CharacterRace.OBSTACLE) {
				SetRotationFromLookDirection(CreateDirectionVectorRightAngles(characterStateControl.characterFieldElement.GetLocator().position, Vector3.zero), true);
			}
		}
    }

    public virtual void Spawn(System.Action callback)
    { 
        // Fire-and-forget; use ForceSpawn to yield until the spawn finishes.
        StartCoroutine(SpawnRoutine(callback));
    }

    public IEnumerator ForceSpawn (System.Action callback = null)
    {
       yield return StartCoroutine (SpawnRoutine (callback));
    }

    protected virtual IEnumerator SpawnRoutine(System.Action callback)
    {
        // spawn in 'magically' 
        if (!hasAlreadyPlayedSpawnAnims) {
			hasAlreadyPlayedSpawnAnims = true;
			
			if (animator) {
				animator.SetBool("Walk", true);
			}
		    if (sfxHelper) {
		    	sfxHelper.PlaySFX(eSFX.SPAWN);
		    }

		    // Spawn FX from the level's pool are shown only for non-player, non-obstacle
		    // characters, and only when the pool exists.
		    if (characterStateControl.characterType != CharacterType.Player_Char && characterStateControl.characterRace != CharacterRace.OBSTACLE && MasterControl.instance.currLevelControl.enemySpawnedFXPool != null) {
		    	TriggerStandard spawnFX = MasterControl.instance.currLevelControl.enemySpawnedFXPool.GetTrigger();
		    	if (spawnFX) {
		    		spawnFX.transform.position = preferredAttackTransform.position;
		    		spawnFX.Activate();
		    	}
		    }
		    
		    Vector3 movementPositionEnd = characterStateControl.characterFieldElement.GetLocator().position;
		    Vector3 direction = CreateDirectionVectorRightAngles(movementPositionEnd, Vector3.zero);
		    if (useCustomSpawnDirection) {
		    	direction = customSpawnDirection;
		    }
		    // Starts 0.6 units behind the tile along the facing, so the character slides forward
		    // into place.
		    Vector3 movementPositionBegin = movementPositionEnd - direction * 0.6f;
		    SetRotationFromLookDirection (direction, true);
		    
		    // movement
		    float distance = (movementPositionBegin - movementPositionEnd).magnitude;
		    float movementFrameSpeed = 1f / (movementTimePerUnit * distance);
		    float lerp = 0f;
		    transform.position = movementPositionBegin;
		    
		    // The near-zero start scale is used instead of zero, and the growth runs on lerp*2, so
		    // it finishes halfway through the slide. At lerp 0.25 the scale is half way; from 0.5
		    // on it is full.
		    Vector3 startScale = Vector3.one * 0.001f;
		    Vector3 endScale = scaleNodeDefaultScale;
		    SetDamageFX(false);
		    CheckForColdFX();
		    while (lerp < 1f)
		    {
		        // Clamp01 makes the last step land exactly on movementPositionEnd.
		        lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementFrameSpeed);
		        transform.position = Vector3.Lerp(movementPositionBegin, movementPositionEnd, lerp);
		        if (scaleNode) {
		        	scaleNode.localScale = Vector3.Lerp(startScale, endScale, Mathf.Clamp01(lerp*2f));
		        }
		        yield return null;
		    }
		    AnimatorResetBools();
		    playSpawnSFXOnly = false;
        }
        // Runs whether or not the spawn animation played this time.
        if (callback != null) {
        	callback();
        }
    }

    public virtual void SpawnComplete ()
    {
    }
    
    /// <summary>
    /// Plays coldFX only if a LevelActivityFreezingCold is among the level's never-cleared
    /// activities.
    /// </summary>
    protected void CheckForColdFX ()
    {
    	if (coldFX != null) {
    		bool hasColdControl = false;
			foreach (LevelActivity la in MasterControl.instance.currLevelControl.newRoundLevelActivities_neverCleared) {
				if (la is LevelActivityFreezingCold) {
					hasColdControl = true;
					break;
				}
			}
			if (hasColdControl) {
				coldFX.Play();
			}
		}
    }

    public virtual IEnumerator DeSpawnRoutine (System.Action callback)
    {
		// Waits one frame, then turns off damage FX and the Walk bool before calling back.
		yield return null;
		SetDamageFX(false);
        AnimatorResetBools();
        if (callback != null) {
        	callback();
        }
	}
	
    public virtual IEnumerator DeSpawnRoutineRunOffScreen (Vector3 offScreenPosition, System.Action callback)
    {
		// Base behaviour matches DeSpawnRoutine; offScreenPosition is not read here.
		yield return null;
		SetDamageFX(false);
        AnimatorResetBools();
        if (callback != null) {
        	callback();
        }
    }

	/// <summary>
	/// Only movementPath[0] is read, so the list must hold at least one entry.
	/// </summary>
	public virtual void MoveToTile(List<FieldElement> movementPath)
	{
        if (useRootMotion) {
			// Root-motion path: this only arms the Guided state and the timeout, and
			// OnAnimatorMove does the moving. The facing here is the exact direction, not snapped.
			rootMotionState = RootMotionState.Guided;
			rootMotionDestination = movementPath[0].GetLocator().position;
			rootMotionComplete = false;
			moveToTileTimer = maxTimeAllowedForTileMove;
            Vector3 lookDirection = (movementPath[0].GetLocator().position - transform.position).normalized;
			SetRotationFromLookDirection(lookDirection, false);
        } else {
			rootMotionComplete = false;
			StartCoroutine(MoveToTileRoutine(movementPath));
        }
	}

    /// <summary>
    /// Because this method exists, Unity hands root motion to it instead of applying it
    /// automatically, so nothing moves from animation unless a branch below does it.
    /// </summary>
    protected void OnAnimatorMove()
    {
        if (useRootMotion) {
            if (rootMotionState == RootMotionState.Free) {
                transform.position += animator.deltaPosition;
                transform.rotation *= animator.deltaRotation;
            } else if (rootMotionState == RootMotionState.Guided) {
            	// Only the length of the animation's step is used; the spline decides the new
            	// position and forward direction.
            	float movementAmount = animator.deltaPosition.magnitude;
            	float animSpeed = animator.GetFloat("MovementSpeed");
            	Vector3 newPosition = Vector3.zero;
            	Vector3 newForwardDirection = Vector3.zero;
            	bool pathComplete = false;
            	movementSpline.GetPositionOnPath(movementAmount, transform.position, out newPosition, out newForwardDirection, out pathComplete);
                transform.position = newPosition;
                if (ikControl != null) {
					ikControl.SetLeanWeight(newForwardDirection, newPosition);
				}
				if (characterStateControl.state != CharacterStateControl.State.Exited && characterStateControl.state != CharacterStateControl.State.TurnComplete) {	
					// Eases MovementSpeed toward 0 at 2.5 per second once the spline reaches its
					// end point, so a speed of 1 stops in 0.4 s. This is skipped after the
					// character has Exited or completed its turn.
					if (movementSpline.atEndPoint) {
						animator.SetFloat("MovementSpeed", Mathf.MoveTowards(animSpeed, 0f, Time.deltaTime * 2.5f));
					}
				}
				// Completing the path resets the countdown so the next move starts with the full
				// allowance.
				if (pathComplete) {
					rootMotionState = RootMotionState.Off;
					rootMotionComplete = true;
					moveToTileTimer = maxTimeAllowedForTileMove;
				} else {
					if (characterStateControl.state != CharacterStateControl.State.Exited && characterStateControl.state != CharacterStateControl.State.TurnComplete) {	
						// Counts down only while the character is still active in the turn. When
						// it reaches zero, the character snaps to rootMotionDestination, so a move
						// cannot stall forever.
						moveToTileTimer -= Time.deltaTime;
						if (moveToTileTimer <= 0f) {
							transform.position = rootMotionDestination;
							rootMotionState = RootMotionState.Off;
							rootMotionComplete = true;
							moveToTileTimer = maxTimeAllowedForTileMove;
						}
					}
				}
            }
        }
    }

    public void SetRootMotion (RootMotionState rootMotionState)
    {
    	this.rootMotionState = rootMotionState;
    }
    
    /// <summary>
    /// MoveToTile resets the countdown to 1.5 s, so this must be called after it to take effect.
    /// </summary>
    protected void IncreaseTimeAllowedForMovement ()
    {
    	moveToTileTimer = 3f;
    }

    /// <summary>
    /// Non-root-motion move. Facing is snapped to the eight directions, the first step waits one
    /// frame, and then position is lerped linearly. Here lerp holds only the frame's deltaTime,
    /// while moveToPointTimer is the fraction travelled. A zero distance makes the speed infinite,
    /// which clamps to 1 and finishes after one frame.
    /// </summary>
    protected virtual IEnumerator MoveToTileRoutine(List<FieldElement> movementPath)
	{
		Vector3 movementPositionBegin = transform.position;
		Vector3 movementPositionEnd = movementPath[0].GetLocator().position;
		Vector3 direction = CreateDirectionVector(transform.position, movementPositionEnd);
		SetRotationFromLookDirection(direction, false);
		
	    // movement
		float distance = (movementPositionBegin - movementPositionEnd).magnitude;
	    float movementFrameSpeed = 1f / (movementTimePerUnit * distance) ;
	    float lerp = 0f;
	    float moveToPointTimer = 0f;
		while (moveToPointTimer < 1f)
		{
		    yield return null;
		    lerp = Time.deltaTime;
		    moveToPointTimer = Mathf.Clamp01(moveToPointTimer + lerp * movementFrameSpeed);
		    Vector3 newPosition = Vector3.Lerp(movementPositionBegin, movementPositionEnd, moveToPointTimer);
		    transform.position = newPosition;
		}

	    rootMotionComplete = true;
	}

	public virtual IEnumerator MovementBegin (List<FieldElement> path)
	{ 
		yield break;
	}
	public virtual IEnumerator MovementEnd ()
	{
		yield break;
	}

    /// <summary>
    /// Stops any guided move and marks it complete so that code waiting on rootMotionComplete
    /// continues into the charge.
    /// </summary>
    public void ChargeAttackInitiated()
    {
		rootMotionComplete = true;
		rootMotionState = RootMotionState.Off;
    }

    public virtual void ForceIdleAnimationState()
    {
        if (hasIdleState) { 
			animator.CrossFade("Idle", .1f);
		}
    }

	/// <summary>
	/// Order: listeners, then DEATH sound, then one of three exits: explosive, laser, or
	/// ragdoll/animation.
	/// </summary>
	public virtual void Killed (Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		if (characterKilledEvents != null) {
			characterKilledEvents();
		}

		if (sfxHelper) {
			sfxHelper.PlaySFX(eSFX.DEATH);
		}
		if (specialDeathType == SpecialDeathType.Explosive) {
			// Only ORGANIC, OUTSIDER and CYBER races get explosion FX; every race is deactivated
			// right after.
			if (characterStateControl.characterRace == CharacterRace.ORGANIC || characterStateControl.characterRace == CharacterRace.OUTSIDER) {
				TriggerStandard killedFX = EnvironmentControl.instance.GetExplodePlayerOrganic();
		    	killedFX.transform.position = transform.position;
		        killedFX.Activate ();
			} else if (characterStateControl.characterRace == CharacterRace.CYBER) {
				TriggerStandard killedFX = EnvironmentControl.instance.GetExplodePlayerTech();
		    	killedFX.transform.position = transform.position;
		        killedFX.Activate ();
			}
		    gameObject.SetActive(false); // character leaves board
		} else if (specialDeathType == SpecialDeathType.Laser) {
			 // Hands the death to the laser controller; the object is left active here.
			 EnvironmentControl.instance.explodeLaserController.Activate(positionOfKiller, characterStateControl);
		} else {
			if (ragDoll) {
				// use player to enemy vector to kill guy
				Vector3 direction = (transform.position - positionOfKiller).normalized;
				// The ragdoll is given the direction away from the killer, scaled by 20.
				ragDoll.Activate (ragDollTransformRoot, direction * 20f);
				gameObject.SetActive (false);
			} else if ((animator) && (deathStates.Length > 0)) {
	            // Turns off root motion so OnAnimatorMove stops moving the body during the death
	            // animation.
	            useRootMotion = false;
	            // Random.Range with ints excludes the upper bound, so every index is valid.
	            string deathState = deathStates[Random.Range (0, deathStates.Length)];
				animator.CrossFade (deathState, 0.02f);
	            if (m_Collider) {
	                m_Collider.enabled = false;
	            }
	            // Flattens the killer's height so the turn stays horizontal. The character only
	            // turns if the killer is more than about 0.32 units away (squared 0.1); LateUpdate
	            // does the turning when rotatesWhenMoving is set.
	            positionOfKiller.y = transform.position.y;
	            if ((transform.position - positionOfKiller).sqrMagnitude > 0.1f) {
	                currentLookDirection = positionOfKiller - transform.position;
	                SetRotationSpeedMax();
	            }
	            if (characterStateControl.weapon && characterStateControl.weapon.weaponRender) {
	                characterStateControl.weapon.weaponRender.CharacterKilled (positionOfKiller);
	            }
				// NoRemoveFromGrid leaves the body on the board; otherwise it is shrunk and hidden
				// after a delay.
				if (specialDeathType != SpecialDeathType.NoRemoveFromGrid) {
					StartCoroutine(KilledRemoveFromBoard());
				}
			} else {
				// With no ragdoll and no death clip, the character simply disappears.
				gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Leaves the body visible for 4 s, shrinks the scale node over 0.2 s (speed 5), then
	/// deactivates the object.
	/// </summary>
	protected virtual IEnumerator KilledRemoveFromBoard ()
	{
		yield return new WaitForSeconds(4f);
        if (scaleNode) {
			Vector3 endScale = Vector3.one * 0.0001f;
			float speed = 5f;
			float lerp = 0f;
			while (lerp < 1f) {
			    lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			    scaleNode.localScale = Vector3.Lerp(scaleNodeDefaultScale, endScale, lerp);
			    yield return null;
			}
		}
		gameObject.SetActive (false);
	}

    public virtual void ReviveFromKilled()
    {
		// Cancels a pending KilledRemoveFromBoard and any other coroutine on this component before
		// restoring the scale.
		StopAllCoroutines();
		if (scaleNode) { 
			scaleNode.localScale = scaleNodeDefaultScale;
		}
		ShowSpecialPowerFX(true, true);
    }

    //--Public static methods

    /// <summary>
    /// This is for movement.  Taking player input it places then in 1 of 8 different directions
    /// </summary>
    public static Vector3 CreateDirectionVector (Vector3 fowardDirection)
    {
        // Returns the table entry with the largest dot product. Ties go to the earlier entry, and
        // a zero vector returns +x. For example, (0.6,0,0.8) gives the (1,0,1) diagonal, because
        // its dot of about 0.99 beats 0.8.
        int bestIndex = 0;
        float closestDot = -1f;
        for (int i = 0; i < movementLookDirections.Length; i++)
        {
            float dot = Vector3.Dot(fowardDirection, movementLookDirections[i]);
            if (dot > closestDot) {
                closestDot = dot;
                bestIndex = i;
            }
        }
        return movementLookDirections[bestIndex];
    }
    
    /// <summary>
    /// The direction runs from position toward destination.
    /// </summary>
    public static Vector3 CreateDirectionVector (Vector3 position, Vector3 destination)
    {
    	return CreateDirectionVector ((destination - position).normalized);
    }

	public static Vector3 CreateDirectionVectorRightAngles (Vector3 forwardDirection)
    {
        // Same selection over four axes; (0.6,0,0.8) gives +z, because 0.8 beats 0.6.
        int bestIndex = 0;
        float closestDot = -1f;
        for (int i = 0; i < movementLookDirectionsRightAngles.Length; i++)
        {
            float dot = Vector3.Dot(forwardDirection, movementLookDirectionsRightAngles[i]);
            if (dot > closestDot) {
                closestDot = dot;
                bestIndex = i;
            }
        }
        return movementLookDirectionsRightAngles[bestIndex];
    }
    
    public static Vector3 CreateDirectionVectorRightAngles (Vector3 position, Vector3 destination)
    {
    	return CreateDirectionVectorRightAngles( (destination - position).normalized);
    }


    /// <summary>
    /// Turns the snapped eight-way direction into -1/0/1 steps per grid axis. Table entries have
    /// exactly zero components off-axis, so the comparisons with 0 are exact; a diagonal such as
    /// (0.6,0,0.8) gives col 1, row 1.
    /// </summary>
    public static void CreateGridDirection (Vector3 forwardDirection, out int colDirection, out int rowDirection)
    {
    	Vector3 direction = CreateDirectionVector(forwardDirection);
        colDirection = 0;
        rowDirection = 0;
        if (direction.x < 0f) {
            colDirection = -1;
        }
        if (direction.x > 0f) {
            colDirection = 1;
        }
        if (direction.z < 0f) {
            rowDirection = -1;
        }
        if (direction.z > 0f) {
            rowDirection = 1;
        }
    }
    
    public static void CreateGridDirection (Vector3 position, Vector3 destination, out int colDirection, out int rowDirection)
    {
    	CreateGridDirection ((destination - position).normalized, out colDirection, out rowDirection);
    }

    //--Public object methods
    
    internal override void CleanUpPreDestruction()
    {
    	// Runs the base cleanup first, then destroys the ragdoll and the UI objects this character
    	// created. The references are set to null so later checks skip them, and StopAllCoroutines
    	// ends spawn, movement or removal routines.
    	base.CleanUpPreDestruction();

		if (ragDoll) {
			ragDoll.CleanUpAndDestroy();
		}
    	if (uiCharacterInfoText) {
			Destroy(uiCharacterInfoText.gameObject);
			uiCharacterInfoText = null;
		}

		if (uiHealthBar) {
			Destroy(uiHealthBar.gameObject);
			uiHealthBar = null;
		}
		StopAllCoroutines();
    }

    /// <summary>
    /// The base version clears only Walk; subclasses extend it for their own bools.
    /// </summary>
    protected virtual void AnimatorResetBools ()
    {
        if (animator) {
            animator.SetBool("Walk", false);
        }
    }

    public virtual void CheckDamageFX ()
    {
    	if (damageFX && gameObject.activeInHierarchy) {
    		// Damage FX are on below 30% normalized health and off at 30% or above; for example,
    		// 0.25 turns them on and 0.3 turns them off. Nothing changes while the object is
    		// inactive in the hierarchy.
    		if (characterStateControl.currHealthNormalized < 0.3f) {
			    if (!damageFX.isActivated) {
			    	damageFX.Activate();
				}
			} else {
			    if (damageFX.isActivated) {
					damageFX.Deactivate();
			    }
			}
		}
    }
    
    public virtual void SetDamageFX (bool on)
    {
    	if (damageFX && gameObject.activeInHierarchy) {
		    // Returns after activating, so one call can never both activate and deactivate.
		    if (on && !damageFX.isActivated) {
		    	damageFX.Activate();
				return;
		    }
		    if (!on && damageFX.isActivated) {
				damageFX.Deactivate();
		    }
		}
    }
    
    public void DisplayUIInfo(string info, bool fixInPlace = false)
    {
		if (uiCharacterInfoText) {
			// FixInPlace is called before Activate so the text shows at a fixed spot.
			if (fixInPlace) {
				uiCharacterInfoText.FixInPlace ();
			}
			uiCharacterInfoText.Activate(info);
		}
    }

	public void HealthBarActivate ()
	{
		if (uiHealthBar) {
			uiHealthBar.ActivateHealthBar (characterStateControl);
		}
	}

	public void HealthBarDeactivate ()
	{
		if (uiHealthBar) {
			uiHealthBar.DeactivateHealthBar(false);
		}
	}

	public void DeactivateAndDisableUI()
	{
        if (uiHealthBar) {
        	uiHealthBar.DeactivateHealthBar(true);
        }
		if (uiCharacterInfoText) {
			uiCharacterInfoText.DeactivateAndDisable ();
		}
	}

	/// <summary>
	/// Both UI objects must exist, since they are used without null checks. It waits at least 1 s
	/// and then until the text is idle before hiding both.
	/// </summary>
	private IEnumerator DeactivateAndDisableUIRoutine()
	{
		HealthBarDeactivate ();
		yield return new WaitForSeconds (1f);
		while (!uiCharacterInfoText.isIdle) {
			yield return null;
		}
		uiCharacterInfoText.gameObject.SetActive (false);
		uiHealthBar.gameObject.SetActive (false);
	}
	
    public virtual IEnumerator Victory (bool brutal, Character characterKilled)
    {
    	// A requested brutal victory is downgraded if the previous one was brutal or if the
    	// victim's type matches the last victim's. For example, brutal kills of type A then B play
    	// brutal then normal. The stored flag keeps the requested value even when no VictoryBrutal
    	// state exists.
    	if (hasVictoryAnim || hasVictoryBrutalAnim) {
			string animName = "Victory";
			if (previousVictoryWasBrutal) {
				brutal = false;
			}
			if (characterKilled && lastVictoryCharacterType == characterKilled.characterStateControl.characterType) {
				brutal = false;
			}
			if (brutal && hasVictoryBrutalAnim) {
				animName = "VictoryBrutal";
			}
			previousVictoryWasBrutal = brutal;
			if (characterKilled != null) {
				lastVictoryCharacterType = characterKilled.characterStateControl.characterType;
			}
			float maxTime = 1f;
			animator.CrossFade(animName, 0.05f);
			if (sfxHelper) {
				sfxHelper.PlaySFX(eSFX.VICTORY_POSE);
			}
	        // Yields once so that the crossfade has started before the state check. It then waits
	        // at most 1 s for the animator to leave animName outside a transition.
	        yield return null;
	        bool complete = false;
			while (!complete && maxTime > 0f) {
				maxTime -= Time.deltaTime;
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animName) && !animator.IsInTransition(0)) {
					complete = true;
				} else {
					yield return null;
				}
			}
	    } 
	}

	public void SpecialPowerActivated (SpecialPower specialPower) 
	{ 
		// A null power does nothing; otherwise its flags choose whether the VFX and the animation
		// play.
		if (specialPower) {
			ShowSpecialPowerFX (specialPower.playStandardActivateFX, specialPower.playAnimationOnActivate);
		} 
	}

	public void ShowSpecialPowerFX(bool showVFX = true, bool playAnimation = true)
	{
		if (showVFX && specialPowerActivateFX) {
			specialPowerActivateFX.Activate();
		}

		// The activation sound plays whenever playAnimation is true, even if the controller has no
		// Special state.
		if (playAnimation) {
			MasterAudio.PlaySoundAndForget("SpecialPowerActivation");
			int hash = Animator.StringToHash("Special");
			if (animator && animator.HasState(0, hash)) {
				animator.CrossFade (hash, 0.05f);
			}
		}
	}
	
	/// <summary>
	/// Plays only the Special animation, without sound or VFX.
	/// </summary>
	public void PlaySpecialPowerAnim ()
	{
		int hash = Animator.StringToHash("Special");
		if (animator && animator.HasState(0, hash)) {
			animator.CrossFade (hash, 0.05f);
		}
	}

	public void ShowShieldHitFX (string optionalUIInfo = "")
	{
		TriggerStandard shieldHitFX = EnvironmentControl.instance.GetShieldFX();
		shieldHitFX.transform.position = this.transform.position;
		shieldHitFX.Activate();
		// An empty string means no text; null is not accepted because Length is read.
		if (optionalUIInfo.Length > 0) {
			DisplayUIInfo(optionalUIInfo);
		}
	}

	public void ShowShieldActivateFX (string optionalUIInfo = "", bool smallSizeFX = false)
	{
		TriggerStandard shieldActivateFX;
		if (smallSizeFX) {
			shieldActivateFX  = EnvironmentControl.instance.GetShieldActivateFXSmall();
		} else {
			shieldActivateFX = EnvironmentControl.instance.GetShieldActivateFX();
		}
		shieldActivateFX.transform.position = this.transform.position;
		shieldActivateFX.Activate();
		if (optionalUIInfo.Length > 0) {
			DisplayUIInfo(optionalUIInfo);
		}
	}

	/// <summary>
	/// Cancelling only clears the InAir bool and the isInAir flag; unlike this method,
	/// DangleInAirCancel does not crossfade.
	/// </summary>
	public virtual void DangleInAir ()
	{
		if (hasInAirState) {
			isInAir = true;
			animator.SetBool("InAir", true);
			animator.CrossFade("InAir", 0.05f);
		}
	}

	public virtual void DangleInAirCancel ()
	{
		if (hasInAirState) {
			isInAir = false;
			animator.SetBool("InAir", false);
		}
	}

	public void SetRotationSpeedMax ()
	{
		rotationSpeed = ROTATION_SPEED_MAX;
	}

	/// <summary>
	/// Waits with no time limit until requiredInitialState is active outside a transition, then
	/// crossfades. Without an animator it returns at once.
	/// </summary>
	public IEnumerator CustomAnimTransition (string requiredInitialState, string stateToTransitionTo, float blendTime)
	{
		if (animator) {
			bool inInitialState = false;
			while (!inInitialState) {
	            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo (0);
		        if (!animator.IsInTransition (0) && info.IsName (requiredInitialState)) {
		            inInitialState = true;
		        }
	            yield return null;
	        }
	        animator.CrossFade(stateToTransitionTo, blendTime);
		}
	}

// sound FX

	public void FootstepFromCurve ()
	{
		// Called from LateUpdate on each detected foot contact.
		if (sfxHelper) {
			sfxHelper.PlaySFX(eSFX.FOOTSTEP);
		}
	}
	public void Footstep ()
	{
	}


	public void SFX (eSFX sfx)
	{
		if (sfxHelper) {
			sfxHelper.PlaySFX(sfx);
		}
	}
	public void StopSFX (eSFX sfx)
	{	
		if (sfxHelper) {
			sfxHelper.StopSFX(sfx);
		}
	}

	/// <summary>
	/// Hides the character without deactivating it: child renderers, UI, floor and target
	/// indicators, the field-element tracker and status effects are all turned off or cleared.
	/// </summary>
	public void HideInstant ()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			r.enabled = false;
		}
		DeactivateAndDisableUI();
		characterStateControl.characterFieldElement.ShowFloorHasItem(false);
		characterStateControl.characterFieldElement.HideTargetIndicator();
		FieldElementTracker tracker = characterStateControl.GetComponent<FieldElementTracker>();
		if (tracker) {
			tracker.DeactivateImmediately();
		}
		characterStateControl.persistentStateControl.RemoveAllStatusEffects (null);
	}

    /// <summary>
    /// Must be called before SetupPreSpawn or Spawn for the custom facing to apply.
    /// </summary>
    public void SetupCustomSpawnDirection (Vector3 direction) { useCustomSpawnDirection = true; customSpawnDirection = direction; }
    
    /// <summary>
    /// With an animator, this turns the character using turn-in-place animations driven by Free
    /// root motion. LateUpdate rotation is paused and rotationSpeed is zeroed, and both are
    /// restored at the end.
    /// </summary>
    public IEnumerator FacePosition (Vector3 target) 
    {
		if (animator) {
			bool wasRotating = rotatesWhenMoving;
	        rotatesWhenMoving = false;
	        RootMotionState rootMotionStateDelta = rootMotionState;
	        rootMotionState = RootMotionState.Free;
	        float rotationSpeedDelta = rotationSpeed;
	        rotationSpeed = 0f;
	        Vector3 targetDirection = target-this.transform.position;
			targetDirection.y = 0f;
			targetDirection.Normalize();
			SetRotationFromLookDirection (targetDirection, false);
			// pick quickest way to turn...
			float dotValue = Vector3.Dot (this.transform.forward, targetDirection);
			// 0.9 is a cone of about 26 degrees. The turn goes toward whichever of the
			// perpendicular left (-fz,0,fx) or right (fz,0,-fx) vectors points more at the target;
			// for forward (0,0,1), left is (-1,0,0).
			if (dotValue < 0.9f) {
				Vector3 left = new Vector3(-transform.forward.z, 0f, transform.forward.x);
				Vector3 right = new Vector3(transform.forward.z, 0f, -transform.forward.x);
				if (Vector3.Dot (left, targetDirection) > Vector3.Dot (right, targetDirection)) {
					animator.CrossFade("TurnInPlaceLeft", 0.05f);
				} else {
					animator.CrossFade("TurnInPlaceRight", 0.05f);
				}
				while (dotValue < 0.9f) {
					dotValue = Vector3.Dot (this.transform.forward, targetDirection);
					// Pins the character to its tile locator each frame so that the root-motion
					// turn cannot drift it off the tile.
					this.transform.position = characterStateControl.characterFieldElement.GetLocator().position;
					yield return null;
				}
			}
			while (animator.IsInTransition (0)) {
	        	yield return null;
	        }
			// The saved state is restored only if something switched root motion to Off during the
			// turn; otherwise it stays Free.
			if (rootMotionState == RootMotionState.Off) {
				rootMotionState = rootMotionStateDelta;
			}
	        animator.CrossFade("Idle", 0.075f);
	        while (animator.IsInTransition (0)) {
	        	yield return null;
	        }
	        rotatesWhenMoving = wasRotating;
	        rotationSpeed = rotationSpeedDelta;
	    } else {
	    	Vector3 lookDirection = this.transform.position - target;
			lookDirection.y = 0f;
		    SetRotationFromLookDirection (lookDirection, false);
		    SetRotationSpeedMax();
	    }
    }

    public virtual void Stunned (bool isStunned)
    {
    	// Characters without IK ignore stuns, and inactive objects are not updated.
    	if (!ikControl) {
			return;
		}
    	if (gameObject.activeSelf) {
		    ikControl.SetStunned(isStunned);
	    }
    }
    
    public virtual void SpecialCaseUpdatePosition ()
    {
    }

    public void SetNewRagDoll(string newRagDollResourcePath)
    {
        // Expects the ragdoll from Init to exist, since it is destroyed without a check. The
        // replacement is parented and scaled the same way as in Init.
        if (ragDollTransformRoot) {
            Destroy(ragDoll.gameObject);
            ragDoll = null;
            GameObject ragDollObj = Instantiate(Resources.Load(newRagDollResourcePath)) as GameObject;
            if (MasterControl.instance.sceneRootObject != null)
            {
                Vector3 scale = ragDollObj.transform.localScale;
                ragDollObj.transform.SetParent(MasterControl.instance.sceneRootObject.transform);
                ragDollObj.transform.localScale = scale;
            }
            ragDoll = ragDollObj.GetComponent<Ragdoll>();
        }
    }

    public void AnimatorSoundTrigger(string fxName)
    {
		// Maps animation-event names to MasterAudio sound names; unknown names play nothing.
		switch (fxName) {
			case "DocPunch":
				MasterAudio.PlaySoundAndForget("Impact");
				break;
			case "SwordSwing":
				MasterAudio.PlaySoundAndForget("SwordSwingLoud");
				break;
			case "DocVictoryBrutal":
				MasterAudio.PlaySoundAndForget("DocAttackCharge");
				break;
			case "SlapClap":
				MasterAudio.PlaySoundAndForget("SlapClap");
				break;
		}
    }

	public void SuppressAllSFX()
	{
		// Only the helper chosen in Init is muted; other SFXHelper components on the object are
		// not.
		if (sfxHelper) {
			sfxHelper.supressAllSounds = true;
		}
	}
}
