/*
 * Scene-wide UI service, found lazily as a singleton, that spawns per-character health bars and
 * info texts under itself and shows pooled primary-objective popups. Each popup is shown after a
 * delay and deactivated three seconds after it appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIInfo : MonoBehaviour
{
    private static UIInfo pInstance;
    private Camera uiCamera;
    private Camera mainCamera;
    private Vector3 worldPositionVector;

    public TriggerPool primaryObjectiveUIPool;


    /// <summary>
    /// Looked up with FindObjectOfType on first access. OnDisable clears the reference, so the next
    /// access searches again.
    /// </summary>
    public static UIInfo instance {
        get
        {
            if(pInstance == null)
            {
                pInstance = FindObjectOfType<UIInfo>();
            }
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        uiCamera = UIMaster.instance.uiCamera;
        mainCamera = Camera.main;   
        worldPositionVector = new Vector3();                        //To save on garbage.
        // Takes the z value from the UI root's local position.
        worldPositionVector.z = UIMaster.instance.rootTransform.localPosition.z;   //Just keeping the original UI depth
    }

    /// <summary>
    /// Returns null when the character has no uiHealthBarPosition. Otherwise the prefab is loaded
    /// from Resources on each call, parented to this object, and locked to that position transform.
    /// </summary>
    public UIHealthBar CreateHealthBar(Character character)
    {
        if(character.uiHealthBarPosition)
        {
            UIHealthBar healthBar = Instantiate(Resources.Load<UIHealthBar>("Prefabs/UIObjects/UIHealthBar"));
            healthBar.transform.SetParent(this.transform);                  //Make sure the health bar is a child of the UICanvas object.
            healthBar.Init(character.characterStateControl,character.uiHealthBarPosition);
            return healthBar;
        }
        return null;
    }

    public UICharacterInfoText CreateTextInfo(Character character)
    {
        if(character.uiHealthBarPosition)
        {
            UICharacterInfoText infoText = Instantiate(Resources.Load<UICharacterInfoText>("Prefabs/UIObjects/UICharacterInfoText"));
            infoText.transform.SetParent(this.transform);                  //Make sure the info text is a child of the UICanvas object.
            infoText.Init(character.characterStateControl);
            return infoText;
        }
        return null;
    }

    public void ShowPrimaryObjectiveUI(Transform target, float delay, Vector3 offset, string overrideMessage = "")
    {
        StartCoroutine(ShowPrimarayObjectUIRoutine(target, delay, offset, overrideMessage));
    }

    /// <summary>
    /// Waits the delay, takes a trigger from the pool, and casts it to TriggerPrimaryObjective
    /// before activating it at target plus offset. Deactivation follows after a fixed three
    /// seconds.
    /// </summary>
    IEnumerator ShowPrimarayObjectUIRoutine(Transform target, float delay, Vector3 offset, string overrideMessage)
    {
        yield return new WaitForSeconds(delay);
        TriggerPrimaryObjective primaryInfo = primaryObjectiveUIPool.GetTrigger() as TriggerPrimaryObjective;
        primaryInfo.ActivateAndSetText(target, offset, overrideMessage);

        yield return new WaitForSeconds(3f);
        primaryInfo.Deactivate();
    }

    /// <summary>
    /// Hides every popup from the pool at once, including ones that are still counting down.
    /// </summary>
    public void DeactivatePrimaryObjectiveUI()
    {
        primaryObjectiveUIPool.DeactivateAll();
    }
}
