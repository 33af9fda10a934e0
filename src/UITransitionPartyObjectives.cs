/*
 * Runs the pre-mission party screen. ShowScreenFor loads a level prefab from Resources and reads
 * its LevelControl: maximum party size, whether the party can be changed, and the allowed,
 * mandatory and unknown characters. From these it builds the party list and the four slots, shows
 * the primary objective and activates the screen. TogglePlayerButton adds or removes characters
 * within those limits, and each change updates the team-size text and the launch button. Launching
 * stores the level and roster in SaveControl, saves, fades the music, and Update starts the
 * "Puzzle" load one second later. Slots 0 to 3 are Rose, Wolf, Seven and Doc throughout.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class UITransitionPartyObjectives : UITransition
{
    public Text missionTitle;
    public Text teamSize;
    public GameObject levelData;
    public Image levelIcon;

    /// <summary>
    /// Set in Awake only if empty, so the first instance to wake keeps the slot.
    /// </summary>
    public static UITransitionPartyObjectives instance;

    public UIMissionBeginObjectiveLabel mainObjective;

    /// <summary>
    /// ShowScreenFor replaces this default with levelControl.partyMaxSize when the level has a
    /// LevelControl.
    /// </summary>
    public int MaxCharactersInLevel = 2;
    public int HEAL_HP_COST = 1;

    public UIButtonRectAnim xButton;
    public UIButtonRectAnim launchButton;

    /// <summary>
    /// Chosen characters in the order they were added; handed to SaveControl on launch.
    /// </summary>
    public List<PlayerType> party;
    /// <summary>
    /// TogglePlayerButton turns a slot number into a type through this list, while the other
    /// methods use fixed indices, so its order must be Rose, Wolf, Seven, Doc.
    /// </summary>
    public List<PlayerType> allPlayerTypes;

    /// <summary>
    /// The button, border, circle and text arrays are all indexed by slot 0 to 3.
    /// </summary>
    public Button[] characterButtons;
    public GameObject[] borders;
    public UIImageLerpColour[] circles;
    public Text[] borderTexts;

    public Sprite roseEnabled;
    public Sprite roseDisabled;
    public Sprite wolfEnabled;
    public Sprite wolfDisabled;
    public Sprite sevenEnabled;
    public Sprite sevenDisabled;
    public Sprite docEnabled;
    public Sprite docDisabled;
    public Sprite unknown;

    public Color colHealthy;
    public Color colInjured;
    public Color colCritical;
    public Color colSpriteKO;

    public Color colCircleUnknown;
    public Color colCircleDisabled;
    public Color colCircleKO;
    public Color colCircleEnabled;

    public Color colBorderEnabled;
    public Color colBorderMandatory;

    float resetTimer;
    bool[] showingConfirmation = new bool[4];

    string levelResource;

    bool canModifyParty;

    LevelControl levelControl;

    CharacterInfo roseInfo, wolfInfo, sevenInfo, docInfo;

    /// <summary>
    /// Countdown set by LaunchButtonClicked and run down in Update.
    /// </summary>
    bool loadingLevel;
    float loadDelay;

    bool showDebugEnemies;
    int debugEnemyIndex;

    public UISelectSpecialPowers uiSelectSpecialPowers;

    protected override void Awake()
    {
        base.Awake();
        launchButton.clickEvents += LaunchButtonClicked;
        if (!instance)
            instance = this;
    }
    /// <summary>
    /// loadingLevel is cleared before the load starts, so it fires exactly once. A one-second delay
    /// at 60 fps runs for about 60 frames.
    /// </summary>
    protected void Update()
    {
        if (loadingLevel)
        {
            loadDelay -= Time.deltaTime;
            if (loadDelay <= 0f)
            {
                loadingLevel = false;
                UITransitionLevelLoad.instance.Activate("Puzzle");
            }
        }
    }

    /// <summary>
    /// The special-powers panel is hidden while this screen is shown and shown again when it
    /// closes.
    /// </summary>
    internal override void Activate()
    {
        uiSelectSpecialPowers.Deactivate(); // needs to happen before super
        base.Activate();
    }

    public override void Deactivate()
    {
        uiSelectSpecialPowers.Activate(); // needs to happen before super
        base.Deactivate();
    }

    /// <summary>
    /// IllegalParty always returns false, so only an empty party disables the launch button.
    /// </summary>
    void CheckLaunchButton()
    {
        launchButton.interactable = true;

        if (party.Count == 0)
        {
            launchButton.interactable = false;
        }

        if (IllegalParty())
        {
            launchButton.interactable = false;
        }
    }

    /// <summary>
    /// If the resource is missing, it logs and returns without activating the screen.
    /// </summary>
    public void ShowScreenFor(string a_levelResource)
    {
        loadingLevel = false;

        levelResource = a_levelResource;
        levelData = Resources.Load(a_levelResource) as GameObject;

        if (levelData == null)
        {
            Debug.LogError("UITransitionPartyObjectives could not find Level Data resource at : " + a_levelResource);
            return;
        }
        levelControl = levelData.GetComponent<LevelControl>();

        if (levelControl)
        {
            MaxCharactersInLevel = levelControl.partyMaxSize;
        }

        for (int i = 0; i < 4; i++)
        {
            showingConfirmation[i] = false;
        }

        // Stats must be loaded before any Enable or DisableCharacter call, because both read the
        // slot's CharacterInfo.
        roseInfo = SaveControl.instance.LoadPlayerStats(PlayerType.Rose);
        wolfInfo = SaveControl.instance.LoadPlayerStats(PlayerType.Wolf);
        sevenInfo = SaveControl.instance.LoadPlayerStats(PlayerType.Seven);
        docInfo = SaveControl.instance.LoadPlayerStats(PlayerType.Doc);
        party = new List<PlayerType>();

        canModifyParty = levelControl.canChangeCharacters;

        // Both branches first clear all four slots. When the party is fixed, every allowed
        // character is added and enabled, and the player cannot change them.
        if (canModifyParty)
        {
            for (int i = 0; i < 4; i++)
            {
                DisableCharacter(i);
            }
        }
        else
        {
            // Can't modify party

            for (int i = 0; i < 4; i++)
            {
                DisableCharacter(i);
            }

            foreach (PlayerType allowedCharacter in levelControl.allowedCharacters)
            {
                party.Add(allowedCharacter);

                if (allowedCharacter == PlayerType.Rose)
                    EnableCharacter(0);
                else if (allowedCharacter == PlayerType.Wolf)
                    EnableCharacter(1);
                else if (allowedCharacter == PlayerType.Seven)
                    EnableCharacter(2);
                else if (allowedCharacter == PlayerType.Doc)
                    EnableCharacter(3);
            }
        }
        // The mandatory character is enabled after the allowed ones. Unknown characters are hidden
        // next, so their sprite overrides an enabled one. The text and launch button are updated
        // last, once the party is final.
        EnableMandatoryCharacter();
        HideUnknownCharacters();
        RefreshTeamSize();
        CheckLaunchButton();
        missionTitle.text = levelControl.levelNameDisplayText;

        List<MissionObjective> objectives = new List<MissionObjective>(levelControl.GetComponents<MissionObjective>());

        // Uses the first objective marked primary, or the first component when none is marked.
        int primaryObjectiveIndex = 0;

        for (int i = 0; i < objectives.Count; i++)
        {
            if (objectives[i].isPrimaryObjective)
            {
                primaryObjectiveIndex = i;
                break;
            }
        }

        MissionObjective mainObjectiveData = objectives[primaryObjectiveIndex];
        objectives.RemoveAt(primaryObjectiveIndex);
        mainObjective.SetContent(mainObjectiveData);

        Activate();
    }

    /// <summary>
    /// PlayerType.Undefined means the level has no mandatory character. The Contains check stops a
    /// duplicate when a fixed party already listed them.
    /// </summary>
    void EnableMandatoryCharacter()
    {
        if (levelControl.mandatoryCharacter == PlayerType.Undefined)
            return;

        PlayerType pt = levelControl.mandatoryCharacter;

        // If the mandatory character is not in the party, add them automatically.
        if (!party.Contains(pt))
        {
            party.Add(pt);
        }

        if (pt == PlayerType.Rose)
            EnableCharacter(0);
        else if (pt == PlayerType.Wolf)
            EnableCharacter(1);
        else if (pt == PlayerType.Seven)
            EnableCharacter(2);
        else if (pt == PlayerType.Doc)
            EnableCharacter(3);
    }

    /// <summary>
    /// With a max of 3 and one chosen member, 2 remain and the text reads "Select 2 more team
    /// members (optional)". With a max of 2 and nobody chosen, it reads "Select 2 more team
    /// members". Fixed or full parties show "Ready to launch". The "(optional)" check uses
    /// levelControl.partyMaxSize, not MaxCharactersInLevel.
    /// </summary>
    void RefreshTeamSize()
    {
        int charactersLeft = MaxCharactersInLevel - party.Count;

        if (charactersLeft != 0 && levelControl.canChangeCharacters)
        {
            string ss = "Select " + charactersLeft + " more team member";

            if (charactersLeft > 1)
                ss += "s";

            if (party.Count >= 1 && levelControl.partyMaxSize > 1)
                ss += " (optional)";

            teamSize.text = ss;
        }
        else
        {
            teamSize.text = "Ready to launch";
        }
    }

    /// <summary>
    /// Ignored while the debug enemy view is on.
    /// </summary>
    public void CloseButtonClicked()
    {
        if (showDebugEnemies)
            return;

        Deactivate();
    }

    /// <summary>
    /// Calls base.Deactivate directly, so the special-powers panel is not shown again as it is in
    /// this class's Deactivate. Music fades to silence over the same one second that loadDelay
    /// waits.
    /// </summary>
    public void LaunchButtonClicked()
    {
        if (launchButton.interactable == false)
            return;

        if (party.Count == 0)
            return;

        base.Deactivate();

        SaveControl.instance.currentLevelControlResource = levelResource;
        SaveControl.instance.currentLevelRoster = party;
        SaveControl.instance.Save();
        MasterAudio.FadePlaylistToVolume(0f, 1f);


        loadingLevel = true;
        loadDelay = 1f;
    }

    /// <summary>
    /// Returns early when the party is fixed, the slot has no stats, the character is not allowed
    /// in the level, or it is mandatory. A character is only added below the maximum. For example,
    /// with a max of 2 and Rose and Wolf already chosen, pressing Seven changes nothing.
    /// </summary>
    public void TogglePlayerButton(int playerIndex)
    {
        if (!canModifyParty)
            return;

        if (GetInfoForPlayerIndex(playerIndex) == null)
            return;

        PlayerType pt = allPlayerTypes[playerIndex];

        if (!levelControl.allowedCharacters.Contains(pt))
            return;

        if (levelControl.mandatoryCharacter != PlayerType.Undefined)
        {
            if (pt == levelControl.mandatoryCharacter)
                return;
        }

        if (party.Contains(pt))
        {
            party.Remove(pt);
            DisableCharacter(playerIndex, true);
        }
        else
        {			// CAN ADD
            if (party.Count < MaxCharactersInLevel)
            {
                party.Add(pt);
                EnableCharacter(playerIndex, true);
            }
        }
        RefreshTeamSize();
        CheckLaunchButton();
    }

    bool IllegalParty()
    {
        return false;
    }

    /// <summary>
    /// Shows the enabled sprite untinted and reveals the border. The border uses the mandatory
    /// colour for the mandatory character or for any fixed party. The slot's label takes the lowest
    /// free number. doFade gives a 0.2-second colour change instead of an instant one.
    /// </summary>
    void EnableCharacter(int index, bool doFade = false)
    {
        CharacterInfo ci = GetInfoForPlayerIndex(index);
        float cost = ci.currentHealth;

        bool mandatory = false;
        Sprite enSprite = null;
        switch (index)
        {
            case 0: enSprite = roseEnabled; mandatory = levelControl.mandatoryCharacter == PlayerType.Rose; break;
            case 1: enSprite = wolfEnabled; mandatory = levelControl.mandatoryCharacter == PlayerType.Wolf; break;
            case 2: enSprite = sevenEnabled; mandatory = levelControl.mandatoryCharacter == PlayerType.Seven; break;
            case 3: enSprite = docEnabled; mandatory = levelControl.mandatoryCharacter == PlayerType.Doc; break;
        }

        if (enSprite != null)
        {
            characterButtons[index].image.sprite = enSprite;
            characterButtons[index].image.color = Color.white;
        }


        borders[index].gameObject.SetActive(true);

        Image borderImage = borders[index].GetComponentInChildren<Image>();

        if (borderImage)
        {
            borderImage.color = (mandatory || !levelControl.canChangeCharacters) ? colBorderMandatory : colBorderEnabled;
        }

        borderTexts[index].text = "" + GetLowestUnclaimedNumber();

        circles[index].LerpColour(colCircleEnabled, doFade ? 0.2f : 0f);
        CheckLaunchButton();
    }

    /// <summary>
    /// Checks 1 to 4 against the text of active labels and returns the first one unused. For
    /// example, with "1" and "3" shown it returns 2. If all four are shown it returns 4.
    /// </summary>
    int GetLowestUnclaimedNumber()
    {
        for (int i = 0; i < 4; i++)
        {
            bool claimed = false;

            foreach (Text text in borderTexts)
            {
                if (text.IsActive())
                {
                    if (text.text == (i + 1).ToString())
                    {
                        claimed = true;
                    }
                }
            }

            if (!claimed)
            {
                return i + 1;
            }
        }

        return 4;
    }


    /// <summary>
    /// Hiding the border and setting the label to "0" frees its number. Other slots keep their
    /// numbers: if Rose is 1 and Wolf is 2 and Rose is removed, Wolf stays 2 and the next character
    /// added gets 1.
    /// </summary>
    void DisableCharacter(int index, bool doFade = false)
    {
        CharacterInfo ci = GetInfoForPlayerIndex(index);
        float cost = ci.currentHealth;

        Sprite disSprite = null;
        switch (index)
        {
            case 0: disSprite = roseDisabled; break;
            case 1: disSprite = wolfDisabled; break;
            case 2: disSprite = sevenDisabled; break;
            case 3: disSprite = docDisabled; break;
        }
        if (disSprite != null)
        {
            characterButtons[index].image.sprite = disSprite;
            characterButtons[index].image.color = Color.white;
        }
        borders[index].gameObject.SetActive(false);
        borderTexts[index].text = "0";

        Color c = colCircleDisabled;

        circles[index].LerpColour(c, doFade ? 0.2f : 0f);

        CheckLaunchButton();
    }

    /// <summary>
    /// Changes only the sprite and circle colour; party membership and the border are untouched.
    /// Types other than the four characters are ignored.
    /// </summary>
    void HideCharacter(PlayerType unknownPlayer)
    {
        if (unknownPlayer == PlayerType.Rose)
        {
            characterButtons[0].image.sprite = unknown;
            circles[0].LerpColour(colCircleUnknown, 0f);
        }
        else if (unknownPlayer == PlayerType.Wolf)
        {
            characterButtons[1].image.sprite = unknown;
            circles[1].LerpColour(colCircleUnknown, 0f);
        }
        else if (unknownPlayer == PlayerType.Seven)
        {
            characterButtons[2].image.sprite = unknown;
            circles[2].LerpColour(colCircleUnknown, 0f);
        }
        else if (unknownPlayer == PlayerType.Doc)
        {
            characterButtons[3].image.sprite = unknown;
            circles[3].LerpColour(colCircleUnknown, 0f);
        }
    }

    void HideUnknownCharacters()
    {
        foreach (PlayerType unknown in levelControl.unknownCharacters)
        {
            HideCharacter(unknown);
        }
    }

    /// <summary>
    /// Returns null for any index outside 0 to 3; TogglePlayerButton uses that null to reject the
    /// press.
    /// </summary>
    CharacterInfo GetInfoForPlayerIndex(int index)
    {
        CharacterInfo charInfo = null;

        switch (index)
        {
            case 0: charInfo = roseInfo; break;
            case 1: charInfo = wolfInfo; break;
            case 2: charInfo = sevenInfo; break;
            case 3: charInfo = docInfo; break;
        }

        return charInfo;
    }

    /// <summary>
    /// Returns null for any type other than the four characters.
    /// </summary>
    CharacterInfo GetInfoForPlayerType(PlayerType pt)
    {
        switch (pt)
        {
            case PlayerType.Rose: return roseInfo;
            case PlayerType.Wolf: return wolfInfo;
            case PlayerType.Seven: return sevenInfo;
            case PlayerType.Doc: return docInfo;
        }

        return null;
    }

}
