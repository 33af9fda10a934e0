/*
 * Shows a screen of conversation characters. Clicking one, or pressing submit on the gamepad,
 * plays the first listed dialogue file for that character, or its fallback dialogue, through
 * DialogueController2. The screen then hides and reactivates when the dialogue ends. The
 * per-character dialogue lists and the set of characters with unseen conversations are read from
 * SaveControl in Awake and again on each Activate. AddConversation and CharacterClicked change
 * them and write them back. Gamepad directions move a focus indicator between characters along
 * each one's ButtonNavigationHelper links, and the first activation also runs a one-time chat
 * tutorial dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using I2.Loc;
using System.Linq;

public class UIPartyConversation : UITransition {
    /// <summary>
    /// Keys for the conversation map and the save data; Null marks a ConversationCharacter with no
    /// character, and both Any... checks skip it.
    /// </summary>
    public enum ConversationCharacterType {
        Null,
        Rose,
        Wolf,
        Seven,
        Doc,
        Xenia,
        Alison,
        Zero,
        Servitor,
        Govenor,
        Malady,
        NewsReader,
        Kurtz,
        Kansa,
        Six,
        Mutants,
        Jackal,
        Ghost,
        Prime,
        ElderReinhart,
    }

    /// <summary>
    /// Placed on the focused character during gamepad navigation; TakeGamepadFocus shows it only
    /// while gamepad input is enabled.
    /// </summary>
    public GameObject currentCharacterIndicator;

    /// <summary>
    /// Focus state written by CharacterTakeFocusGamepad; KeySubmit clicks this character and the
    /// direction keys follow the links of currentNavHelper.
    /// </summary>
    private ConversationCharacter currentConversationCharacter;
    private ButtonNavigationHelper currentNavHelper;

    public Color colNothingToSay = Color.grey;
    public Color colNothingToSayBackground = Color.black;

    /// <summary>
    /// Found in the scene on first access and cleared in OnDisable, so the next access after
    /// disabling searches again.
    /// </summary>
    private static UIPartyConversation pInstance;
    public static UIPartyConversation instance {
        get {
            if(pInstance == null) {
                pInstance = FindObjectOfType<UIPartyConversation>();
            }

            return pInstance;
        }
    }

    public UIButtonSimple backButton;

    /// <summary>
    /// Dialogue file names per character; CharacterClicked plays only index 0, and AddConversation
    /// appends without duplicates.
    /// </summary>
    private Dictionary<ConversationCharacterType, List<string>> conversations;
    /// <summary>
    /// Characters with conversations not yet opened; a character is removed from this list when it
    /// is clicked.
    /// </summary>
    private List<ConversationCharacterType> hasNewConversations;

    private ConversationCharacter[] conversationCharacters;

    void OnDisable() {
        pInstance = null;
    }

    protected override void Awake() {
        base.Awake();

        // Each child character is initialised once here; Activate later calls Activate on the same
        // array.
        conversationCharacters = GetComponentsInChildren<ConversationCharacter>();
        for(int i = 0; i < conversationCharacters.Length; i++) {
            conversationCharacters[i].Init();
        }

        backButton.clickEvents += SessionComplete;

        // Loaded in Awake as well as in Activate, so AddConversation and the Has... queries have
        // data before the first activation.
        conversations = SaveControl.instance.GetMapConversations();
        hasNewConversations = SaveControl.instance.GetNewConversationData();
    }

    /// <summary>
    /// Polls each frame until the dialogue's completion callback sets the flag. It then records in
    /// the save that the tutorial was shown, so Activate does not start it again, and clears
    /// skipActivate on the switcher's back-button transition.
    /// </summary>
    IEnumerator ChatTutorial() {
        bool dialogueComplete = false;
        System.Action callback = () => {
            dialogueComplete = true;
        };

        DialogueController2.instance.LoadDialogue("Comic/Ch1/1.00.CHAT", callback, null, 0f, false, false, false, "");

        while(!dialogueComplete) {
            yield return null;
        }

        SaveControl.instance.SetDisplayedChatTutorial();
        UITransitionCharacterSwitcher.instance.backButtonTransition.skipActivate = false;
    }

    internal override void Activate() {
        if(!SaveControl.instance.GetDisplayedChatTutorial())
            StartCoroutine(ChatTutorial());

        base.Activate();

        // Reloaded on every activation so changes saved since Awake, including those made by
        // AddConversation, are shown.
        conversations = SaveControl.instance.GetMapConversations();
        hasNewConversations = SaveControl.instance.GetNewConversationData();

        // With no unseen conversations left, the new-conversation icon flag for the map menu is
        // turned off.
        if(hasNewConversations.Count == 0) {
            SaveControl.instance.SetShowNewConvoIconInMapMenu(false);
        }

        for(int i = 0; i < conversationCharacters.Length; i++) {
            conversationCharacters[i].Activate();
        }

        this.TakeGamepadFocus();
    }

    public bool IsCharacterKnown(ConversationCharacterType character) {
        return SaveControl.instance.GetConversationCharacterKnown(character);
    }

    /// <summary>
    /// Ignored while any dialogue is playing, so a second click cannot start another one over it.
    /// </summary>
    public void CharacterClicked(ConversationCharacter character) {
        if(DialogueController2.instance.dialoguePlaying) {
            return;
        }

        // Conversation setup
        string conversationFilename = character.noConversationDialogue;
        // A character with no list, a null list or an empty list keeps noConversationDialogue; for
        // example, a list ["A", "B"] plays "A" and leaves "B" for later.
        if(conversations.ContainsKey(character.character)) {
            List<string> currList = conversations[character.character];
            if(currList != null && currList.Count > 0) {
                conversationFilename = currList[0];
            }
        }
        
        // new icon handling
        if(hasNewConversations.Contains(character.character)) {
            // The new flag is cleared and saved even when no dialogue file is then played.
            hasNewConversations.Remove(character.character);

            SaveControl.instance.SaveHasNewConversationData(hasNewConversations);
            SaveControl.instance.Save();
        }

        // An empty file name leaves the screen open and sends no analytics event.
        if(conversationFilename.Length > 0) {
            // DialogueComplete calls Activate when the dialogue finishes, so this screen is hidden
            // while the dialogue plays.
            DialogueController2.instance.LoadDialogue(conversationFilename, DialogueComplete, null, 0f, false, false, true, "");

            this.Deactivate();

            Dictionary<string, object> data = new Dictionary<string, object>();
            data["char"] = character.character.ToString();
            data["convo"] = conversationFilename;
            Analytics.CustomEvent("mapChatlink", data);
        }
    }


    private void DialogueComplete() {
        Activate();
    }

    public bool CharacterHasNewConversation(ConversationCharacterType characterType) {
        return hasNewConversations.Contains(characterType);
    }

    /// <summary>
    /// Only characters found under this screen in Awake are checked.
    /// </summary>
    public bool AnyPlayerHasNewConversations() {
        for(int i = 0; i < conversationCharacters.Length; i++) {
            if(conversationCharacters[i].character != ConversationCharacterType.Null &&
                CharacterHasNewConversation(conversationCharacters[i].character)) {

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// When persistent is set, the file name is also marked in SaveControl. The known flag, the
    /// conversation map and the map-menu icon flag are saved on every call, even when the file was
    /// already listed.
    /// </summary>
    public void AddConversation(ConversationCharacterType character, string dialogueFileName, bool persistent) {
        if(persistent) {
            SaveControl.instance.SetConversationPersistent(dialogueFileName);
        }


        if(!conversations.ContainsKey(character)) {
            conversations[character] = new List<string>();
        }

        if(!conversations[character].Contains(dialogueFileName)) { 
            conversations[character].Add(dialogueFileName);
        }

        SaveControl.instance.SetConversationCharacterKnown(character, true);
        SaveControl.instance.SaveMapConversations(conversations);
        SaveControl.instance.SetShowNewConvoIconInMapMenu(true);

        // The new-conversation list is saved only when the character is added to it.
        if(!hasNewConversations.Contains(character)) { 
            hasNewConversations.Add(character);
            SaveControl.instance.SaveHasNewConversationData(hasNewConversations);
        }
    }

    /// <summary>
    /// True only when the character has at least one listed dialogue file.
    /// </summary>
    public bool CharacterHasConversations(ConversationCharacterType character) {
        if(!conversations.ContainsKey(character)) {
            return false;
        }
        if(conversations[character].Count == 0) {
            return false;
        }

        return true;
    }

    public bool AnyPlayerHasConversations() {
        for(int i = 0; i < conversationCharacters.Length; i++) {
            if(conversationCharacters[i].character != ConversationCharacterType.Null &&
                conversations.ContainsKey(conversationCharacters[i].character)) {

                List<string> list = conversations[conversationCharacters[i].character];

                if(list != null && list.Count > 0) {
                    return true;
                }
            }
        }

        return false;
    }

    void SessionComplete() {
        Deactivate();
    }

    /// <summary>
    /// Gamepad handlers are removed before the base transition runs.
    /// </summary>
    public override void Deactivate() {
        this.LoseGamepadFocus();

        base.Deactivate();
    }

    public override void TakeGamepadFocus() {
        //called multiple times, but we want to be sure it's just the once
        this.LoseGamepadFocus();

        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.leftEvent += KeyLeft;
        GamepadInputManagerMap.instance.rightEvent += KeyRight;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;

        // When gamepad input is on, focus starts on the first character found in Awake.
        if(GamepadInputManagerMap.instance.gamepadInputEnabled) {
            this.currentCharacterIndicator.gameObject.SetActive(true);
            this.CharacterTakeFocusGamepad(conversationCharacters[0].gameObject);
        } else {
            this.currentCharacterIndicator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Removing a handler that is not subscribed leaves a C# event unchanged, so this can run at
    /// any time.
    /// </summary>
    public override void LoseGamepadFocus() {
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
    }

    /// <summary>
    /// Moves focus only when the current helper has a neighbour in that direction; otherwise focus
    /// stays where it is.
    /// </summary>
    public void KeyUp() {
        if(this.currentNavHelper.up) {
            CharacterTakeFocusGamepad(currentNavHelper.up);
        }
    }

    public void KeyDown() {
        if(this.currentNavHelper.down) {
            CharacterTakeFocusGamepad(currentNavHelper.down);
        }
    }

    public void KeyLeft() {
        if(this.currentNavHelper.left) {
            CharacterTakeFocusGamepad(currentNavHelper.left);
        }   
    }

    public void KeyRight() {
        if(this.currentNavHelper.right) {
            CharacterTakeFocusGamepad(currentNavHelper.right);
        }
    }

    /// <summary>
    /// Acts like a pointer click on the focused character, including the check for a dialogue
    /// already playing.
    /// </summary>
    public void KeySubmit() {
        if(this.currentConversationCharacter) {
           this.CharacterClicked(this.currentConversationCharacter);
        }
    }

    public void KeyCancel() {
        this.Deactivate();
    }

    /// <summary>
    /// Each component is optional. A root with a ButtonNavigationHelper but no
    /// ConversationCharacter changes the navigation links without moving the indicator or the
    /// submit target.
    /// </summary>
    public void CharacterTakeFocusGamepad(GameObject charRoot) {
        ConversationCharacter conversationChar = charRoot.GetComponent<ConversationCharacter>();
        if(conversationChar) {
            this.currentCharacterIndicator.transform.position = conversationChar.transform.position;
            this.currentConversationCharacter = conversationChar;
        }

        ButtonNavigationHelper navHelper = charRoot.GetComponent<ButtonNavigationHelper>();
        if(navHelper) {
            this.currentNavHelper = navHelper;
        }
    }
}
