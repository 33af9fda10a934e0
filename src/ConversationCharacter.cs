using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One character in the party chat menu (UIPartyConversation): shown once known, greyed out while it
/// has no queued conversation, marked while one is unseen; a click asks the menu to play its chat.
/// </summary>
public class ConversationCharacter : MonoBehaviour
{
    public UIPartyConversation.ConversationCharacterType character;
    // Played when nothing is queued for this character.
    public string noConversationDialogue;

    public UIButtonSimple button;
    public Image portrait;
    public Image background;
    public GameObject newConversationIcon;

    UIPartyConversation partyConversation;
    Color portraitColour = Color.white;
    Color backgroundColour = Color.white;

    public void Init()
    {
        partyConversation = GetComponentInParent<UIPartyConversation>();
        if (partyConversation == null)
        {
            partyConversation = UIPartyConversation.instance;
        }

        if (button == null)
        {
            button = GetComponent<UIButtonSimple>();
        }
        if (button)
        {
            button.clickEvents += Clicked;
        }

        if (portrait)
        {
            portraitColour = portrait.color;
        }
        if (background)
        {
            backgroundColour = background.color;
        }
    }

    public void Activate()
    {
        bool known = character != UIPartyConversation.ConversationCharacterType.Null && partyConversation.IsCharacterKnown(character);
        gameObject.SetActive(known);
        if (!known)
        {
            return;
        }

        bool hasSomethingToSay = partyConversation.CharacterHasConversations(character);
        if (portrait)
        {
            portrait.color = hasSomethingToSay ? portraitColour : partyConversation.colNothingToSay;
        }
        if (background)
        {
            background.color = hasSomethingToSay ? backgroundColour : partyConversation.colNothingToSayBackground;
        }
        if (newConversationIcon)
        {
            newConversationIcon.SetActive(partyConversation.CharacterHasNewConversation(character));
        }
    }

    void Clicked()
    {
        partyConversation.CharacterClicked(this);
    }
}
