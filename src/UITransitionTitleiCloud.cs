/*
 * Title-screen panel that backs up and restores the game save through iCloud key-value storage
 * under one key. Each Activate subscribes to the iCloudManager events and requests that key. A
 * reply or external change is checked with SaveControl's header parser; a valid value is cached in
 * cloudSaveData, and its timestamp appears in CloudInfoText. Saving and restoring both go through
 * the confirmation dialog; restoring imports the cached string, resets SessionSettings and saves
 * locally. Deactivate empties the cache, so each visit starts from an empty preview.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UITransitionTitleiCloud : UITransition
{
    private static UITransitionTitleiCloud pInstance;
    public UIButtonSimple BackButton;
    public Text CloudInfoText;
    public UIButtonSimple SaveToCloudButton;
    public UIButtonSimple RestoreFromCloudButton;

    /// <summary>
    /// This one key is used both for the request and for the write, so only saves stored under it
    /// are seen.
    /// </summary>
    string cloudSaveKey = "TTE_SAVE";
    System.DateTime cloudSaveTimeStamp;
    /// <summary>
    /// Last validated cloud save string, or "" when none is known; restore proceeds only when this
    /// is non-empty.
    /// </summary>
    string cloudSaveData;
    /// <summary>
    /// Shown in CloudInfoText while no valid cloud save is known.
    /// </summary>
    string NO_DATA = "-";

    public static UITransitionTitleiCloud instance
    {
        get
        {
            if ( pInstance == null )
            {
                pInstance = FindObjectOfType<UITransitionTitleiCloud>();
            }
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        this.BackButton.clickEvents += HandleBack;
        this.SaveToCloudButton.clickEvents += HandleSaveToCloud;
        this.RestoreFromCloudButton.clickEvents += HandleRestoreFromCloud;
    }

    /// <summary>
    /// Each handler is removed before it is added, so reopening the panel leaves one handler per
    /// event. Until a reply is handled the preview reads NO_DATA and restore is refused.
    /// </summary>
    internal override void Activate()
    {
        cloudSaveData = "";
        CloudInfoText.text = NO_DATA;

        iCloudManager.OnStoreDidChangeExternally -= HandleOnStoreDidChangeExternally;
        iCloudManager.OnStoreDidChangeExternally += HandleOnStoreDidChangeExternally;
        iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;
        iCloudManager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
        iCloudManager.Instance.RequestDataForKey( cloudSaveKey );
        base.Activate();
    }

    /// <summary>
    /// Only the external-change handler is removed here; OnCloudDataReceivedAction removes itself
    /// when it is called.
    /// </summary>
    public override void Deactivate()
    {
        iCloudManager.OnStoreDidChangeExternally -= HandleOnStoreDidChangeExternally;
        cloudSaveData = "";
        base.Deactivate();
    }

    //--------------------------------------
    // EVENT HANDLERS
    //--------------------------------------

    private void OnCloudDataReceivedAction( iCloudData data )
    {
        //we always remove event handler, no mater the data source
        iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;

        // An empty reply, or one for another key, leaves the cache and text as they were.
        if ( !data.IsEmpty && data.Key == cloudSaveKey )
        {
            System.DateTime cloudTimeStamp;
            // The header parse both validates the string and yields its timestamp; only a true
            // result makes the value count as a save.
            if ( SaveControl.instance.GetSaveControlStringHeader( data.StringValue, out cloudTimeStamp ) )
            {
                // Save Detected!
                cloudSaveData = data.StringValue;
                cloudSaveTimeStamp = cloudTimeStamp;
                CloudInfoText.text = DateTimeToDisplayString( cloudSaveTimeStamp );
            }
            else 
            {
                // corrupt (but not empty) data.
                cloudSaveData = "";
                // A rejected value sets the timestamp to local now and empties the cache, so
                // restore is refused until a valid value arrives.
                cloudSaveTimeStamp = System.DateTime.Now;
                CloudInfoText.text = NO_DATA;
            }
        }
    }

    /// <summary>
    /// Applies the same check as a direct reply to each changed entry under the save key; other
    /// keys are ignored. When several entries match, the last valid or rejected one decides the
    /// cache.
    /// </summary>
    private void HandleOnStoreDidChangeExternally( List<iCloudData> changedData )
    {
        foreach ( var singleData in changedData )
        {
            if ( singleData.Key == cloudSaveKey )
            {
                System.DateTime cloudTimeStamp;
                if ( SaveControl.instance.GetSaveControlStringHeader( singleData.StringValue, out cloudTimeStamp ) )
                {
                    // Save Detected!
                    cloudSaveData = singleData.StringValue;
                    cloudSaveTimeStamp = cloudTimeStamp;
                    CloudInfoText.text = DateTimeToDisplayString( cloudSaveTimeStamp );
                }
                else
                {
                    // corrupt (but not empty) data.
                    cloudSaveData = "";
                    cloudSaveTimeStamp = System.DateTime.Now;
                    CloudInfoText.text = NO_DATA;
                }
            }
        }
    }

    private void HandleBack()
    {
        Deactivate();
    }

    /// <summary>
    /// Only asks here; the write happens in DoSaveToCloud on OK. The analytics event fires when the
    /// prompt opens, whether or not the player confirms.
    /// </summary>
    private void HandleSaveToCloud()
    {
        string msg = "Backup your game progress to iCloud?\nThis will replace your existing iCloud save.";
        UITransitionTitleConfirmationDialog.instance.Activate( msg, DoSaveToCloud );
        Analytics.CustomEvent( "titleCloudBackup" );
    }

    private void DoSaveToCloud()
    {
        System.DateTime cloudTimeStamp;
        // This local shadows the field, hence the this. prefix when caching it below.
        string cloudSaveData = SaveControl.instance.GenerateSaveControlString( out cloudTimeStamp );
        // The cache is updated right after SetString with no reply awaited, so a restore later in
        // this visit uses the string just sent.
        iCloudManager.Instance.SetString( cloudSaveKey, cloudSaveData );

        // cache the cloud save control string and timestamp.
        this.cloudSaveData = cloudSaveData;
        this.cloudSaveTimeStamp = cloudTimeStamp;

        // show new cloud save timestamp (preview)
        CloudInfoText.text = DateTimeToDisplayString( cloudTimeStamp );
    }

    /// <summary>
    /// The analytics "success" value records whether the restore prompt could open, not whether the
    /// import later succeeds.
    /// </summary>
    private void HandleRestoreFromCloud()
    {
        if ( !string.IsNullOrEmpty( cloudSaveData ) )
        {
            string msg = "Restore game progress from iCloud?\nThis will replace your current game.\nCurrent game progress will be lost!";
            UITransitionTitleConfirmationDialog.instance.Activate( msg, DoRestoreFromCloud );

            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams["success"] = "true";
            Analytics.CustomEvent( "titleCloudRestore", eventParams );
        }
        else
        {
            string msg = "Unable to restore.\nPlease try again later.";
            UITransitionTitleMessageDialog.instance.Activate( msg );

            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams["success"] = "false";
            Analytics.CustomEvent( "titleCloudRestore", eventParams );
        }
    }

    private void DoRestoreFromCloud()
    {
        // Checked again because the cache may have changed between the prompt and OK, for example
        // through an external change.
        if ( !string.IsNullOrEmpty( cloudSaveData ) )
        {
            System.DateTime cloudTimeStamp;
            bool success = SaveControl.instance.ImportSaveControlString( cloudSaveData, out cloudTimeStamp );

            // The session reset and local Save run whether or not the import succeeded.
            SessionSettings.instance.ResetAll();
            SaveControl.instance.Save();

            if ( success )
            {
                string msg = "Restored data from Cloud Save.";
                UITransitionTitleMessageDialog.instance.Activate( msg );
            }
            else
            {
                string msg = "Unable to restore data from Cloud Save.";
                UITransitionTitleMessageDialog.instance.Activate( msg );
            }
        }
        else         // cloud empty/idle. Means no cloud save.
        {
            string msg = "Unable to restore.\nPlease try again later.";
            UITransitionTitleMessageDialog.instance.Activate( msg );
        }
    }

    /// <summary>
    /// Uses the current culture's short date and time patterns, so the preview format follows the
    /// device's culture.
    /// </summary>
    private string DateTimeToDisplayString(System.DateTime dateTime)
    {
        return dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString();
    }
}
