/*
 * Once every character in the turn list has spawned, shows the primary-objective marker above each
 * character of the chosen type. Each marker is followed by a tenth of a second, and a last second
 * passes when at least one was shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityShowPrimaryOnCharacter : LevelActivity
{
    /// <summary>
    /// Every turn-list character of this type gets a marker, not just the first one found.
    /// </summary>
    public CharacterType targetCharacterType;
    /// <summary>
    /// Height in world units above the character's preferred attack transform at which the marker
    /// appears.
    /// </summary>
    public float verticalOffset = 1f;

    [TextArea]
    public string optionalOverrideString = "";

    /// <summary>
    /// Set at the start of StartActivity; once it is true, the check always returns false.
    /// </summary>
    private bool wasActivated = false;

    // ---------------------------------------------------------------------

    /* Want to do this mid activity.
     * IE - Start of turns first level.
     * But only when characters exist and are spawned.
    */

    public override bool CheckMidLevelActivation()
    {
        if (wasActivated)
        {
            return false;
        }
        else
        {
            for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i ++)
            {
                // A single character that has not spawned holds the activation back until a later
                // check.
                if (MasterControl.instance.characterTurnList[i].isSpawned == false)
                {
                    return false;
                }
            }

            // An empty turn list counts as all spawned, so the check passes.
            return true;
        }
    }

    public override IEnumerator StartActivity()
    {
        // Set before any waiting, so checks during the markers do not start it again.
        wasActivated = true;

        bool animationWasShown = false;

        for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i ++)
        {
            if (MasterControl.instance.characterTurnList[i].characterType == targetCharacterType)
            {
                // The marker is placed at the model's preferred attack transform, with a vertical
                // offset of verticalOffset units, and shows the optional override text.
                UIInfo.instance.ShowPrimaryObjectiveUI(MasterControl.instance.characterTurnList[i].characterModelRef.preferredAttackTransform, 0f, Vector3.up * verticalOffset, optionalOverrideString);

                // Three matching characters would take 0.3 s here, plus the final second.
                yield return new WaitForSeconds(0.1f);

                animationWasShown = true;
            }
        }

        // Wait for time before allowing clickable screen to appear.
        if (animationWasShown)
        {
            // With no matching character the activity ends at once, without the extra second.
            yield return new WaitForSeconds(1f);
        }
    }
}
