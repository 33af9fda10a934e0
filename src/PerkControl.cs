/*
 * Drives a tree of child Perk components for one playerType: it loads purchased perks from
 * SaveControl, derives each perk's locked state from its dependencies, and writes purchases back
 * as a '*'-separated name list. Clicking a perk walks every dependency chain from it up to perks
 * with no dependencies. The walk collects the perks' connection lines into highlightedLines and
 * the points along each chain into pathToTopTransforms, then animates a pooled effect along each
 * chain while that perk stays current. Init must run before the other members, since it fills
 * perks, highlightedLines and allPerkTypes; GetPurchasedPerksCount is the only method that calls
 * it on demand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PerkControl : MonoBehaviour
{
    public PlayerType playerType;
    /// <summary>
    /// Filled by Init from the child Perk components; null until then.
    /// </summary>
    Perk[] perks;
    // our event callback for when a perk is clicked
    public delegate void PerkEvent(Perk perk);
    public PerkEvent perkClickedEvents;

    /// <summary>
    /// One list of transforms per chain found by BuildPerkPathToTopFromPerk, kept at the same index
    /// as that chain's perk list so CreatePathToTop can pair them.
    /// </summary>
    List<List<Transform>> pathToTopTransforms = new List<List<Transform>>();
    public UILineRendererTransforms uiLineRendererTemplate;

    public Color lineColorLocked; 
    public Color lineColorUnlocked;
    public Color lineColorHightlighted;

    public TriggerPool pathToTopTriggerPool;

    /// <summary>
    /// Connection lines drawn in lineColorHightlighted over the colors each perk sets; rebuilt on
    /// every click and cleared by Focus.
    /// </summary>
    List<UILineRendererTransforms> highlightedLines;

    public Perk currentActivePerk { get; private set; }
    bool hasInit;
    public Material characterIsUnknownMaterial;
    public Image characterPortrait;
    public ScrollRect scrollRect;
    public UITransitionElement unavailableTransition;

    public Perk[] GetPerks() { return perks; }
    [ContextMenu("RijigNames")]
    public void MakeTheNameNice()
    {
        // Works on a local array, so it can run from the editor menu before Init has filled the
        // perks field.
        Perk[] perks = GetComponentsInChildren<Perk>();
        foreach (Perk p in perks)
            p.SetGameobjectNameFromType();
    }

    public Perk GetPerk(Perk.PerkType perkType, int level)
    {
        // Linear search that needs Init; returns the first perk matching both type and level, or
        // null when none does.
        for (int i = 0; i < perks.Length; i++)
        {
            if (perks[i].perkType == perkType && perks[i].perkLevel == level)
                return perks[i];
        }
        return null;
    }

    public void Init()
    {
        hasInit = true;
        perks = GetComponentsInChildren<Perk>();

        // Deserializing first resets every perk to unpurchased and locked and marks saved ones
        // purchased; SetupPurchaseInformation then builds the lock state on top of those flags.
        DeserializePerks();
        SetupPurchaseInformation();

        // we activate the line renderer template so its get setup up and create line renderer for itself.
        uiLineRendererTemplate.gameObject.SetActive(true);
        
        // Iterate through each perks and get them setup up with the perkController.
        for (int i = 0; i < perks.Length; i++)
            perks[i].Init(this);

        // turn it off because we don't need it no more.
        uiLineRendererTemplate.gameObject.SetActive(false);

        // Created before EvaluatePerkLineColors, which reads it.
        highlightedLines = new List<UILineRendererTransforms>();

        EvaluatePerkLineColors();
        // Cached for GetPerksForCategory, which cannot run before Init.
        allPerkTypes = (Perk.PerkType[]) System.Enum.GetValues(typeof(Perk.PerkType));
    }

    // on perk clicked

    public void PerkClicked(Perk perk)
    {
        // A click on the perk already active leaves it shown as active.
        perk.ActivatedInUI();

        // The old perk is deactivated only when a different one is clicked; replacing
        // currentActivePerk also ends the previous perk's ShowPathToPerk loops at their next frame
        // check.
        if (currentActivePerk && currentActivePerk != perk)
            currentActivePerk.DeactivatedInUI();
        currentActivePerk = perk;

		if (perkClickedEvents != null)
			perkClickedEvents(perk);

        // Must follow setting currentActivePerk: the coroutines started below run only while their
        // perk is the current one, and they read the transform lists CreatePathToTop has just
        // extended.
        CreatePathToTop(perk);

        for (int i = 0; i < pathToTopTransforms.Count; i++)
        {
            StartCoroutine(ShowPathToPerk(perk, pathToTopTransforms[i]));
        }

        // Recolors after the walk has refilled highlightedLines.
        EvaluatePerkLineColors();
    }

    /// <summary>
    /// Clearing currentActivePerk makes every running ShowPathToPerk loop finish and deactivate its
    /// effect.
    /// </summary>
    public void DeFocus()
    {
        if (currentActivePerk)
            currentActivePerk.DeactivatedInUI();
        currentActivePerk = null;
    }

    public void Focus()
    {
        // Resets selection and highlights, then gates all interaction on whether the character is
        // known: an unknown character gets the placeholder material, non-interactable perk
        // buttons, a disabled scroll view and the unavailable transition.
        currentActivePerk = null;

        highlightedLines.Clear();
        EvaluatePerkLineColors();

        if(pathToTopTriggerPool)
            pathToTopTriggerPool.DeactivateAll();

        bool isCharacterKnown = UITransitionCharacterSwitcher.instance.characterIsKnown;
        characterPortrait.material = isCharacterKnown ? null : characterIsUnknownMaterial;

        for (int i = 0; i < perks.Length; i++)
            perks[i].SetButtonInteractable(isCharacterKnown);

        scrollRect.enabled = isCharacterKnown;

        if(isCharacterKnown)
            unavailableTransition.Deactivate();
        else
            unavailableTransition.Activate();

    }

    // Setup purchase information, based on save data / default(locked), etc.
    public void SetupPurchaseInformation()
    {


        // First pass: every perk starts locked unless it has no dependencies, and any perk already
        // flagged purchased, or reported purchased by GetIsPerkSavedPurchased, is unlocked.
        for (int i = 0; i < perks.Length; i++)
        {
            perks[i].locked = true;
            if (perks[i].dependencies.Length == 0)
                perks[i].locked = false;
            
            if(GetIsPerkSavedPurchased(perks[i]) || perks[i].purchased)
            {
                perks[i].purchased = true;
                perks[i].locked = false;
            }
        }

        // Second pass: a locked perk unlocks when any one of its dependencies is purchased.
        // Purchase flags are not changed in this pass, so the result does not depend on perk
        // order. For example, if B depends on A and A is purchased, B becomes available.
        for (int i = 0; i < perks.Length; i++)
        {
            if(perks[i].locked)
            {
                for (int j = 0; j < perks[i].dependencies.Length; j++)
                {
                    if(perks[i].dependencies[j].purchased)
                    {
                        perks[i].locked = false;
                    }
                }
            }
        }

        // Third pass: every dependency of a purchased perk is unlocked too, so a purchased perk
        // never sits below a locked one.
        for (int i = 0; i < perks.Length; i++)
        {
            if (perks[i].purchased)
            {
                
                for (int j = 0; j < perks[i].dependencies.Length; j++)
                {
                    if(perks[i].dependencies[j].locked)
                    {
                        perks[i].dependencies[j].locked = false;
                    }
                }
            }
        }
    }

    bool GetIsPerkSavedPurchased(Perk perk)
    {
        return false;
    }

    // used when we purchase a perk on our UI

    public void SetCurrentPerkPurchased()
    {
        // With no current perk nothing is bought, but lock states, sprites and line colors are
        // still refreshed.
        if (currentActivePerk)
        {
            currentActivePerk.purchased = true;
            currentActivePerk.locked = false;
            currentActivePerk.ApplyPerkEffects(playerType);
            // Saved right after the purchase so the stored name list includes the new perk.
            SerializePerks();
        }

        // Re-derived so perks depending on the newly purchased one unlock.
        SetupPurchaseInformation();

        for (int i = 0; i < perks.Length; i++)
        {
            perks[i].SetSprite();
        }

        EvaluatePerkLineColors();
    }

    public void EvaluatePerkLineColors()
    {
        // Each perk first sets its own link colors; highlighted lines are then recolored and moved
        // to the end of their sibling list, where Unity UI draws them on top.
        for (int i = 0; i < perks.Length; i++)
            perks[i].EvaluateLinkColors();

        for (int i = 0; i < highlightedLines.Count; i++)
        {
            highlightedLines[i].color = lineColorHightlighted;
            highlightedLines[i].transform.SetAsLastSibling();
        }
    }

    IEnumerator ShowPathToPerk(Perk perk, List<Transform> path)
    {
        // One pooled effect per chain; it stays out until this perk stops being current.
        TriggerStandard pathToTopFX = pathToTopTriggerPool.GetTrigger();
        pathToTopFX.Activate();

        while (currentActivePerk && perk == currentActivePerk)
        {
            int index = 0;

            // Each lap restarts at the first point, the clicked perk, and heads for each point in
            // turn at 15 units per second; MoveTowards returns the target exactly when it is
            // within one step, which is when index advances. A chain of one point leaves the
            // effect sitting on that perk.
            pathToTopFX.transform.position = path[0].position;
            while (currentActivePerk && perk == currentActivePerk && index < path.Count)
            {
                Vector3 pos = Vector3.MoveTowards(pathToTopFX.transform.position, path[index].position, Time.deltaTime * 15f);
                pathToTopFX.transform.position = pos;
                if (pos == path[index].position)
                    index++;

                // wait till next frame
                yield return null;
            }

            // wait till next frame
            yield return null;
        }

        pathToTopFX.Deactivate();
    }

    void CreatePathToTop(Perk fromPerk)
    {
        List<List<Perk>> pathFromPerkToTop = BuildPerkPathToTopFromPerk(fromPerk);
        for (int i = 0; i < pathFromPerkToTop.Count; i++)
        {
            // The last perk of each chain has no dependencies; its independentConnection, when
            // present, continues the line past the chain, so its points are appended to the
            // transform list at the same index and that line is highlighted too.
            Perk independantPerk = pathFromPerkToTop[i][pathFromPerkToTop[i].Count - 1];
            if (independantPerk)
            {
                if (independantPerk.independentConnection != null)
                {
                    if (pathToTopTransforms[i] != null && independantPerk.GetIndependentPathAsTransforms() != null)
                    {
                        pathToTopTransforms[i].AddRange(independantPerk.GetIndependentPathAsTransforms());
                        highlightedLines.Add(independantPerk.independentConnection);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Grows chains breadth-first: each pass extends every chain whose last perk has dependencies,
    /// following dependencies[0] in place and copying the chain into a new one for each further
    /// dependency not already on it. Chains added during a pass are handled in that same pass
    /// because result.Count is re-read. Example: C depends on B and D, B on A: pass one gives [C,B]
    /// and [C,D], pass two [C,B,A], and pass three finds no dependencies and stops.
    /// </summary>
    public List<List<Perk>> BuildPerkPathToTopFromPerk(Perk fromPerk)
    {
        List<List<Perk>> result = new List<List<Perk>>();
        
        List<Perk> currPath = new List<Perk>();
        result.Add(currPath);
        currPath.Add(fromPerk);

        bool shouldStop = false;

        // Rebuilt from scratch with the clicked perk's own transform as the start of the first
        // chain; highlightedLines is emptied for the same reason.
        pathToTopTransforms = new List<List<Transform>>();
        List<Transform> firstPath = new List<Transform>();
        firstPath.Add(fromPerk.transform);
        pathToTopTransforms.Add(firstPath);

        highlightedLines.Clear();

        while (!shouldStop)
        {
            shouldStop = true;
            for (int i = 0; i < result.Count; i++)
            {
                currPath = result[i];
                List<Transform> currPathTransforms = pathToTopTransforms[i];
                if (currPath[currPath.Count - 1].dependencies.Length > 0)
                {
                    shouldStop = false;

                    for (int j = 1; j < currPath[currPath.Count - 1].dependencies.Length; j++)
                    {
                        if (!currPath.Contains(currPath[currPath.Count - 1].dependencies[j]))
                        {
                            highlightedLines.Add(currPath[currPath.Count - 1].dependantConnections[j]);

                            // The copy is taken before the current chain gets the points toward
                            // dependencies[0], so the new chain holds the shared prefix plus only
                            // the points toward dependency j.
                            List<Transform> tempList = new List<Transform>(currPathTransforms);
                            tempList.AddRange(currPath[currPath.Count - 1].GetDependentPathAsTransforms(j));

                            // Moved last so this line draws over the others.
                            currPath[currPath.Count - 1].dependantConnections[j].transform.SetAsLastSibling();

                            pathToTopTransforms.Add(tempList);

                            List<Perk> tempList2 = new List<Perk>(currPath);
                            tempList2.Add(currPath[currPath.Count - 1].dependencies[j]);

                            result.Add(tempList2);
                        }
                    }
                    currPathTransforms.AddRange(currPath[currPath.Count - 1].GetDependentPathAsTransforms(0));
                    currPath[currPath.Count - 1].dependantConnections[0].transform.SetAsLastSibling();

                    highlightedLines.Add(currPath[currPath.Count - 1].dependantConnections[0]);

                    // Appended last, after the branches and the line for index 0 have used the
                    // current last perk.
                    currPath.Add(currPath[currPath.Count - 1].dependencies[0]);
                }
            }
        }

        return result;
    }

    void SerializePerks()
    {
        // Each purchased perk's name is followed by '*', e.g. "A*B*" for two purchases, and an
        // empty string when none.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < perks.Length; i++)
        {
            if(perks[i].purchased)
            {
                sb.Append(perks[i].PerkName);
                sb.Append("*");
            }
        }

        SaveControl.instance.SetPlayerPurchasedPerks(playerType, sb.ToString());
    }

    void DeserializePerks()
    {
        for (int i = 0; i < perks.Length; i++)
        {
            perks[i].purchased = false;
            perks[i].locked = true;
        }
           

        string purchasedPerks = SaveControl.instance.GetPlayerPurchasedPerks(playerType);
        // RemoveEmptyEntries drops the empty piece after the trailing '*'. Names matching no perk
        // are ignored, and each name marks only the first perk with that name.
        string[] splitPerks = purchasedPerks.Split(new char[] { '*' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < splitPerks.Length; i++)
        {
            for (int j = 0; j < perks.Length; j++)
            {
                if(perks[j].PerkName == splitPerks[i])
                {
                    perks[j].purchased = true;
                    perks[j].locked = false;
                    break;
                }
            }
        }
    }

    public int GetTotalPerks()
    {
        return perks.Length;
    }

    public int GetPurchasedPerksCount()
    {
        // Lets callers get a count before the UI has been set up.
        if (!hasInit)
            Init();

        int count = 0;
        foreach (Perk p in perks)
            if (p.purchased)
                count++;
        return count;
    }

    Perk.PerkType[] allPerkTypes;
    public List<Perk> GetPerksForCategory(PerkCategory perkCategory)
    {
        // Results are grouped by perk type in the order Enum.GetValues returns them, and within a
        // type in child order.
        List<Perk> result = new List<Perk>();
        for (int j = 0; j < allPerkTypes.Length; j++)
        {
            if (Perk.GetCategory(allPerkTypes[j]) == perkCategory)
            {
                for (int i = 0; i < perks.Length; i++)
                {
                    if (perks[i].perkType == allPerkTypes[j])
                    {
                        result.Add(perks[i]);
                    }
                }
            }
        }
        return result;
    }

    public int GetCostOfCheapestAvailablePerk()
    {
        // Default stats are ensured before loading, since purchase costs are computed from them.
        SaveControl.instance.SetupDefaultCharacterStatsIfNecessary();
        var stats = SaveControl.instance.LoadPlayerStats(playerType);
        // Returned unchanged when no perk is both unpurchased and unlocked, so callers then see
        // 1000000 rather than a real cost.
        int result = 1000000;

        foreach (var perk in perks)
        {
            if (perk.purchased == false && !perk.locked)
            {
                int cost = perk.GetPurchaseCost(stats);
                if (cost < result)
                {
                    result = cost;
                }
            }
        }

        return result;
    }
}
