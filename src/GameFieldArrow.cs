using UnityEngine;

/// <summary>
/// Eight movement arrows on the board, clicked with the mouse or picked and submitted with a
/// gamepad, that report a direction through ArrowClickedEvent.
/// </summary>
public class GameFieldArrow : MonoBehaviour {

	// need a public enum to identify which of the 4 arrows were pushed
	public enum ArrowDirection {
		Up,
		Down,
		Left,
		Right,
		UpLeft,
		UpRight,
		DownLeft,
		DownRight,
		/// <summary>
		/// Means no arrow is picked; it has no arrow object and no row or column step.
		/// </summary>
		Undefined
	}

	// need references to the arrow game objects
	public GameObject UpArrowGO;
	public GameObject DownArrowGO;
	public GameObject LeftArrowGO;
	public GameObject RightArrowGO;
	public GameObject UpLeftArrowGO;
	public GameObject UpRightArrowGO;
	public GameObject DownLeftArrowGO;
	public GameObject DownRightArrowGO;
	// need references to the colliders as well so we cant test for being clicked on
	public BoxCollider UpCollider;
	public BoxCollider DownCollider;
	public BoxCollider LeftCollider;
	public BoxCollider RightCollider;
	public BoxCollider UpLeftCollider;
	public BoxCollider UpRightCollider;
	public BoxCollider DownLeftCollider;
	public BoxCollider DownRightCollider;

	/// <summary>
	/// When empty, the click raycast hits every layer instead of only this one.
	/// </summary>
	public string GameFieldArrowLayerName;


	// need an event that will fire when an arrow is clicked, public interface
	public event System.Action<ArrowDirection> ArrowClickedEvent;

	//the last direction that gamepad stick input was recieved for
	ArrowDirection currentSelectedDirectionGamepad = ArrowDirection.Undefined;

	// declare the raydistance used for paths
	public const float rayDistance = 50;

	/// <summary>
	/// Off mobile rendering, every sprite, inactive ones included, moves to the Default layer so
	/// the layered mouse raycast does not hit the sprites.
	/// </summary>
	void Start()
	{
		if (!PlatformUtility.isMobileRender)
		{
			int layer = LayerMask.NameToLayer ("Default");
			
			foreach (SpriteRenderer render in gameObject.GetComponentsInChildren<SpriteRenderer>(true))
			{
				render.gameObject.layer = layer; //set the game object to background so the mouse doesnt detect it
			}
		}
	}

	// show and hide any arrow, exposed publicly by direction, still reference the arrows by their direction names that are destinguishable by their animations
	public void ShowArrow(ArrowDirection dir, bool show) {
		// Undefined is not handled and changes nothing.
		switch(dir) {
		case ArrowDirection.Up:
			UpArrowGO.SetActive(show);
			break;

		case ArrowDirection.Down:
			DownArrowGO.SetActive(show);
			break;

		case ArrowDirection.Left:
			LeftArrowGO.SetActive(show);
			break;

		case ArrowDirection.Right:
			RightArrowGO.SetActive(show);
			break;
		case ArrowDirection.UpLeft:
			UpLeftArrowGO.SetActive(show);
			break;
		case ArrowDirection.UpRight:
			UpRightArrowGO.SetActive (show);
			break;
		case ArrowDirection.DownLeft:
			DownLeftArrowGO.SetActive (show);
			break;
		case ArrowDirection.DownRight:
			DownRightArrowGO.SetActive (show);
			break;
		}
	}


	// function to hide all the arrows
	public void HideAllArrows() {
		//hide all the arrows and lose gamepad focus
		UpArrowGO.SetActive( false );
		DownArrowGO.SetActive( false );
		LeftArrowGO.SetActive( false );
		RightArrowGO.SetActive( false );
		UpLeftArrowGO.SetActive( false );
		UpRightArrowGO.SetActive( false );
		DownLeftArrowGO.SetActive( false );
		DownRightArrowGO.SetActive( false );

		// Dropping focus gives the gamepad back to the general input manager.
		LoseGamepadFocus();
	}

