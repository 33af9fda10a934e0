/*
 * Title-screen panel of cheat buttons that change saved progress and currency through SaveControl
 * and session flags through SessionSettings. Awake wires each button's click to its handler.
 * Activate then shows or hides the four level-unlock buttons from the chapter completion stored in
 * SaveControl. Grants and chapter changes apply at once and report through the shared message
 * dialog. The level unlocks and the achievement and data wipes act only in a callback that the
 * shared confirmation dialog runs on OK, and each level unlock ends by activating the level-load
 * transition with "Map".
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;

public class UITransitionTitleCheats : UITransition
{
    /// <summary>
    /// Cached result of the lookup in instance. OnDisable clears it, so the next access searches
    /// again; FindObjectOfType skips inactive objects, so a disabled panel then yields null.
    /// </summary>
    private static UITransitionTitleCheats pInstance;
    public UIButtonSimple BackButton;

    public UIButtonSimple MakeAllChaptersAvailable;
    public UIButtonSimple MakeCh2Available;
    public UIButtonSimple MakeCh3Available;
    public UIButtonSimple MakeCh4Available;

    public UIButtonSimple UnlockChapter1LevelsButton;
    public UIButtonSimple UnlockChapter2Button;
    public UIButtonSimple UnlockChapter2LevelsButton;
    public UIButtonSimple UnlockChapter3Button;
    public UIButtonSimple UnlockChapter3LevelsButton;
    public UIButtonSimple UnlockChapter4Button;
    public UIButtonSimple UnlockChapter4LevelsButton;
    public UIButtonSimple FreeTokensButton;
    public UIButtonSimple FreeCoinsButton;
    public UIButtonSimple FreeGemShardsButton;
    public UIButtonSimple ClearAchievementsButton;
    public UIButtonSimple ClearAllDataButton;

    /// <summary>
    /// Searches the scene only while the cache is empty, so repeated calls while the panel stays
    /// enabled cost one null check.
    /// </summary>
    public static UITransitionTitleCheats instance
    {
        get
        {
            if ( pInstance == null )
            {
                pInstance = FindObjectOfType<UITransitionTitleCheats>();
            }
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    /// <summary>
    /// Handlers are added here, once per component lifetime, and not in Activate, so reopening the
    /// panel does not stack duplicate click handlers. Every button field must be assigned, or Awake
    /// throws at the first missing one and the buttons after it stay unwired.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this.BackButton.clickEvents += HandleBack;
        this.UnlockChapter1LevelsButton.clickEvents += HandleUnlockChapter1Levels;
        this.UnlockChapter2Button.clickEvents += HandleUnlockChapter2;
        this.UnlockChapter2LevelsButton.clickEvents += HandleUnlockChapter2Levels;
        this.UnlockChapter3Button.clickEvents += HandleUnlockChapter3;
        this.UnlockChapter3LevelsButton.clickEvents += HandleUnlockChapter3Levels;
        this.UnlockChapter4Button.clickEvents += HandleUnlockChapter4;
        this.UnlockChapter4LevelsButton.clickEvents += HandleUnlockChapter4Levels;
        this.FreeTokensButton.clickEvents += HandleFreeTokens;
        this.FreeCoinsButton.clickEvents += HandleFreeCoins;
        this.FreeGemShardsButton.clickEvents += HandleFreeGemShards;
        this.MakeAllChaptersAvailable.clickEvents += HandleMakeAllChaptersAvailable;
        this.MakeCh2Available.clickEvents += HandleMakeCh2Available;
        this.MakeCh3Available.clickEvents += HandleMakeCh3Available;
        this.MakeCh4Available.clickEvents += HandleMakeCh4Available;
        this.ClearAchievementsButton.clickEvents += HandleClearAchievements;
        this.ClearAllDataButton.clickEvents += HandleClearAllData;
    }

    /// <summary>
    /// Runs on every opening, so the level buttons follow progress saved since the last visit. Only
    /// these four buttons are toggled; the chapter, availability and grant buttons keep their
    /// current state.
    /// </summary>
    internal override void Activate()
    {
        base.Activate();
        // Manage ability to toggle some cheats on/off, depending on progression state.
        SaveControl sc = SaveControl.instance;
        // With a SaveControl present, at most one level button ends up active: the first chapter,
        // from 1 to 4, whose story is not completed. When all four are completed, none shows.
        if ( sc != null )
        {
            // Chapter 1 levels: OFF when ch1 completed.
            if ( sc.GetChapterCompletedStory( Chapter.Chapter1 ) )
            {
                UnlockChapter1LevelsButton.gameObject.SetActive( false );
            }
            else
            {
                UnlockChapter1LevelsButton.gameObject.SetActive( true );
            }

            // Chapter 2 levels: ON if chapter 1 done and ch2 not done.
            if ( sc.GetChapterCompletedStory( Chapter.Chapter1 ) && !sc.GetChapterCompletedStory( Chapter.Chapter2 ) )
            {
                // Example: with chapter 1 completed and chapter 2 not, this is the only active
                // level button; chapter 1's button was hidden above, and chapters 3 and 4 fail
                // their completion checks.
                UnlockChapter2LevelsButton.gameObject.SetActive( true );
            }
            else
            {
                UnlockChapter2LevelsButton.gameObject.SetActive( false );
            }

            // Chapter 3 levels: ON if chapter 1&2 done and ch3 not done.
            if ( ( sc.GetChapterCompletedStory( Chapter.Chapter1 ) && sc.GetChapterCompletedStory( Chapter.Chapter2 ) )
                && !sc.GetChapterCompletedStory( Chapter.Chapter3 ) )
            {
                UnlockChapter3LevelsButton.gameObject.SetActive( true );
            }
            else
            {
                UnlockChapter3LevelsButton.gameObject.SetActive( false );
            }

            // Chapter 4 levels: ON if chapter 1&2&3 done and ch4 not done.
            if ( ( sc.GetChapterCompletedStory( Chapter.Chapter1 ) && sc.GetChapterCompletedStory( Chapter.Chapter2 ) && sc.GetChapterCompletedStory( Chapter.Chapter3 ) )
                && !sc.GetChapterCompletedStory( Chapter.Chapter4 ) )
            {
                UnlockChapter4LevelsButton.gameObject.SetActive( true );
            }
            else
            {
                UnlockChapter4LevelsButton.gameObject.SetActive( false );
            }
        }
        else
        {
            UnlockChapter1LevelsButton.gameObject.SetActive( true );
            UnlockChapter2LevelsButton.gameObject.SetActive( true );
            UnlockChapter3LevelsButton.gameObject.SetActive( true );
            UnlockChapter4LevelsButton.gameObject.SetActive( true );
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    private void HandleBack()
    {
        Deactivate();
    }

    /// <summary>
    /// Unlocks chapter 2 at once with no confirmation, then shows the localized result. Unlike
    /// HandleUnlockChapter2Levels it sets no cutscene flags or session cheats and loads no scene.
    /// </summary>
    private void HandleUnlockChapter2()
    {
        SaveControl.instance.SetChapterUnlocked( Chapter.Chapter2 );
        string msg = I2.Loc.ScriptLocalization.Start_Cheats.UnlockChapterOnlyResult;
        // Replace swaps every "#" in the localized text, so each translation marks the chapter
        // number with "#"; a translation without it shows no number.
        msg = msg.Replace( "#", "2" );
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    /// <summary>
    /// HandleUnlockChapter3 and HandleUnlockChapter4 repeat HandleUnlockChapter2 for their own
    /// chapter number.
    /// </summary>
    private void HandleUnlockChapter3()
    {
        SaveControl.instance.SetChapterUnlocked( Chapter.Chapter3 );
        string msg = I2.Loc.ScriptLocalization.Start_Cheats.UnlockChapterOnlyResult;
        msg = msg.Replace( "#", "3" );
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    private void HandleUnlockChapter4()
    {
        SaveControl.instance.SetChapterUnlocked( Chapter.Chapter4 );
        string msg = I2.Loc.ScriptLocalization.Start_Cheats.UnlockChapterOnlyResult;
        msg = msg.Replace( "#", "4" );
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    /// <summary>
    /// Only asks here; nothing changes until OK, and the confirmation dialog has already closed
    /// itself when OkHandler runs.
    /// </summary>
    private void HandleUnlockChapter1Levels()
    {
        Action OkHandler = () =>
        {
            // The chapter's cutscenes are recorded as played before the unlock and the map load.
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch1-1-RoseIntro", true );
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch1-2-WolfIntro", true );
            SaveControl.instance.SetChapterUnlocked( Chapter.Chapter1 );
            SessionSettings.instance.currentChapter = Chapter.Chapter1;
            // Session flags are set before the level-load transition is activated, so they are
            // already in place when it runs.
            SessionSettings.instance.cheatUnlockAll = true;
            UITransitionLevelLoad.instance.Activate( "Map" );
        };
        string msg = I2.Loc.ScriptLocalization.Start_Cheats.UnlockAllLevelsConfirmResult;
        msg = msg.Replace( "#", "1" );
        UITransitionTitleConfirmationDialog.instance.Activate( msg, OkHandler );
    }

    /// <summary>
    /// Same confirm-then-apply flow as chapter 1 with this chapter's cutscenes, plus
    /// cheatUnlockRefinery and SetWeaponSocketsEnabled(true, false), which the chapter 1 handler
    /// does not set.
    /// </summary>
    private void HandleUnlockChapter2Levels()
    {
        Action OkHandler = () =>
        {
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch2-1-DocIntro", true );
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch2-2-Canals", true );
            SaveControl.instance.SetChapterUnlocked( Chapter.Chapter2 );
            SessionSettings.instance.currentChapter = Chapter.Chapter2;
            SessionSettings.instance.cheatUnlockAll = true;
            SessionSettings.instance.cheatUnlockRefinery = true;
            SaveControl.instance.SetWeaponSocketsEnabled( true, false );
            UITransitionLevelLoad.instance.Activate( "Map" );
        };
        string msg = I2.Loc.ScriptLocalization.Start_Cheats.UnlockAllLevelsConfirmResult;
        msg = msg.Replace( "#", "2" );
        UITransitionTitleConfirmationDialog.instance.Activate( msg, OkHandler );
    }

    /// <summary>
    /// Chapter 3 form of the chapter 2 handler, with three cutscene flags instead of two.
    /// </summary>
    private void HandleUnlockChapter3Levels()
    {
        Action OkHandler = () =>
        {
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch3-1-FreezerBurn", true );
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch3-2-CoreExplosion01", true );
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch3-3-Departure", true );
            SaveControl.instance.SetChapterUnlocked( Chapter.Chapter3 );
            SessionSettings.instance.currentChapter = Chapter.Chapter3;
            SessionSettings.instance.cheatUnlockAll = true;
            SessionSettings.instance.cheatUnlockRefinery = true;
            SaveControl.instance.SetWeaponSocketsEnabled( true, false );
            UITransitionLevelLoad.instance.Activate( "Map" );
        };
        string msg = I2.Loc.ScriptLocalization.Start_Cheats.UnlockAllLevelsConfirmResult;
        msg = msg.Replace( "#", "3" );
        UITransitionTitleConfirmationDialog.instance.Activate( msg, OkHandler );
    }

    /// <summary>
    /// Chapter 4 form, with four cutscene flags; the remaining steps match the chapter 2 and 3
    /// handlers.
    /// </summary>
    private void HandleUnlockChapter4Levels()
    {
        Action OkHandler = () =>
        {
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch4-1-Revolution03", true );
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch4-2", true );
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch4-3", true );
            SaveControl.instance.SetHasPlayedCutscene( "CutScene-Ch4-4", true );
            SaveControl.instance.SetChapterUnlocked( Chapter.Chapter4 );
            SessionSettings.instance.currentChapter = Chapter.Chapter4;
            SessionSettings.instance.cheatUnlockAll = true;
            SessionSettings.instance.cheatUnlockRefinery = true;
            SaveControl.instance.SetWeaponSocketsEnabled( true, false );
            UITransitionLevelLoad.instance.Activate( "Map" );
        };
        string msg = I2.Loc.ScriptLocalization.Start_Cheats.UnlockAllLevelsConfirmResult;
        msg = msg.Replace( "#", "4" );
        UITransitionTitleConfirmationDialog.instance.Activate( msg, OkHandler );
    }

    /// <summary>
    /// Adds 50 tokens with no confirmation; the second argument is true here, while the gem shard
    /// grants pass false. The message is fixed text with no number substituted.
    /// </summary>
    private void HandleFreeTokens()
    {
        SaveControl.instance.AddTokensAll( 50, true );
        string msg = I2.Loc.ScriptLocalization.Start_Cheats.Add50TokensResult;
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    private void HandleFreeCoins()
    {
        // Reads the balance and writes back the sum, so the dialog can show the new total.
        // Example: 2500 coins become 12500, shown as "12,500" under an en-US culture, since "N0"
        // adds group separators and no decimals.
        int newMoneyValue = SaveControl.instance.GetMoney() + 10000;
        SaveControl.instance.SetMoney( newMoneyValue );
        string msg = I2.Loc.ScriptLocalization.Start_Cheats.AddCoinsResult;
        msg = msg.Replace( "#", newMoneyValue.ToString( "N0" ) );
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    private void HandleFreeGemShards()
    {
        // Eight separate calls, one per colour listed, each adding 50 shards.
        SaveControl.instance.AddGemShards( Gem.GemColour.White, 50, false );
        SaveControl.instance.AddGemShards( Gem.GemColour.Orange, 50, false );
        SaveControl.instance.AddGemShards( Gem.GemColour.Yellow, 50, false );
        SaveControl.instance.AddGemShards( Gem.GemColour.Green, 50, false );
        SaveControl.instance.AddGemShards( Gem.GemColour.Red, 50, false );
        SaveControl.instance.AddGemShards( Gem.GemColour.Purple, 50, false );
        SaveControl.instance.AddGemShards( Gem.GemColour.Black, 50, false );
        SaveControl.instance.AddGemShards( Gem.GemColour.Blue, 50, false );
        string msg = "Added 50 Gem Shards of each colour";
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    /// <summary>
    /// Marks chapters 2 to 4 available but does not unlock them; unlocking is the separate
    /// SetChapterUnlocked step used by the chapter buttons.
    /// </summary>
    private void HandleMakeAllChaptersAvailable()
    {
        SaveControl.instance.SetChapterAvailable( Chapter.Chapter2 );
        SaveControl.instance.SetChapterAvailable( Chapter.Chapter3 );
        SaveControl.instance.SetChapterAvailable( Chapter.Chapter4 );

        string msg = "All Chapters are now available (can be reached/unlocked).";
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    /// <summary>
    /// Each single-chapter handler matches one call of HandleMakeAllChaptersAvailable.
    /// </summary>
    private void HandleMakeCh2Available()
    {
        SaveControl.instance.SetChapterAvailable( Chapter.Chapter2 );

        string msg = "Chapter 2 is now available (can be reached/unlocked).";
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    private void HandleMakeCh3Available()
    {
        SaveControl.instance.SetChapterAvailable( Chapter.Chapter3 );

        string msg = "Chapter 3 is now available (can be reached/unlocked).";
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    private void HandleMakeCh4Available()
    {
        SaveControl.instance.SetChapterAvailable( Chapter.Chapter4 );

        string msg = "Chapter 4 is now available (can be reached/unlocked).";
        UITransitionTitleMessageDialog.instance.Activate( msg );
    }

    /// <summary>
    /// Clears every stored preference through RCPlayerPrefs only after confirmation, then calls
    /// Save so the deletion is written out. SessionSettings and SaveControl are not called here,
    /// and the result message asks for a restart.
    /// </summary>
    private void HandleClearAllData()
    {
        Action OkHandler = () =>
        {
            RCPlayerPrefs.DeleteAll();
            RCPlayerPrefs.Save();
            UITransitionTitleMessageDialog.instance.Activate( "All Data Deleted. Please exit and restart the game NOW to avoid issues." );
        };
        string msg = "Completely delete ALL Data? You need to quit and restart the game after this.";
        UITransitionTitleConfirmationDialog.instance.Activate( msg, OkHandler );
    }

    /// <summary>
    /// Clears achievements on OK only if an RCAchievements instance is found; without one, OK does
    /// nothing and no result message appears.
    /// </summary>
    private void HandleClearAchievements()
    {
        Action OkHandler = () =>
        {
            SaveControl saveControl = SaveControl.instance;
            RCAchievements rca = RCAchievements.instance;
            if ( rca != null )
            {
                rca.ClearAchievements();
            }
        };
        string msg = "Delete Achievements and related Data? You should quit and restart the game after this.";
        UITransitionTitleConfirmationDialog.instance.Activate( msg, OkHandler );
    }
}
