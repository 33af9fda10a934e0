/*
 * Presents a choice among five detonate-tile kinds and stores the pick in the public response
 * field. Activate resets response to PENDING, greys out and disables every button whose count is
 * zero, then shows the panel. Each button's handler is wired in Awake; it stores its kind and
 * hides the panel, and Cancel stores CANCELLED instead. The static instance getter returns the
 * registered enabled object and searches the scene only when none is cached.
 */
using UnityEngine;

public class UITransitionDetonateTilesSelect : UITransition {

	public UIButtonSimpleTintSwap buttonMelee;
	public UIButtonSimpleTintSwap buttonRanged;
	public UIButtonSimpleTintSwap buttonHealth;
    public UIButtonSimpleTintSwap buttonWill;
    public UIButtonSimpleTintSwap buttonNitrium;

    public CanvasGroup meleeCanvasGroup;
    public CanvasGroup rangedCanvasGroup;
    public CanvasGroup healthCanvasGroup;
    public CanvasGroup willCanvasGroup;
    public CanvasGroup nitriumCanvasGroup;

	/// <summary>
	/// response stays PENDING from Activate until a click handler or Cancel overwrites it with a
	/// final value.
	/// </summary>
	public enum DetonateTileResponse {
		PENDING,
		MELEE,
		RANGED,
		HEALTH,
        WILL,
        NITRIUM,
		CANCELLED
	}

	public DetonateTileResponse response;

	/// <summary>
	/// Set in OnEnable and cleared in OnDisable, so the getter only falls back to a scene search
	/// when no enabled instance has registered.
	/// </summary>
	private static UITransitionDetonateTilesSelect pInstance;

	public static UITransitionDetonateTilesSelect instance {
		get {
			if(pInstance) {
				return pInstance;
			}
			pInstance = FindObjectOfType<UITransitionDetonateTilesSelect>();
			return pInstance;
		}
	}

	void OnDisable () {
		pInstance = null;
	}
	void OnEnable () {
		pInstance = this;
	}

	/// <summary>
	/// Handlers are subscribed once here with +=, so repeated Activate calls do not add them again.
	/// </summary>
	protected override void Awake () {
		base.Awake();
		buttonMelee.clickEvents += ClickMelee;
		buttonRanged.clickEvents += ClickRanged;
		buttonHealth.clickEvents += ClickHealth;
        buttonWill.clickEvents += ClickWill;
        buttonNitrium.clickEvents += ClickNitrium;
	}

	/// <summary>
	/// Every alpha is reset to 1 and every button made interactable first, so a button
	/// disabled by an earlier zero count is enabled again on later calls with a nonzero count.
	/// </summary>
	internal void Activate (int meleeCount, int rangedCount, int healthCount, int willCount, int nitriumCount) {
		response = DetonateTileResponse.PENDING;

        healthCanvasGroup.alpha = 1f;
        rangedCanvasGroup.alpha = 1f;
        meleeCanvasGroup.alpha = 1f;
        willCanvasGroup.alpha = 1f;
        nitriumCanvasGroup.alpha = 1f;

        buttonHealth.interactable = true;
        buttonRanged.interactable = true;
        buttonMelee.interactable = true;
        buttonWill.interactable = true;
        buttonNitrium.interactable = true;

        // A zero count means none of that kind is available, so the button is disabled and drawn
        // at 0.65 alpha. Example: Activate(2, 0, 1, 1, 1) greys out only the ranged button.
        if(healthCount == 0){
			buttonHealth.interactable = false;
            healthCanvasGroup.alpha = 0.65f;
        }

        if(meleeCount == 0){ 
			buttonMelee.interactable = false;
            meleeCanvasGroup.alpha = 0.65f;
        }

        if(willCount == 0){
            buttonWill.interactable = false;
            willCanvasGroup.alpha = 0.65f;
        }

        if(nitriumCount == 0){
            buttonNitrium.interactable = false;
            nitriumCanvasGroup.alpha = 0.65f;
        }

        if(rangedCount == 0){ 
			buttonRanged.interactable = false;
            rangedCanvasGroup.alpha = 0.65f;
        }

		// Shown only after every button has been configured for this call.
		base.Activate();
	}

	public void ClickHealth () {
		response = DetonateTileResponse.HEALTH;
		Deactivate();
	}

	public void ClickMelee () {
		response = DetonateTileResponse.MELEE;
		Deactivate();
	}

	public void ClickRanged () {
		response = DetonateTileResponse.RANGED;
		Deactivate();
	}

    public void ClickWill(){
        response = DetonateTileResponse.WILL;
        Deactivate ();
    }

    public void ClickNitrium(){
        response = DetonateTileResponse.NITRIUM;
        Deactivate ();
    }

	public void Cancel () {
		response = DetonateTileResponse.CANCELLED;
		Deactivate();
	}

}