	// function to show all the arrows
	public void ShowAllArrows() {
		//turn the arrows sprites back on
		UpArrowGO.SetActive( true );
		DownArrowGO.SetActive( true );
		LeftArrowGO.SetActive( true );
		RightArrowGO.SetActive( true );
		UpLeftArrowGO.SetActive( true );
		UpRightArrowGO.SetActive( true );
		DownLeftArrowGO.SetActive( true );
		DownRightArrowGO.SetActive( true );

		// Each show mode takes gamepad focus, so the map arrows get the stick until HideAllArrows
		// runs.
		TakeGamepadFocus();
	}

	// function that shows only the up down left and right arrows
	public void ShowCrossMode() {
		UpArrowGO.SetActive( true );
		DownArrowGO.SetActive( true );
		LeftArrowGO.SetActive( true );
		RightArrowGO.SetActive( true );
		UpLeftArrowGO.SetActive( false );
		UpRightArrowGO.SetActive( false );
		DownLeftArrowGO.SetActive( false );
		DownRightArrowGO.SetActive( false );

		TakeGamepadFocus();
	}

	// function that only shows the uppger left, upper right, downer left, and downer right arrows
	public void ShowXMode() {
		UpArrowGO.SetActive( false );
		DownArrowGO.SetActive( false );
		LeftArrowGO.SetActive( false );
		RightArrowGO.SetActive( false );
		UpLeftArrowGO.SetActive( true );
		UpRightArrowGO.SetActive( true );
		DownLeftArrowGO.SetActive( true );
		DownRightArrowGO.SetActive( true );

		TakeGamepadFocus();
	}

	// Update is called once per frame
	void Update () {

		// function to detect clicking
		if(this.gameObject.activeInHierarchy && Input.GetMouseButtonDown(0) ){

			// get a reference to the cameras, set to this because we need to convert into game space 
			Vector3 t_vec3Pos         = Input.mousePosition;
			Ray t_mouseRay        = Camera.main.ScreenPointToRay( t_vec3Pos );

			//now with the mousecontact only colide with anything on the GameFieldArrow layer
			//this prevents it from colliding with anything on the the TouchInput layer, that is set on the UI panel collider for touch inputs
			bool raycastHit;
			RaycastHit t_hitInfo;
			// A layer mask keeps the ray from stopping on the touch-input collider in front of the
			// arrows.
			if(GameFieldArrowLayerName.Length > 0) {
				int layerMask = LayerMask.GetMask( GameFieldArrowLayerName );
				raycastHit = Physics.Raycast( t_mouseRay, out t_hitInfo, rayDistance, layerMask );
				
			}
			else {
				raycastHit = Physics.Raycast( t_mouseRay, out t_hitInfo, rayDistance );

			}

			// Only the nearest hit is checked, so another collider in front of an arrow swallows
			// the click.
			if( raycastHit ) {
				// get a reference to the collider that was hit by the raycast, making sure it was at least hit at some distaance
				Collider colliderClicked = t_hitInfo.collider;

				//send an event that has the valuse of the direction based off the arrow that was clicked, the player will be listening to this event
				//up
				if(colliderClicked == UpCollider) {
					if( ArrowClickedEvent != null ) {
						ArrowClickedEvent( ArrowDirection.Up );
					}

				}

				//down
				else if(colliderClicked == DownCollider) {
					if( ArrowClickedEvent != null ) {
						ArrowClickedEvent( ArrowDirection.Down );
					}

				}

				//left
				else if(colliderClicked == LeftCollider) {
					if( ArrowClickedEvent != null ) {
						ArrowClickedEvent( ArrowDirection.Left );
					}

				}

				//right
				else if(colliderClicked == RightCollider) {
					if( ArrowClickedEvent != null ) {
						ArrowClickedEvent( ArrowDirection.Right );
					}

				}
				//up left
				else if(colliderClicked == UpLeftCollider) {
					if( ArrowClickedEvent != null ) {
						ArrowClickedEvent( ArrowDirection.UpLeft );
					}

				}
				//up right
				else if(colliderClicked == UpRightCollider) {
					if( ArrowClickedEvent != null ) {
						ArrowClickedEvent( ArrowDirection.UpRight );
					}

				}
				//down left
				else if(colliderClicked == DownLeftCollider) {
					if( ArrowClickedEvent != null ) {
						ArrowClickedEvent( ArrowDirection.DownLeft );
					}

				}
				//down right
				else if(colliderClicked == DownRightCollider) {
					if( ArrowClickedEvent != null ) {
						ArrowClickedEvent( ArrowDirection.DownRight );
					}

				}

			} //end if()

		}
	}// end update()

