/*
 * A barrier variant whose colour and gem count come from the level's shard bucket. SetGemColour
 * parses the colour and tints the model. If the current bucket has no entry for that colour, it
 * copies one from the defaults and saves the bucket. It then takes up to numGemsSpawnMax shards
 * from the matching entry as this crate's gem count, and destroys the crate at once if none
 * remain. On death the crate scatters that many chips of its colour and then runs the normal
 * barrier death.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestructibleGemCrateStateControl : DestructibleBarrierStateControl
{
    public Gem.GemColour gemColour;
    public int numGemsSpawn;
    public int numGemsSpawnMax = 5;
    bool shouldAutoKill;
    public override void KillCharacter(
        MonoBehaviour killerIfKnown = null,
        Vector3 positionOfKiller = new Vector3(),
        SpecialDeathType specialDeathType = SpecialDeathType.None,
        bool informCharacterModel = true)
    {
        // Builds one colour entry per gem; for example, numGemsSpawn 3 gives three entries of the
        // same colour.
        var gemList = new List<Gem.GemColour>();
        for (var i = 0; i < numGemsSpawn; i++)
        {
            gemList.Add(gemColour);
        }
        PickupControl.instance.SpawnGemsAroundPosition(Gem.GemSize.Chip, gemList, characterFieldElement, 2, 0.33f, false);

        // Passes specialDeathType through; the barrier base replaces it with None anyway.
        base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel);
    }
    public void SetNumGemsSpawn(int num) {
        numGemsSpawn = num;
    }

    /// <summary>
    /// Clears the tile and drops the crate from the turn list before destroying both its model and
    /// this component, so it is not evaluated as a character afterwards.
    /// </summary>
    public void SpawnedWithZeroGemsAvailable() {
        Debug.Log("no " + gemColour.ToString() + " shards available, destroying crate");
        characterFieldElement.RemoveObject();

        if (MasterControl.instance.characterTurnList.Contains(this))
        {
            MasterControl.instance.characterTurnList.Remove(this);
        }

        Destroy(characterModelRef.gameObject);
        Destroy(gameObject);
    }

    public void SetGemColour(string col) {
        // Enum.Parse is case-sensitive here and throws for a name that is not a GemColour member.
        Gem.GemColour gc = (Gem.GemColour)System.Enum.Parse(typeof(Gem.GemColour), col);

        gemColour = gc;
        GemCrate crate = characterModelRef as GemCrate;
        // Tinting happens only when the model is a GemCrate; other models keep their look.
        if(crate)
            crate.SetColour(gc);

        PickupControl pickupControl = MasterControl.instance.currLevelControl.GetComponent<PickupControl>();
        if(pickupControl) {
            int bucketCount = 0;
            int numToSpawn = 0;
            bool found = false;
            //first check currentBucket contains the shard for colour of the crate, if not & its recognised then add as per default.
            for (var i = 0; i < pickupControl.currentShardBucket.Count; i++)
            {   
                if(pickupControl.currentShardBucket[i].colour == gc){
                    found = true;
                    break;
                }
            }

            // If the colour is missing from the current bucket, its default amount is copied in;
            // if the defaults lack it too, only an error is logged.
            if(!found){
                //Attempt to find the shard colour in the defaults
                GemSpawn newGem = null;
                for (int i = 0; i < pickupControl.defaultShardBucket.Count; i++)
                {
                    if(pickupControl.defaultShardBucket[i].colour == gc){
                        newGem = new GemSpawn();
                        newGem.colour = gc;
                        newGem.amount = pickupControl.defaultShardBucket[i].amount;
                        pickupControl.currentShardBucket.Add(newGem);
                        Debug.Log("Gem colour: " + gc + " was not found in this level's Current Shard Bucket, was it added later? Adding to Bucket using default values.");
                        break;
                    }
                }

                if(newGem == null){
                    Debug.LogError("Tried to initialise a gem crate with colour: " + gc + ", but no data exists for it in this level's Default Shard Bucket. Please add it.");
                }

                //Might as well save this to avoid the problem, though usually this would be a coding problem best done at development time
                SaveControl.instance.SetLevelControlGemBucket(MasterControl.instance.currLevelControl.levelNameKey, pickupControl.currentShardBucket, false);
            }

            // Takes at most numGemsSpawnMax from the bucket. For example, with an amount of 7 and
            // a max of 5, this crate spawns 5 and leaves 2; the next crate takes 2 and leaves 0; a
            // third gets 0 and is destroyed.
            for (var i = 0; i < pickupControl.currentShardBucket.Count; i++)
            {
                if(pickupControl.currentShardBucket[i].colour == gemColour)
                {
                    bucketCount = pickupControl.currentShardBucket[i].amount;
                    if(bucketCount >= numGemsSpawnMax){
                        numToSpawn = numGemsSpawnMax;
                    }else{
                        numToSpawn = bucketCount;
                    }

                    SetNumGemsSpawn(numToSpawn);
                    bucketCount = (bucketCount -numToSpawn);
                    // Unity defers Destroy until the end of the frame, so the loop below still
                    // writes the bucket amount back after this call.
                    if(numToSpawn == 0){
                        SpawnedWithZeroGemsAvailable();
                    }

                    // Writes the reduced amount back, so crates initialised later draw from what
                    // is left.
                    pickupControl.currentShardBucket[i].amount = bucketCount;
                }
            }
        }else{
            Debug.LogError("No pickupControl found on level, can't initialise gem crates");
        }

    }
}
