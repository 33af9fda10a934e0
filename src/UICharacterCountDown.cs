/*
 * Creates a countdown label from a prefab loaded from Resources, parents it under UIInfo's
 * transform and initialises it against a character; Activate then shows a number and fires the FX
 * trigger.
 */
using UnityEngine;

public class UICharacterCountDown : UILockToWorldTransform
{
    public UnityEngine.UI.Text text;
    public TriggerStandard fxTrigger;

    CharacterStateControl characterStateControl;
    public static UICharacterCountDown InstantiateCounter(CharacterStateControl characterStateControl)
    {
        // The prefab must exist at this Resources path, since the loaded asset is instantiated
        // directly.
        UICharacterCountDown instance = Object.Instantiate(
            Resources.Load<UICharacterCountDown>("Prefabs/UIObjects/UICharacterCountDown")
        );
        instance.transform.parent = UIInfo.instance.transform;
        instance.Init(characterStateControl);
        return instance;
    }

    //------------------------------------------------
    // Public Methods
    //------------------------------------------------
    public void Init(CharacterStateControl character)
    {
        characterStateControl = character;
        // Calls the base class's Init overload with the character model's health-bar position.
        Init(character.characterModelRef.uiHealthBarPosition);
    }

    public void Activate(int number)
    {
        text.text = number.ToString();
        fxTrigger.Activate();
    }
} // class