	// the function that converts the direction enum into the values to move the position
	public static void DirectionToInt(ArrowDirection dir, out int rowIncr, out int colIncr) {
		// set these to 0 to start with in case something goes wrong in the switch statement below
		rowIncr = 0;
		colIncr = 0;

		switch(dir) {
		// up
		case ArrowDirection.Up:
			rowIncr = 1;
			colIncr = 0;
			break;

		// down
		case ArrowDirection.Down:
			rowIncr = -1;
			colIncr = 0;
			break;

		// left
		case ArrowDirection.Left:
			rowIncr = 0;
			colIncr = -1;
			break;

		// right
		case ArrowDirection.Right:
			rowIncr = 0;
			colIncr = 1;
			break;
		case ArrowDirection.UpLeft:
			rowIncr = 1;
			colIncr = -1;
			break;
		case ArrowDirection.UpRight:
			rowIncr = 1;
			colIncr = 1;
			break;
		case ArrowDirection.DownLeft:
			rowIncr = -1;
			colIncr = -1;
			break;
		case ArrowDirection.DownRight:
			rowIncr = -1;
			colIncr = 1;
			break;
		}
	}

	//function to convert any direction into the opposite decrection it is
	public ArrowDirection GetOppositeDirection( ArrowDirection sourceDirection )
	{
		switch ( sourceDirection )
		{
			case ArrowDirection.Up:
				return ArrowDirection.Down;
			case ArrowDirection.Down:
				return ArrowDirection.Up;
			case ArrowDirection.Left:
				return ArrowDirection.Right;
			case ArrowDirection.Right:
				return ArrowDirection.Left;
			case ArrowDirection.UpLeft:
				return ArrowDirection.DownRight;
			case ArrowDirection.UpRight:
				return ArrowDirection.DownLeft;
			case ArrowDirection.DownLeft:
				return ArrowDirection.UpRight;
			case ArrowDirection.DownRight:
				return ArrowDirection.UpLeft;
			default:
				return sourceDirection;
		}
	}

	//function to convert any direction into the direction perpendicular to it
	public ArrowDirection GetPerpendicularDirection( ArrowDirection sourceDirection )
	{
		switch ( sourceDirection )
		{
			case ArrowDirection.Up:
				return ArrowDirection.Right;
			case ArrowDirection.Down:
				return ArrowDirection.Left;
			case ArrowDirection.Left:
				return ArrowDirection.Up;
			case ArrowDirection.Right:
				return ArrowDirection.Down;
			case ArrowDirection.UpLeft:
				return ArrowDirection.UpRight;
			case ArrowDirection.UpRight:
				return ArrowDirection.DownRight;
			case ArrowDirection.DownLeft:
				return ArrowDirection.UpLeft;
			case ArrowDirection.DownRight:
				return ArrowDirection.DownLeft;
			default:
				return sourceDirection;
		}
	}

