/*
 * Status panel for a player character. With no persistent effects it shows fixed text and the
 * default icon. Otherwise a coroutine follows UIActiveCharacter.currentStatusIndex and passes it
 * to SetupEffectIndex whenever it changes while the panel is on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionStatus : UITransition
{
    public Text statusAreaStatusText;
    public Image statusAreaStatusIcon;
    public Text statusAreaDurationText;
    public Text statusAreaEffectText;
    public Image statusImage;

    public Sprite defaultStatusIcon;

    const string NormalState = "Normal";
    const string NoDuraction = "";
    const string NoneEffect = "No status effects.";

    UIActiveCharacter uiActiveCharacter;

    protected override void Awake()
    {
        base.Awake();
        // Looked up once in Awake; the coroutine reads its currentStatusIndex every frame.
        uiActiveCharacter = FindObjectOfType<UIActiveCharacter>();
    }

    internal void Activate(PlayerStateControl playerControl)
    {
        if (playerControl.persistentStateControl.PersistentEffectCount() > 0)
        {
            Activate();
            StartCoroutine(UpdatePersistentFX(playerControl));
        }
        else
        {
            // The panel is activated before the fields are filled, in the same frame, so it
            // appears with the default content.
            Activate();
            statusAreaStatusText.text = NormalState;
            statusImage.sprite = defaultStatusIcon;
            statusAreaStatusIcon.sprite = defaultStatusIcon;
            statusAreaDurationText.text = NoDuraction;
            statusAreaEffectText.text = NoneEffect;
        }
    }

    IEnumerator UpdatePersistentFX(PlayerStateControl playerControl)
    {
        int currentIndex = uiActiveCharacter.currentStatusIndex;

        // The current index is applied once before the panel reaches On, so content is set as it
        // appears.
        SetupEffectIndex(playerControl, currentIndex);

        // First waits for the on transition to finish, then polls each frame while On. The
        // coroutine ends by itself once the state leaves On.
        while (state != State.On)
        {
            yield return null;
        }

        while (state == State.On)
        {
            if (currentIndex != uiActiveCharacter.currentStatusIndex)
            {
                currentIndex = uiActiveCharacter.currentStatusIndex;
                SetupEffectIndex(playerControl, currentIndex);
            }

            yield return null;
        }
    }

    public void SetupEffectIndex(PlayerStateControl playerControl, int effectIndex)
    {
    }
}
