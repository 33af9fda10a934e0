/*
 * Drives one special-power button in the HUD. It binds to the power at specialPowerIndex on the
 * current player, shows its icon and charge fill, flashes effects when the power becomes ready,
 * and animates collectible pickups flying to the button. Init must run first to hook the click
 * handler. Activate(CharacterStateControl) then starts a per-frame UpdateRoutine that lasts while
 * the element is active, and Deactivate removes the pickup subscription. Clicks open the power
 * transition or the revoked notice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UISpecialPower : UITransitionTween {

	public Image fillImage, fillBackground;
	public UIButtonSimpleAnim imageButton;
	public Image[] buttonRenders;

	UISpecialPower[] allPowerUis;

	public int specialPowerIndex;
	
	public Image iconImage;
	public Sprite iconDefault;

	PlayerStateControl playerStateControl;
	internal SpecialPower specialPower;

	private ExpandedPlayerInfo expandedPlayerInfo;

	public TriggerStandard readyFX;
	public TriggerStandard activateFX;
	public TriggerStandard readyAlternateFX;

	Color notReadyIconColor;

	public TriggerStandard notReadyFX;

	internal override void Init(UITransition parent){
		base.Init (parent);

		imageButton.clickEvents += ClickedImage;

		expandedPlayerInfo = FindObjectOfType<ExpandedPlayerInfo> ();

		// Holds every active UISpecialPower found at Init time; TapInsideOtherExpandedButton scans
		// it.
		allPowerUis = FindObjectsOfType<UISpecialPower>();

		notReadyIconColor = new Color (1, 1, 1, 0.5f);
	}
	
	public void SetButtonInteractable(bool isInteractable){
		imageButton.interactable = isInteractable;
	}

	/// <summary>
	/// The base entry point is redirected to the typed overload with null, which enables the button
	/// and then returns without showing anything.
	/// </summary>
	internal override void Activate ()
	{
		Debug.LogError ("Don't call this method directly, UISpecialPower relies on a characterStateCOntrol being assigned!");
		Activate ((CharacterStateControl)null);
	}

	public void Activate(CharacterStateControl characterStateControl){
		// The button is made interactable before any checks, so it stays enabled even when one of
		// the early returns below is taken.
		SetButtonInteractable (true);
		playerStateControl = characterStateControl as PlayerStateControl;
		if (!playerStateControl) {
			return;
		}

		if (playerStateControl.specialPowerControl == null) {
			return;
		}

		SpecialPower[] tempPowers = playerStateControl.specialPowerControl.specialPowers;
		// Returns when the player has no power at this slot, e.g. index 2 with two powers.
		if (tempPowers.Length <= specialPowerIndex) {
			return;
		}

		specialPower = tempPowers [specialPowerIndex];

		// Only a spawned player with a real power gets the element shown, the pickup subscription
		// and the update loop.
		if (specialPower && playerStateControl.isSpawned) {

            base.Activate();

			playerStateControl.collectiblePickedUpEvents += PickupCollected;

			// A revoked power always shows uiIconRevoked; otherwise its own icon, or iconDefault
			// when it has none.
			if (specialPower.uiIcon) {
				if(specialPower.disabledByLevelActivity){
					iconImage.sprite = specialPower.uiIconRevoked;
				}else{
					iconImage.sprite = specialPower.uiIcon;
				}
				iconImage.SetNativeSize();
			} else {
				if(specialPower.disabledByLevelActivity){
					iconImage.sprite = specialPower.uiIconRevoked;
				}else{
					iconImage.sprite = iconDefault;
				}
				iconImage.SetNativeSize();
			}

			StartCoroutine (UpdateRoutine());
		}
	}

	void PickupCollected(Collectible collectible){
		if (SpecialPower.CompareCollectibleTypeToSpecialType (specialPower.GetPowerType (), collectible.type)) {
			StartCoroutine (ShowCollectibleTrail(collectible));
		}
	}

	/// <summary>
	/// Projects the pickup's world position to viewport and then into UI camera space, and moves a
	/// trail effect from there toward this button at 30 units per second. MoveTowards lands exactly
	/// on the target, so the equality test ends the loop; the target is reread each frame.
	/// </summary>
	IEnumerator ShowCollectibleTrail(Collectible collectible){
		Vector3 worldObjectPosition = collectible.transform.position;
		Vector3 viewportWorldObjectPosition = Camera.main.WorldToViewportPoint (worldObjectPosition);
		Vector3 worldUICameraPosition = UIMaster.instance.ViewportToUICameraWorldPosition (viewportWorldObjectPosition);

		TriggerStandard fx = EnvironmentControl.instance.GetCollectibleTrailFX ();
		fx.transform.position = worldUICameraPosition;

		fx.SetColor (TTEColors.instance.GetCollectibleColor (collectible.type));

		fx.Activate ();

		while (worldUICameraPosition != transform.position) {
			worldUICameraPosition = Vector3.MoveTowards (worldUICameraPosition, transform.position, Time.deltaTime * 30);
			fx.transform.position = worldUICameraPosition;
			yield return null;
		}

		fx.Deactivate ();

		TriggerStandard poppingFX = EnvironmentControl.instance.GetCollectiblePopFX ();
		poppingFX.transform.position = transform.position;
		poppingFX.Activate ();
	}

	internal override void Deactivate ()
	{
		SetButtonInteractable (false);
		if (playerStateControl) {
			playerStateControl.collectiblePickedUpEvents -= PickupCollected;
		}
		base.Deactivate ();
	}

	/// <summary>
	/// Polls the power every frame while active, and the icon tint and fill follow its state. The
	/// ready effect fires only on a change from not ready to ready, never for a power already ready
	/// at activation.
	/// </summary>
	IEnumerator UpdateRoutine(){
		SetImageFillColor ();
		bool isReadyDelta = specialPower.IsReady ();

        if(isReadyDelta){
            iconImage.color = Color.white;
        }else{
            iconImage.color = notReadyIconColor;
        }

		fillImage.fillAmount = specialPower.percentReadyToActivate;
		while (isActive) {
			bool isReady = specialPower.IsReady ();
			if (isReady != isReadyDelta) {
				isReadyDelta = isReady;

                if(isReady){
                    iconImage.color = Color.white;
                }else{
                    iconImage.color = notReadyIconColor;
                }
				if (isReady) {
					StartCoroutine (ActivateReadyFX());
				}
			}

			fillImage.fillAmount = specialPower.percentReadyToActivate;
			yield return null;
		}
	}

	void SetImageFillColor(){
		switch (specialPower.GetPowerType ()) {
			case SpecialPower.SpecialType.Melee:
				fillImage.color = TTEColors.instance.MeleeColor;
				fillBackground.color = TTEColors.instance.MeleeColorDark;
				break;
			case SpecialPower.SpecialType.Ranged:
				fillImage.color = TTEColors.instance.RangedColor;
				fillBackground.color = TTEColors.instance.RangedColorDark;
				break;
			case SpecialPower.SpecialType.Health:
				fillImage.color = TTEColors.instance.VitalityColor;
				fillBackground.color = TTEColors.instance.VitalityColorDark;
				break;
			case SpecialPower.SpecialType.Will:
				fillImage.color = TTEColors.instance.WillColor;
				fillBackground.color = TTEColors.instance.WillColorDark;
				break;
			case SpecialPower.SpecialType.Justice:
				fillImage.color = TTEColors.instance.JusticeColor;
				fillBackground.color = TTEColors.instance.JusticeColorDark;
				break;
		}
	}

	IEnumerator ActivateReadyFX(){
		// Waits out any running transition, and skips the effect if the element was deactivated in
		// the meantime.
		while (inTransition) {
			yield return null;
		}
		if (isActive) {
			readyFX.Activate ();
		}
	}

	public void ForceActivateReadyFX(float delay){
		readyFX.Activate (delay);
	}

	public void ForceActivateAlternateFX(float delay){
		if (readyAlternateFX) {
			readyAlternateFX.Activate (delay);
		}
	}

	/// <summary>
	/// Ignores clicks while the button is disabled, while the current player is not waiting for
	/// turn input, while a move confirmation is pending, or before a power is bound.
	/// </summary>
	void ClickedImage(){
		if (!imageButton.interactable) return;
		
		CharacterStateControl currChar = MasterControl.instance.currCharacter;
		if (currChar is PlayerStateControl) {
			if((currChar as PlayerStateControl).GetCurrentInputState() != PlayerStateControl.EvaluateTurnInputState.WaitingForInput) return;
		}

		if (UIMoveConfirm.instance.IsWaitingForInput ())
			return;

		if (specialPower == null) {
			return;
		}
		
		if(specialPower.disabledByLevelActivity == false){
			UITransitionPower.instance.Activate (this);
			UITurnTarget.instance.DeactivateIfActive ();
		}else{
			UITransitionPowerRevoked.instance.Activate();
			UITurnTarget.instance.DeactivateIfActive ();
		}
	}

	void TappedTextButton(){
		expandedPlayerInfo.SpecialInfoTapped (this);
	}

	public bool IsPointerInside{
		get{
			return imageButton.gameObject.activeInHierarchy && imageButton.pointerInsideRaw;
		}
	}

    bool TapInsideOtherExpandedButton(){
        for(int i = 0; i < allPowerUis.Length; ++i){
            if(allPowerUis[i].IsPointerInside){
                return true;
            }
        }
        return false;
    }
}