	/// <summary>
	/// Takes the gamepad from the general input manager and hooks the map input events to these
	/// arrows.
	/// </summary>
	public void TakeGamepadFocus()
	{
		
		if (GamepadInputManager.instance != null)
			GamepadInputManager.instance.LockInput (true);  //turns off existing game pad listeners


		if (GamepadInputManagerMap.instance != null) {

			// Unhooking first keeps repeated calls from adding the same handlers twice, which
			// would fire each press twice.
			GamepadInputManagerMap.instance.upEvent -= new GamePadInput(KeyUp);
			GamepadInputManagerMap.instance.downEvent -= new GamePadInput(KeyDown);
			GamepadInputManagerMap.instance.leftEvent -= new GamePadInput(KeyLeft);
			GamepadInputManagerMap.instance.rightEvent -= new GamePadInput(KeyRight);
			
			GamepadInputManagerMap.instance.upLeftEvent -= new GamePadInput(KeyUpLeft);
			GamepadInputManagerMap.instance.upRightEvent -= new GamePadInput(KeyUpRight);
			GamepadInputManagerMap.instance.downLeftEvent -= new GamePadInput(KeyDownLeft);
			GamepadInputManagerMap.instance.downRightEvent -= new GamePadInput(KeyDownRight);
			
			GamepadInputManagerMap.instance.submitEvent -= new GamePadInput(KeySubmit);
			GamepadInputManagerMap.instance.cancelEvent -= new GamePadInput(KeyCancel);
			

			GamepadInputManagerMap.instance.upEvent += new GamePadInput(KeyUp);
			GamepadInputManagerMap.instance.downEvent += new GamePadInput(KeyDown);
			GamepadInputManagerMap.instance.leftEvent += new GamePadInput(KeyLeft);
			GamepadInputManagerMap.instance.rightEvent += new GamePadInput(KeyRight);
			
			GamepadInputManagerMap.instance.upLeftEvent += new GamePadInput(KeyUpLeft);
			GamepadInputManagerMap.instance.upRightEvent += new GamePadInput(KeyUpRight);
			GamepadInputManagerMap.instance.downLeftEvent += new GamePadInput(KeyDownLeft);
			GamepadInputManagerMap.instance.downRightEvent += new GamePadInput(KeyDownRight);
			
			GamepadInputManagerMap.instance.submitEvent += new GamePadInput(KeySubmit);
			GamepadInputManagerMap.instance.cancelEvent += new GamePadInput(KeyCancel);
						
			// Focus starts with no arrow picked, so a submit before any stick move does nothing.
			currentSelectedDirectionGamepad = ArrowDirection.Undefined;
		
		}
		
		
	}

	/// <summary>
	/// Gives input back and unhooks every map event, so this object gets no more gamepad presses.
	/// </summary>
	public void LoseGamepadFocus()
	{
		//resume GamepadInputManager when we are done
		if (GamepadInputManager.instance != null)
			GamepadInputManager.instance.LockInput(false);


		if (GamepadInputManagerMap.instance != null) { 
		
			GamepadInputManagerMap.instance.upEvent -= new GamePadInput(KeyUp);
			GamepadInputManagerMap.instance.downEvent -= new GamePadInput(KeyDown);
			GamepadInputManagerMap.instance.leftEvent -= new GamePadInput(KeyLeft);
			GamepadInputManagerMap.instance.rightEvent -= new GamePadInput(KeyRight);
			
			GamepadInputManagerMap.instance.upLeftEvent -= new GamePadInput(KeyUpLeft);
			GamepadInputManagerMap.instance.upRightEvent -= new GamePadInput(KeyUpRight);
			GamepadInputManagerMap.instance.downLeftEvent -= new GamePadInput(KeyDownLeft);
			GamepadInputManagerMap.instance.downRightEvent -= new GamePadInput(KeyDownRight);
			
			GamepadInputManagerMap.instance.submitEvent -= new GamePadInput(KeySubmit);
			GamepadInputManagerMap.instance.cancelEvent -= new GamePadInput(KeyCancel);

			currentSelectedDirectionGamepad = ArrowDirection.Undefined;
		}
		
	}

	void KeyUp(){
		SetArrowSelectedByGamepad (ArrowDirection.Up);
	}
	/// <summary>
	/// A down key has been pushed on the gamepad.
	/// </summary>
	void KeyDown(){
		SetArrowSelectedByGamepad (ArrowDirection.Down);
	}
	
	/// <summary>
	/// A left key has been pushed on the gamepad.
	/// </summary>
	void KeyLeft(){
		SetArrowSelectedByGamepad (ArrowDirection.Left);
	}

	/// <summary>
	/// A right key has been pushed on the gamepad.
	/// </summary>
	void KeyRight(){
		SetArrowSelectedByGamepad (ArrowDirection.Right);		
	}

	void KeyUpLeft(){
		SetArrowSelectedByGamepad (ArrowDirection.UpLeft);
	}
	void KeyUpRight(){
		SetArrowSelectedByGamepad (ArrowDirection.UpRight);
	}
	void KeyDownLeft(){
		SetArrowSelectedByGamepad (ArrowDirection.DownLeft);
	}
	void KeyDownRight(){
		SetArrowSelectedByGamepad (ArrowDirection.DownRight);

	}

	/// <summary>
	/// A enter key has been pushed on the gamepad.
	/// </summary>
	void KeySubmit(){

		// Submit fires the picked direction; Undefined falls through the switch and sends nothing.
		if (!GamepadInputManagerMap.instance.gamepadInputEnabled)
			return;

		switch(currentSelectedDirectionGamepad){
			case ArrowDirection.Up: {

		                 // Unlike the mouse path, the event is raised with no null check, so a
		                 // submit with no listener throws.
		                 ArrowClickedEvent(ArrowDirection.Up);
                         break;
                          }

			case ArrowDirection.Down: {
						 
				 		 ArrowClickedEvent(ArrowDirection.Down);
						 break;
						  }

			case ArrowDirection.Left: {

						 ArrowClickedEvent(ArrowDirection.Left);
						 break;
						  }

			case ArrowDirection.Right: {

						 ArrowClickedEvent(ArrowDirection.Right );
						 break;
						  }

			case ArrowDirection.UpLeft: {

						 ArrowClickedEvent(ArrowDirection.UpLeft);
						 break;
						  }
			
			case ArrowDirection.UpRight: {

						 ArrowClickedEvent(ArrowDirection.UpRight);
						 break;
						  }
			
			case ArrowDirection.DownLeft: {

						 ArrowClickedEvent(ArrowDirection.DownLeft);
						 break;
						  }
			
			case ArrowDirection.DownRight: {

						 ArrowClickedEvent(ArrowDirection.DownRight);

						 break;
						  }
            }

	}

	/// <summary>
	/// A cancel key has been pushed on the gamepad.
	/// </summary>
	void KeyCancel(){
		//for now this does nothing.
	}
	       
	/// <summary>
	/// Moves the highlight from the picked arrow to a new one, playing their unselect and select
	/// animations.
	/// </summary>
	void SetArrowSelectedByGamepad(ArrowDirection arrowDir){
		if (!GamepadInputManagerMap.instance.gamepadInputEnabled)
			return;
		
		// Picking the already-picked arrow again does nothing, so its select animation does not
		// restart.
		if (arrowDir != ArrowDirection.Undefined && arrowDir == currentSelectedDirectionGamepad)
			return;

		if (arrowDir == currentSelectedDirectionGamepad)
			return;

		GameObject targetArrow = GetArrowByDirection (arrowDir);
		if (targetArrow == null || !targetArrow.activeInHierarchy)
			return;

		GameObject currentArrow = GetArrowByDirection (currentSelectedDirectionGamepad);
		if (currentArrow != null) {

			Animator animator = currentArrow.GetComponent<Animator>();
			if (animator) {
				animator.Play("FieldArrowUnselect");
			}
		}
		
		GameObject newArrowSelected = GetArrowByDirection (arrowDir);
		// A hidden arrow cannot be picked.
		if (newArrowSelected != null && newArrowSelected.activeInHierarchy) {
			currentSelectedDirectionGamepad = arrowDir;

			Animator animator = newArrowSelected.GetComponent<Animator>();
			if (animator) {
				animator.Play("GameFieldArrowSelect");
			}
		}
	}
	
	/// <summary>
	/// Undefined returns null, so callers skip the animation.
	/// </summary>
	GameObject GetArrowByDirection( ArrowDirection arrowDir ){
		if (arrowDir == ArrowDirection.Up)
			return UpArrowGO;
		else if (arrowDir == ArrowDirection.Down)
			return DownArrowGO;
		else if (arrowDir == ArrowDirection.Left) 
			return LeftArrowGO;
		else if (arrowDir == ArrowDirection.Right)
			return RightArrowGO;
		else if (arrowDir == ArrowDirection.UpLeft)
			return UpLeftArrowGO;
		else if (arrowDir == ArrowDirection.UpRight)
			return UpRightArrowGO;
		else if (arrowDir == ArrowDirection.DownLeft)
			return DownLeftArrowGO;
		else if (arrowDir == ArrowDirection.DownRight)
			return DownRightArrowGO;
		else
			return null;
	}
}
