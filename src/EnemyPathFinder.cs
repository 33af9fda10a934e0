/*
 * Plans a move for a grid-based enemy character as a list of FieldElement tiles that starts at the
 * character's own tile. Each Generate method fills the shared paths list with candidate paths,
 * usually one per step direction and two per direction in the ranged planner.
 * GenerateBestPathFromDirection or GeneratePotentialMovementStraightLines builds these candidates,
 * and a rule then picks one: killing the player, reaching health, attacking best, fleeing, or
 * taking the longest or most central path. Candidates only cross tiles that hold a hostile
 * character or a collectible, and they chain collectibles of a single type. The chosen list is
 * usually trimmed by CleanupPathPerSettings and returned as the same object held in paths, so the
 * next call's ResetPaths clears it. GenerateMove sets characterFieldElement and dispatches by
 * attack ability and weapon; several other planners read that field without refreshing it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyPathFinder : MonoBehaviour
{
    /// <summary>
    /// When true, each greedy step in GenerateBestPathFromDirection may swap the top-ranked
    /// candidate for a lower-ranked one adjacent to it, so the path zigzags through a cluster
    /// instead of going where the ranking points.
    /// </summary>
    public bool useWindingPath;

    /// <summary>
    /// Found once in Awake; the path builders read grid bounds and elements through it.
    /// </summary>
    protected GameField gameFieldRef;

    /// <summary>
    /// Read only by GenerateMoveMelee, which goes for health pickups when this is set and the
    /// character's health is 4 or less.
    /// </summary>
    public bool lookForHealthWhenPossible = true;
    /// <summary>
    /// With limitRange on, the builders stop once a path holds rangeLimit elements, start tile
    /// included: a rangeLimit of 5 allows at most four moves, though a first step is taken before
    /// any check.
    /// </summary>
    public bool limitRange = true;
    public int rangeLimit = 5;
    /// <summary>
    /// Lets CleanupPathPerSettings drop a final tile that holds a character, so a path aimed at a
    /// hostile ends beside it rather than on it.
    /// </summary>
    public bool removeCharactersFromPath = true;
    /// <summary>
    /// Lets ClipPathForNoAIWalkFinish trim trailing noAIWalkFinish tiles from the paths the
    /// builders return.
    /// </summary>
    public bool respectNoAIFinish = true;
    /// <summary>
    /// The tile the character stands on, used as the first element of every built path.
    /// GenerateMove, GenerateMoveLongest, GenerateMoveToTaggedElement and GenerateMoveToCenter
    /// refresh it; other entry points use whatever value it last held.
    /// </summary>
    protected FieldElement characterFieldElement;
    /// <summary>
    /// Decides what GenerateMoveMelee and GenerateMoveAdjacentFriendly return when no earlier rule
    /// picked a path: the longest candidate, or the one whose end is nearest a hostile.
    /// </summary>
    public enum DefaultFallback
    {
        ClosestToPlayer,
        LongestPath,
    }
    public DefaultFallback defaultFallback;

    /// <summary>
    /// Orders candidate tiles by squared distance to the nearest hostile's model position: nearest
    /// first when sortClosestToHostiles is true, farthest first otherwise.
    /// </summary>
    class SortDistanceFromHostiles : IComparer<FieldElement>
    {
        private List<CharacterStateControl> hostiles;
        public bool sortClosestToHostiles;

        public SortDistanceFromHostiles(List<CharacterStateControl> hostiles)
        {
            this.hostiles = hostiles;
        }

        #region IComparer implementation
        /// <summary>
        /// Each call rescans every hostile for both tiles, so one comparison costs 2h distance
        /// checks for h hostiles. With no hostiles both minima stay float.MaxValue and every pair
        /// compares equal.
        /// </summary>
        int IComparer<FieldElement>.Compare(FieldElement elementA, FieldElement elementB)
        {
            float closestDistance = float.MaxValue;
            float closestB = float.MaxValue;

            for (int i = 0; i < hostiles.Count; i++)
            {
                float distToCharacterA = (hostiles[i].characterModelRef.transform.position - elementA.GetLocator().position).sqrMagnitude;
                if (distToCharacterA < closestDistance)
                {
                    closestDistance = distToCharacterA;
                }

                float distToCharacterB = (hostiles[i].characterModelRef.transform.position - elementB.GetLocator().position).sqrMagnitude;
                if (distToCharacterB < closestB)
                {
                    closestB = distToCharacterB;
                }
            }

            // Example: nearest squared distances 4 for A and 9 for B return -1 here, which puts A
            // first; with the flag off the same inputs return 1, which puts B first. List.Sort is
            // not stable, so tied tiles can come out in any order.
            if (sortClosestToHostiles)
            {
                if (closestDistance < closestB)
                {
                    return -1;
                }
                else if (closestDistance == closestB)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (closestDistance < closestB)
                {
                    return 1;
                }
                else if (closestDistance == closestB)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Maps a grid position to the neighbour one step away. Callers in this class pass the column
    /// value first and read it back from outCol.
    /// </summary>
    protected delegate void MoveOneStep(int col, int row, out int outCol, out int outRow);
    /// <summary>
    /// The direction GeneratePotentialMovementStraightLines walks in. Its caller sets it before
    /// each walk, and AttemptDirectionSwitch replaces it when the walk turns.
    /// </summary>
    private MoveOneStep currentMovement;
    /// <summary>
    /// The eight neighbour steps in a fixed order. IndexOfCurrentDirectionDelegate returns an index
    /// into this order, and planners that add one path per delegate rely on paths lining up with
    /// it.
    /// </summary>
    protected MoveOneStep[] movementDelegates;
    /// <summary>
    /// Candidate paths from the last planning call, in the order of movementDelegates: one per
    /// direction, or two per direction in GenerateMoveRanged.
    /// </summary>
    protected List<List<FieldElement>> paths;

    protected CharacterStateControl enemyStateControl;

    /// <summary>
    /// Collectible types that GenerateBestPathFromDirection refuses as a first step.
    /// </summary>
    protected CollectibleType[] avoidTheseCollectibles;

    /// <summary>
    /// Requires a CharacterStateControl on the same GameObject, because its race and type are read
    /// here.
    /// </summary>
    void Awake()
    {
        gameFieldRef = FindObjectOfType<GameField>();

        // Orthogonal steps come first, then diagonals. Reordering changes which direction wins
        // ties in every planner that keeps the first best index.
        movementDelegates = new MoveOneStep[] {
            MoveForward,
            MoveBackward,
            MoveLeft,
            MoveRight,
            MoveForwardLeft,
            MoveForwardRight,
            MoveBackwardLeft,
            MoveBackwardRight
        };

        paths = new List<List<FieldElement>>();

        enemyStateControl = this.GetComponent<CharacterStateControl>();

        // Terror characters other than MadDog will not start a chain on Nitrium; every other
        // character avoids nothing.
        if (enemyStateControl.characterRace == CharacterRace.Terror && enemyStateControl.characterType != CharacterType.MadDog)
        {
            avoidTheseCollectibles = new CollectibleType[] { CollectibleType.Nitrium };
        }
        else
        {
            avoidTheseCollectibles = new CollectibleType[0];
        }
    }

    /// <summary>
    /// A character that cannot move gets an empty path. One that can attack plans by weapon: null
    /// or melee goes through GenerateMoveMelee and ranged through GenerateMoveRanged. One that
    /// cannot attack plans a flee through GenerateMoveTerror.
    /// </summary>
    public virtual List<FieldElement> GenerateMove()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        // Refreshed here so that every planner below builds from the current tile.
        characterFieldElement = enemyStateControl.characterFieldElement;

        if (enemyStateControl.persistentStateControl.CanAttack())
        {
            if (enemyStateControl.weapon == null || enemyStateControl.weapon is WeaponMelee)
            {
                return GenerateMoveMelee();

            }
            else if (enemyStateControl.weapon is WeaponRanged)
            {
                return GenerateMoveRanged();
            }

            // A weapon that is neither melee nor ranged yields no move.
            return new List<FieldElement>();
        }
        else
        {
            return GenerateMoveTerror();
        }
    }

    /// <summary>
    /// Clears each candidate list and then the outer list. Returned paths are often these same list
    /// objects, so a caller that keeps a path past the next planning call has to copy it first.
    /// </summary>
    protected void ResetPaths()
    {
        if (paths != null)
        {
            for (int i = 0; i < paths.Count; i++)
            {
                if (paths[i] != null)
                {
                    paths[i].Clear();
                }
            }
        }

        paths.Clear();
    }

    /// <summary>
    /// Flee planner: it builds one straight-line walk per direction and returns the one whose end
    /// lies farthest from its nearest hostile, trimmed by CleanupPathPerSettings.
    /// </summary>
    public List<FieldElement> GenerateMoveTerror()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        ResetPaths();

        // A burning character may path over burning tiles. isValidPos only refuses fire for Terror
        // characters whose fireResistance is not 1 and who are not already burning.
        bool characterOnFire = enemyStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Fire) || enemyStateControl.characterFieldElement.IsOnFire();

        // currentMovement has to be set before each straight-line walk, because the walk reads it
        // and may change it.
        for (int i = 0; i < movementDelegates.Length; i++)
        {
            currentMovement = movementDelegates[i];

            paths.Add(GeneratePotentialMovementStraightLines(true, characterOnFire));
        }

        int bestPath = 0;
        float value1 = 0;

        int bestClosestPath = 0;
        float value2 = 0;

        // Only the first out value, the index of the path ending farthest from hostiles, is used
        // here.
        PathInRelationToPlayer(out bestPath, out value1, out bestClosestPath, out value2);

        return CleanupPathPerSettings(paths[bestPath]);
    }

    /// <summary>
    /// Logic for chosing best path for a melee character, prioritises lethal attacks on the player, then health pickups when low on health.
    /// </summary>
    /// <returns>Path to be taken.</returns>
    public List<FieldElement> GenerateMoveMelee()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        ResetPaths();

        bool characterOnFire = enemyStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Fire) || enemyStateControl.characterFieldElement.IsOnFire();

        // Each direction gets a greedy chain that heads toward hostiles.
        for (int i = 0; i < movementDelegates.Length; i++)
        {
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], characterOnFire));
        }

        // First rule: a path ending on a Player wins at once if its selection attack strength is
        // at least that player's current health. Directions are checked in movementDelegates
        // order.
        for (int i = 0; i < paths.Count; i++)
        {
            if (paths[i].Count > 1)
            {
                List<FieldElement> path = paths[i];
                Player playerInPath = GetPlayerInPath(path);
                if (playerInPath)
                {
                    if (CalculatePathDamage(path) >= playerInPath.characterStateControl.currHealth)
                    {
                        return CleanupPathPerSettings(paths[i]);
                    }
                }
            }
        }

        // The second rule applies at 4 health or less with lookForHealthWhenPossible set. Example:
        // a chain with two Health pickups is taken at once; a chain with one pickup is taken only
        // if it also ends on a hostile; otherwise the best attack path is tried.
        if (enemyStateControl.currHealth <= 4 && lookForHealthWhenPossible)
        {
            //Only add immediately if we have two or more spots before pickup - that way when the block is on top we look for hostiles before going back for a pickup
            int numSpacesInPath = 0;
            // numSpacesInPath receives the count of Health collectibles on the chosen path, not
            // the path's length.
            int indexOfPath = PathWithHighestHealth(out numSpacesInPath);
            if (numSpacesInPath >= 2)
            {
                //prioritise descent health > goto hostile
                return CleanupPathPerSettings(paths[indexOfPath]);
            }

            if (numSpacesInPath > 0)
            {
                if (GetHostileInPath(paths[indexOfPath]))
                {
                    return CleanupPathPerSettings(paths[indexOfPath]);
                }
            }

            // If no path ends on a hostile, control falls through to the default rule below.
            int bestAttackScoreIndex = 0;
            if (PathWithBestAttackScore(out bestAttackScoreIndex))
            {
                return CleanupPathPerSettings(paths[bestAttackScoreIndex]);//goto hostile if we can get to 
            }
        }
        else
        {
            int bestAttackScoreIndex = 0;
            if (PathWithBestAttackScore(out bestAttackScoreIndex))
            {
                return CleanupPathPerSettings(paths[bestAttackScoreIndex]);//goto hostile if we can get to 
            }
        }

        // Fallback used when no rule above picked a path.
        if (defaultFallback == DefaultFallback.LongestPath)
        {
            return GetLongestPathFromList();
        }

        int bestPath = 0;
        float value1 = 0;

        int bestClosestPath = 0;
        float value2 = 0;

        // Only the closest-end index is used here, so the character moves toward the nearest
        // hostile.
        PathInRelationToPlayer(out bestPath, out value1, out bestClosestPath, out value2);

        return CleanupPathPerSettings(paths[bestClosestPath]);
    }

    /// <summary>
    /// Builds chains whose candidates sort farthest from hostiles first. It then takes the last
    /// path that PathWithFriendly accepts, or falls back the same way GenerateMoveMelee does.
    /// </summary>
    public List<FieldElement> GenerateMoveAdjacentFriendly()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }
        
        ResetPaths();

        for (int i = 0; i < movementDelegates.Length; i++)
        {
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], false, false));
        }

        int bestAdjacentFriendness = 0;
        // The race passed is this character's own, so GetFriendlyInPath's race test always holds
        // here and only hostility decides.
        if (PathWithFriendly(out bestAdjacentFriendness, enemyStateControl.characterRace))
        {
            return CleanupPathPerSettings(paths[bestAdjacentFriendness]);
        }
        else
        {
            if (defaultFallback == DefaultFallback.LongestPath)
            {
                return GetLongestPathFromList();
            }

            int bestPath = 0;
            float value1 = 0;

            int bestClosestPath = 0;
            float value2 = 0;
            PathInRelationToPlayer(out bestPath, out value1, out bestClosestPath, out value2);

            return CleanupPathPerSettings(paths[bestClosestPath]);
        }
    }

    /// <summary>
    /// Ties go to the lowest index because the comparison is strict, and if every path is empty
    /// paths[0] is returned. Example: lengths 1, 3, 3 choose index 1.
    /// </summary>
    protected List<FieldElement> GetLongestPathFromList()
    {
        //Default path if no path is found, return longest path to get as close as possible to target.
        int indexOfLongest = 0;
        int lengthOfLongest = 0;
        for (int i = 0; i < paths.Count; i++)
        {
            if (paths[i].Count > lengthOfLongest)
            {
                lengthOfLongest = paths[i].Count;
                indexOfLongest = i;
            }
        }

        return CleanupPathPerSettings(paths[indexOfLongest]);
    }

    /// <summary>
    /// First we move to within distance of an attack using the best path solution. The path will also be informed by if the final position path has a path from there to complete.
    /// </summary>
    /// <returns>Path to follow.</returns>
    public List<FieldElement> GenerateMoveRanged()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        if (enemyStateControl.weapon == null)
        {
            Debug.LogError("Attempting to generate ranged movement without a weapon... This isn't currently supported");
            return new List<FieldElement>();
        }

        ResetPaths();

        // Each direction is searched twice toward hostiles, once as if on fire and once not, as
        // the ortho-diagonal and zombot movers do. That gives 16 paths, and the paths index runs
        // over all 16.
        for (int i = 0; i < movementDelegates.Length; i++)
        {
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], true));
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], false));
        }

        // bestPath stays -1 until some trimmed path ends on a tile from which a hostile is in
        // range.
        int bestPath = -1;
        float bestScore = 0;

        // Walks the paths from last to first. For each one it finds the tile from which the
        // reported hostile distance is largest, trims the path to end there, and rechecks that end
        // as a candidate.
        for (int i = paths.Count - 1; i > -1; i--)
        {
            List<FieldElement> currentPath = paths[i];

            int indexOfWorkablePath = -1;
            float storedClosestValue = -1;
            //Get a path to a hostile from any spot in this path.
            for (int j = currentPath.Count - 1; j > -1; j--)
            {
                CharacterStateControl enemyToAttack;
                float distToHostile;

                // ClosestHostileInRange is asked about each tile of the path in turn; a null
                // result means that tile gives no target.
                enemyToAttack = enemyStateControl.characterVision.ClosestHostileInRange(out distToHostile, currentPath[j]);
                if (enemyToAttack != null)
                {
                    // The strict comparison, scanning from the end, means a tie keeps the later
                    // tile. storedClosestValue starts at -1, so the first hit always registers.
                    if (distToHostile > storedClosestValue)
                    {
                        storedClosestValue = distToHostile;
                        indexOfWorkablePath = j;
                    }
                }
            }

            // Only interior tiles qualify: index 0 is the current tile and the last index leaves
            // nothing to trim, so such paths never become candidates here.
            if (indexOfWorkablePath > 0 && indexOfWorkablePath < currentPath.Count - 1)
            {
                if (currentPath.Count > 1)
                {
                    // Example: a 5-tile path whose best tile is index 2 gives attackExtension 3,
                    // and RemoveRange(3, 2) removes indices 3 and 4, leaving tiles 0 to 2.
                    int attackExtension = currentPath.Count - indexOfWorkablePath;
                    currentPath.RemoveRange(indexOfWorkablePath + 1, attackExtension - 1);//+1 here because we want path to be the space to attack from so don't need to extend
                    paths[i] = currentPath;

                    float bestHostilePathScore;
                    // The trimmed end is checked again. bestScore keeps its starting value of 0 in
                    // this loop, so any positive distance replaces the earlier choice and the
                    // lowest qualifying index is the one kept.
                    CharacterStateControl enemyToAttack = enemyStateControl.characterVision.ClosestHostileInRange(out bestHostilePathScore, currentPath[currentPath.Count - 1]);
                    if (enemyToAttack != null)
                    {
                        if (bestHostilePathScore > bestScore || bestPath == -1)
                        {
                            bestPath = i;
                        }
                    }
                }
            }
        }

        if (bestPath > -1)
        {
            return CleanupPathPerSettings(paths[bestPath]);
        }

        // With no candidate, the longest path is used; some lists may already have been shortened
        // by the trimming above.
        return GetLongestPathFromList();
    }

    /// <summary>
    /// Selects the path direction with the longest path.
    /// </summary>
    /// <returns>Selected path based on lenth.</returns>
    public List<FieldElement> GenerateMoveLongest()
    {
        //Returns the longest unblocked path

        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        characterFieldElement = enemyStateControl.characterFieldElement;

        ResetPaths();

        for (int i = 0; i < movementDelegates.Length; i++)
        {
            // Chains head toward hostiles with characterOnFire false, so burning tiles are refused
            // for Terror characters whose fireResistance is not 1.
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], false));
        }

        return GetLongestPathFromList();
    }

    /// <summary>
    /// Returns the prefix of the first direction's chain, in movementDelegates order, that reaches
    /// a tile tagged tag, ending on that tile. The result is a new list from GetRange; it does not
    /// go through CleanupPathPerSettings and is not held in paths.
    /// </summary>
    public List<FieldElement> GenerateMoveToTaggedElement(string tag, bool includeOnlyEmptyTiles)
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        // With includeOnlyEmptyTiles set, this filter passes only tiles whose GetCollectible()
        // result tests true; otherwise it passes every tile.
        GameField.IsValidFieldElement isValidIfOnlyEmpty = delegate (FieldElement test)
        {
            if (includeOnlyEmptyTiles)
            {
                if (test.GetCollectible())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
            
        };

        List<FieldElement> elementsWithTag = GameField.instance.GetAllFieldElementsWithTag(tag, isValidIfOnlyEmpty);

        // With no tagged tile there is no move, and paths is left as it was.
        if (elementsWithTag.Count == 0)
        {
            return new List<FieldElement>();
        }

        characterFieldElement = enemyStateControl.characterFieldElement;

        ResetPaths();

        for (int i = 0; i < movementDelegates.Length; i++)
        {
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], false));
        }

        for (int i = 0; i < paths.Count; i++)
        {
            for (int j = 0; j < paths[i].Count; j++)
            {
                // List.Contains makes this a linear scan of the tagged tiles for each path tile.
                // Index 0 is the start tile, so if that tile is tagged, the first path's
                // single-tile prefix is returned.
                if (elementsWithTag.Contains(paths[i][j]))
                {
                    return paths[i].GetRange(0, j + 1);
                }
            }
        }

        return new List<FieldElement>();
    }

    public List<FieldElement> GenerateMoveToCenter()
    {
        //Returns the path with the closest end point to the center of the board
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        characterFieldElement = enemyStateControl.characterFieldElement;

        ResetPaths();

        for (int i = 0; i < movementDelegates.Length; i++)
        {
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], false));
        }

        int indexOfClosest = 0;
        float currentLowestValue = float.MaxValue;

        // Distances are measured to GameField.instance's transform position. Empty paths are
        // skipped, ties keep the lower index, and if every path is empty paths[0] is returned.
        Vector3 targetPos = GameField.instance.transform.position;

        for (int i = 0; i < paths.Count; i++)
        {
            if (paths[i].Count > 0)
            {
                float distance = Vector3.SqrMagnitude(paths[i][paths[i].Count - 1].GetLocator().position - targetPos);
                if (distance < currentLowestValue)
                {
                    currentLowestValue = distance;
                    indexOfClosest = i;
                }
            }
        }

        return CleanupPathPerSettings(paths[indexOfClosest]);
    }

    /// <summary>
    /// Prefers the straight-line walk in the direction the model faces, then any other direction in
    /// the order Utilities.RandomIntArray gives. characterFieldElement is not refreshed here, so it
    /// must already hold the current tile.
    /// </summary>
    public List<FieldElement> GenerateMoveCurrentDirection()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        ResetPaths();

        int myDirectionIndex;

        bool characterOnFire = enemyStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Fire) || enemyStateControl.characterFieldElement.IsOnFire();

        for (int i = 0; i < movementDelegates.Length; i++)
        {
            currentMovement = movementDelegates[i];

            // With prioritizePlayerPath false, a turn that finds both a matching collectible and a
            // Player takes the collectible direction.
            paths.Add(GeneratePotentialMovementStraightLines(false, characterOnFire));

            // The cleanup changes paths[i] in place, so dropping its return value loses nothing.
            CleanupPathPerSettings(paths[i]);
        }

        // This index is valid because paths holds exactly one path per delegate, in delegate
        // order.
        myDirectionIndex = IndexOfCurrentDirectionDelegate();
        if (paths[myDirectionIndex].Count > 1)
        {
            return paths[myDirectionIndex];
        }

        //We don't have paths that work in our general ideal direction, so move in any direction
        int[] randomIndexOrder = Utilities.RandomIntArray(paths.Count);
        // A one-element path is only the start tile, so Count > 1 means at least one step.
        for (int i = 0; i < randomIndexOrder.Length; i++)
        {
            if (paths[randomIndexOrder[i]].Count > 1)
            {
                return paths[randomIndexOrder[i]];
            }
        }

        // If no direction can step, the faced direction's path is returned anyway; it may be only
        // the start tile, or empty after clipping.
        return paths[myDirectionIndex];
    }

    /// <summary>
    /// One-element paths are skipped because their only tile is the start tile.
    /// </summary>
    private Player GetPlayerInPath(List<FieldElement> path)
    {
        if (path.Count > 1)
        {
            //Check if end is Player
            FieldElementObject endObject = path[path.Count - 1].GetObject();
            if (endObject)
            {
                if (endObject is Player)
                {
                    return endObject as Player;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The end tile must hold a Character that this character considers hostile.
    /// </summary>
    private CharacterStateControl GetHostileInPath(List<FieldElement> path)
    {
        if (path.Count > 1)
        {
            //Check if end is hostile
            FieldElementObject endObject = path[path.Count - 1].GetObject();
            if (endObject)
            {
                if (endObject is Character)
                {
                    Character characterAtEnd = endObject as Character;
                    if (enemyStateControl.IsHostile(characterAtEnd.characterStateControl))
                    {
                        return characterAtEnd.characterStateControl;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the end character when it is not hostile. The race test compares this character's
    /// own race with race, not the race of the character found.
    /// </summary>
    private CharacterStateControl GetFriendlyInPath(List<FieldElement> path, CharacterRace race)
    {
        if (path.Count > 1)
        {
            //Check if end is friendly
            FieldElementObject endObject = path[path.Count - 1].GetObject();
            if (endObject)
            {
                if (endObject is Character)
                {
                    Character characterAtEnd = endObject as Character;
                    if (!enemyStateControl.IsHostile(characterAtEnd.characterStateControl) && enemyStateControl.characterRace == race)
                    {
                        return characterAtEnd.characterStateControl;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The attack strength that CalculateSelectionAttackStrength gives for the whole path.
    /// </summary>
    private int CalculatePathDamage(List<FieldElement> path)
    {
        int result = enemyStateControl.CalculateSelectionAttackStrength(path);

        return result;
    }

    /// <summary>
    /// Counts Health collectibles on each path and returns the index with the most, setting
    /// bestHealth to that count. Ties keep the lower index, and with no Health anywhere it returns
    /// 0 with bestHealth 0. Example: counts 0, 2, 2 give index 1 and bestHealth 2.
    /// </summary>
    protected int PathWithHighestHealth(out int bestHealth)
    {
        bestHealth = 0;

        int indexWithBestHealth = 0;

        for (int i = 0; i < paths.Count; i++)
        {
            int total = 0;
            List<FieldElement> currentPath = paths[i];
            for (int j = 0; j < currentPath.Count; j++)
            {
                FieldElementObject currentObject = currentPath[j].GetObject();
                if (currentObject)
                {
                    if (currentObject is Collectible)
                    {
                        if (((Collectible)currentObject).type == CollectibleType.Health)
                        {
                            total++;
                        }
                    }
                }
            }

            if (total > bestHealth)
            {
                indexWithBestHealth = i;
                bestHealth = total;
            }
        }

        return indexWithBestHealth;
    }

    /// <summary>
    /// Scores each path's end tile by its distance to the nearest active hostile and returns the
    /// indexes of the highest and lowest scores. Distances are compared squared and square-rooted
    /// only at the end, since the ordering is the same.
    /// </summary>
    protected void PathInRelationToPlayer(out int furthestPathIndex, out float furthestPathValue,
        out int closestPathIndex, out float closestPathValue)
    {
        List<CharacterStateControl> activeHostileCharacters = MasterControl.instance.GetActiveHostileCharacters(enemyStateControl);

        bool initialised = false;

        furthestPathValue = 0;
        furthestPathIndex = 0;

        closestPathIndex = 0;
        closestPathValue = 0;

        for (int i = 0; i < paths.Count; i++)
        {
            List<FieldElement> currentPath = paths[i];
            if (currentPath.Count > 0)
            {
                //If the path is only one element and it is to us.. don't count it
                bool isCurrentPathCurrentPosition = currentPath.Count == 1 && currentPath[0].GetCharacter() == enemyStateControl.characterModelRef;

                // A path that is only the start tile with this character on it stays out of both
                // scores, so staying put is not chosen while any other non-empty path exists.
                if (!isCurrentPathCurrentPosition)
                {
                    Vector3 costFunctionPosition;
                    costFunctionPosition = currentPath[currentPath.Count - 1].GetLocator().position;

                    float closestDistance = float.MaxValue;
                    // With no hostiles, every end scores float.MaxValue and both indexes land on
                    // the first qualifying path.
                    for (int j = 0; j < activeHostileCharacters.Count; j++)
                    {
                        float distance = (activeHostileCharacters[j].characterModelRef.transform.position - costFunctionPosition).sqrMagnitude;
                        if (distance < closestDistance)
                        {
                            closestDistance = distance;
                        }
                    }

                    // The first qualifying path seeds both results, so the starting zeros never
                    // win by default; later ties keep the earlier index.
                    if (!initialised)
                    {
                        furthestPathIndex = i;
                        closestPathIndex = i;
                        furthestPathValue = closestDistance;
                        closestPathValue = closestDistance;
                        initialised = true;
                    }

                    if (closestDistance > furthestPathValue)
                    {
                        furthestPathValue = closestDistance;
                        furthestPathIndex = i;
                    }

                    if (closestDistance < closestPathValue)
                    {
                        closestPathValue = closestDistance;
                        closestPathIndex = i;
                    }
                }
            }
        }

        // Example: squared distances 9 and 25 report closestPathValue 3 and furthestPathValue 5.
        // If no path qualifies, both indexes and both values stay 0.
        furthestPathValue = Mathf.Sqrt(furthestPathValue);
        closestPathValue = Mathf.Sqrt(closestPathValue);
    }

    /// <summary>
    /// Returns whether any path ends on a hostile, and sets index to the one with the highest
    /// attack strength. bestAttackScore starts at 0 and the comparison is strict, so if every
    /// hostile path scores 0 or less, index stays 0 while the method still returns true.
    /// </summary>
    private bool PathWithBestAttackScore(out int index)
    {
        bool foundHostilePath = false;

        index = 0;
        int bestAttackScore = 0;
        for (int i = 0; i < paths.Count; i++)
        {
            if (GetHostileInPath(paths[i]))
            {
                foundHostilePath = true;
                int attackScore = CalculatePathDamage(paths[i]);
                if (attackScore > bestAttackScore)
                {
                    bestAttackScore = attackScore;
                    index = i;
                }
            }
        }

        return foundHostilePath;
    }

    /// <summary>
    /// The last path that ends on a qualifying friendly wins; there is no scoring.
    /// </summary>
    private bool PathWithFriendly(out int index, CharacterRace race)
    {
        bool foundHostilePath = false;

        index = 0;
        for (int i = 0; i < paths.Count; i++)
        {
            if (GetFriendlyInPath(paths[i], race))
            {
                foundHostilePath = true;
                index = i;
            }
        }

        return foundHostilePath;
    }

    /// <summary>
    /// Returns the prefix up to and including the last tile from which a hostile is in range,
    /// passing each tile's index as bonusRange. Example: hits at indexes 1 and 3 of a 5-tile path
    /// give a 4-tile prefix.
    /// </summary>
    private bool PathInRangeOfEnemy(List<FieldElement> sourcePath, ref List<FieldElement> finalPath)
    {
        //We want to save the longest path and return that

        int stopSpot = -1;

        for (int i = 0; i < sourcePath.Count; i++)
        {
            if (FieldElementInRangeOfEnemy(sourcePath[i], i))
            {
                stopSpot = i;
            }
        }

        if (stopSpot == -1)
        {
            return false;
        }

        finalPath = sourcePath.GetRange(0, stopSpot + 1);

        return true;
    }

    /// <summary>
    /// The call inside the loop does not depend on i, so the result is AnyHostileInRange's answer
    /// when there is at least one active hostile and false when there are none.
    /// </summary>
    private bool FieldElementInRangeOfEnemy(FieldElement whichElement, int bonusRange)
    {
        List<CharacterStateControl> activeHostileCharacters = MasterControl.instance.GetActiveHostileCharacters(enemyStateControl);

        for (int i = 0; i < activeHostileCharacters.Count; i++)
        {
            if (enemyStateControl.characterVision.AnyHostileInRange(whichElement, bonusRange))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Forward and backward change the row by one, left and right change the column, and diagonals
    /// change both. IndexOfCurrentDirectionDelegate maps column to world x and row to world z.
    /// </summary>
    protected void MoveForward(int col, int row, out int outCol, out int outRow)
    {
        outCol = col;
        outRow = row + 1;
    }
    protected void MoveBackward(int col, int row, out int outCol, out int outRow)
    {
        outCol = col;
        outRow = row - 1;
    }

    protected void MoveLeft(int col, int row, out int outCol, out int outRow)
    {
        outCol = col - 1;
        outRow = row;
    }
    protected void MoveRight(int col, int row, out int outCol, out int outRow)
    {
        outCol = col + 1;
        outRow = row;
    }
    protected void MoveForwardLeft(int col, int row, out int outCol, out int outRow)
    {
        outCol = col - 1;
        outRow = row + 1;
    }

    protected void MoveForwardRight(int col, int row, out int outCol, out int outRow)
    {
        outCol = col + 1;
        outRow = row + 1;
    }

    protected void MoveBackwardLeft(int col, int row, out int outCol, out int outRow)
    {
        outCol = col - 1;
        outRow = row - 1;
    }

    protected void MoveBackwardRight(int col, int row, out int outCol, out int outRow)
    {
        outCol = col + 1;
        outRow = row - 1;
    }

    /// <summary>
    /// Greedy chain builder. The first step goes in currentMovementStep's direction and must land
    /// either on a hostile, which ends the path, or on a collectible whose type is not avoided.
    /// After that, each step may go to any neighbour holding a hostile (unless avoidHostiles is
    /// set) or a collectible of the first step's type, ranked by distance to the nearest hostile.
    /// The chain ends on reaching a character, hitting rangeLimit, running out of candidates, or
    /// after cols × rows steps.
    /// </summary>
    protected List<FieldElement> GenerateBestPathFromDirection(MoveOneStep currentMovementStep, bool characterOnFire, bool moveTowardsPlayer = true, bool avoidHostiles = false)
    {
        List<FieldElement> currentPath = new List<FieldElement>();
        currentPath.Add(characterFieldElement);

        // currentRow holds the column index and currentCol the row index, matching the
        // column-first order that MoveOneStep and isValidPos take.
        int currentRow = characterFieldElement.FieldElementCol;
        int currentCol = characterFieldElement.FieldElementRow;

        int controlRow, controlCol;
        currentMovementStep(currentRow, currentCol, out controlRow, out controlCol);

        CollectibleType pickupType = CollectibleType.Health;
        Collectible collectible = null;
        Character hostileCharacter = null;
        FieldElement selectedElement = null;

        List<FieldElement> potentialMoves = new List<FieldElement>();

        SortDistanceFromHostiles sorter = new SortDistanceFromHostiles(MasterControl.instance.GetActiveHostileCharacters(enemyStateControl));

        // An invalid first step returns only the start tile, without clipping.
        bool controlSelectionValid = isValidPos(controlRow, controlCol, currentPath, out hostileCharacter, out collectible, characterOnFire);
        // Later steps accept only the first step's collectible type, so this check is enough to
        // keep avoided types out of the whole chain.
        if (collectible != null)
        {
            if (AvoidType(collectible.type))
            {
                controlSelectionValid = false;
            }
        }

        if (controlSelectionValid)
        {
            selectedElement = gameFieldRef.GetElement(controlRow, controlCol);

            currentRow = controlRow;
            currentCol = controlCol;

            currentPath.Add(selectedElement);

            // A hostile on the first step ends the path even when avoidHostiles is set.
            if (hostileCharacter != null)
            {
                ClipPathForNoAIWalkFinish(currentPath);
                return currentPath;
            }
            else if (collectible != null)
            {
                pickupType = collectible.type;
            }
            else
            {
                Debug.LogError("Look into why we ended up here, had a null hostile and collectible for generate path logic!");
                ClipPathForNoAIWalkFinish(currentPath);
                return currentPath;
            }
        }
        else
        {
            return currentPath;
        }

        // Caps the loop at one step per grid cell. Each step adds a tile not already in the path,
        // so the chain cannot need more steps than that.
        int searchOverflowCounter = gameFieldRef.GameFieldCols * gameFieldRef.GameFieldRows;

        while (controlSelectionValid)
        {
            searchOverflowCounter--;
            if (searchOverflowCounter <= 0)
            {
                Debug.LogWarning("Over " + searchOverflowCounter + " moves made through grid without finding complete path..");
                ClipPathForNoAIWalkFinish(currentPath);
                return currentPath;
            }

            potentialMoves.Clear();

            for (int i = 0; i < movementDelegates.Length; i++)
            {
                // Neighbours are searched around the last added tile, not only in the starting
                // direction.
                movementDelegates[i](currentRow, currentCol, out controlRow, out controlCol);

                if (isValidPos(controlRow, controlCol, currentPath, out hostileCharacter, out collectible, characterOnFire))
                {
                    selectedElement = gameFieldRef.GetElement(controlRow, controlCol);

                    // Hostile neighbours are always candidates unless avoidHostiles is set;
                    // collectibles count only when they match pickupType.
                    if (hostileCharacter != null && !avoidHostiles)
                    {
                        potentialMoves.Add(selectedElement);
                    }
                    else if (collectible != null)
                    {
                        if (collectible.type == pickupType)
                        {
                            potentialMoves.Add(selectedElement);
                        }
                    }
                }
            }

            if (potentialMoves.Count > 0)
            {
                // Example: candidates whose nearest hostiles are at squared distances 2, 8 and 18
                // sort as 2, 8, 18 when moving toward the player and as 18, 8, 2 when moving away.
                sorter.sortClosestToHostiles = moveTowardsPlayer;

                potentialMoves.Sort(sorter);

                selectedElement = potentialMoves[0];

                // Scans from the worst-ranked candidate down to index 1 and takes the first one
                // adjacent to the top candidate; if none is adjacent, the top candidate stays.
                if (useWindingPath)
                {
                    for (int i = potentialMoves.Count - 1; i > 0; i--)
                    {
                        if (AreElementsConnected(selectedElement, potentialMoves[i]))
                        {
                            selectedElement = potentialMoves[i];
                            break;
                        }
                    }
                }

                currentPath.Add(selectedElement);

                currentRow = selectedElement.FieldElementCol;
                currentCol = selectedElement.FieldElementRow;

                // Reaching any character ends the chain; in this loop only hostile characters can
                // be candidates.
                if (selectedElement.GetObject() as Character != null)
                {
                    ClipPathForNoAIWalkFinish(currentPath);
                    return currentPath;
                }

                if (limitRange)
                {
                    // This is only checked after a loop step, so a chain that gets here already
                    // has three tiles even if rangeLimit is lower.
                    if (currentPath.Count >= rangeLimit)
                    {
                        ClipPathForNoAIWalkFinish(currentPath);
                        return currentPath;
                    }
                }
            }
            else
            {
                controlSelectionValid = false;

                ClipPathForNoAIWalkFinish(currentPath);
                return currentPath;
            }
        }

        ClipPathForNoAIWalkFinish(currentPath);
        return currentPath;
    }

    /// <summary>
    /// A linear scan of avoidTheseCollectibles; with an empty array nothing is avoided.
    /// </summary>
    private bool AvoidType(CollectibleType testType)
    {
        for (int i = 0; i < avoidTheseCollectibles.Length; i++)
        {
            if (avoidTheseCollectibles[i] == testType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when test is one of source's eight neighbours. It uses the same swapped row and column
    /// naming as the path builders, so the comparison stays consistent with them.
    /// </summary>
    public bool AreElementsConnected(FieldElement source, FieldElement test)
    {
        int currentRow = source.FieldElementCol;
        int currentCol = source.FieldElementRow;

        int controlRow, controlCol;
        for (int i = 0; i < movementDelegates.Length; i++)
        {
            movementDelegates[i](currentRow, currentCol, out controlRow, out controlCol);

            if (controlRow == test.FieldElementCol && controlCol == test.FieldElementRow)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Walks in currentMovement's direction through collectibles of the first type it meets,
    /// turning through AttemptDirectionSwitch when the next tile is invalid or holds a different
    /// type. It stops on a Player or a hostile Enemy, which it includes, on rangeLimit, or when no
    /// turn is possible.
    /// </summary>
    private List<FieldElement> GeneratePotentialMovementStraightLines(bool prioritizePlayerPath, bool characterOnFire)
    {
        //Return the best path amongst straight direction lines
        List<FieldElement> currentPath = new List<FieldElement>();
        currentPath.Add(characterFieldElement);

        int currentRow = characterFieldElement.FieldElementCol;
        int currentCol = characterFieldElement.FieldElementRow;

        int controlRow, controlCol;

        // The first collectible reached fixes pickupType. Until then pickupType is Health, which
        // is also what AttemptDirectionSwitch matches against before any pickup.
        bool firstPickup = true;

        CollectibleType pickupType = CollectibleType.Health;
        CollectibleType currentElementType = CollectibleType.Health;

        currentMovement(currentRow, currentCol, out controlRow, out controlCol);
        bool controlSelectionValid;

        Collectible collectible;
        Character hostileCharacter;

        controlSelectionValid = isValidPos(controlRow, controlCol, currentPath, out hostileCharacter, out collectible, characterOnFire);
        while (controlSelectionValid)
        {
            // The first tile is tested twice, once to enter the loop and again here. On later
            // iterations this checks the tile computed at the end of the previous one.
            controlSelectionValid = isValidPos(controlRow, controlCol, currentPath, out hostileCharacter, out collectible, characterOnFire);
            if (!controlSelectionValid)
            {
                // The arguments go in as (currentCol, currentRow) and the switch swaps them back,
                // so its step delegates still receive the column value first.
                if (AttemptDirectionSwitch(currentCol, currentRow, pickupType, currentPath, characterOnFire, prioritizePlayerPath))
                {
                    currentMovement(currentRow, currentCol, out controlRow, out controlCol);
                    controlSelectionValid = true;
                }
                else
                {
                    ClipPathForNoAIWalkFinish(currentPath);
                    return currentPath;
                }
            }
            else
            {
                //Prioritise playerPaths above else if prioritisePlayerPath is toggled, end searching right away.
                if (playerOnPos(controlRow, controlCol))
                {
                    // A Player ends the walk on its tile; CleanupPathPerSettings may later drop
                    // that tile.
                    currentPath.Add(gameFieldRef.fieldElements[controlRow, controlCol]);
                    ClipPathForNoAIWalkFinish(currentPath);
                    return currentPath;
                }
                else
                {

                    if (enemyOnPos(controlRow, controlCol))
                    {
                        currentPath.Add(gameFieldRef.fieldElements[controlRow, controlCol]);
                        ClipPathForNoAIWalkFinish(currentPath);
                        return currentPath;
                    }
                    else
                    {
                        if (collectibleOnPos(controlRow, controlCol, ref currentElementType))
                        {
                            if (firstPickup)
                            {
                                pickupType = currentElementType;
                                firstPickup = false;
                            }

                            // A matching collectible is taken, and the walk advances one step in
                            // the current direction.
                            if (pickupType == currentElementType)
                            {
                                currentPath.Add(gameFieldRef.fieldElements[controlRow, controlCol]);

                                if (limitRange)
                                {
                                    if (currentPath.Count >= rangeLimit)
                                    {
                                        ClipPathForNoAIWalkFinish(currentPath);
                                        return currentPath;
                                    }
                                }

                                currentRow = controlRow;
                                currentCol = controlCol;
                                currentMovement(currentRow, currentCol, out controlRow, out controlCol);
                            }
                            else
                            {
                                // A collectible of another type is not taken; after a successful
                                // turn, the next tile is computed from the same position.
                                if (AttemptDirectionSwitch(currentCol, currentRow, pickupType, currentPath, characterOnFire, prioritizePlayerPath))
                                {
                                    currentMovement(currentRow, currentCol, out controlRow, out controlCol);
                                }
                                else
                                {
                                    ClipPathForNoAIWalkFinish(currentPath);
                                    return currentPath;
                                }
                            }
                        }
                    }
                }
            }
        }

        ClipPathForNoAIWalkFinish(currentPath);
        return currentPath;
    }

    /// <summary>
    /// Looks for a new direction from the current tile. Among every other direction whose neighbour
    /// is valid, it remembers the last one holding a collectible of currCollectibleType and the
    /// last one holding a Player. It sets currentMovement and returns true when either was found;
    /// when both were, prioritisePlayer decides.
    /// </summary>
    private bool AttemptDirectionSwitch(int currRow, int currCol, CollectibleType currCollectibleType, List<FieldElement> currentPath, bool characterOnFire, bool prioritisePlayer)
    {
        CollectibleType testCollectible = CollectibleType.Health;
        MoveOneStep matching = null;

        MoveOneStep playerFound = null;

        Character hostileCharacter;
        Collectible collectible;

        for (int i = 0; i < movementDelegates.Length; i++)
        {
            // The current direction is skipped. The step back to the previous tile is refused by
            // isValidPos, because that tile is already in currentPath.
            if (movementDelegates[i] != currentMovement)
            {
                int newPairRow = currRow;
                int newPairCol = currCol;

                movementDelegates[i](currCol, currRow, out newPairCol, out newPairRow);

                // A Player tile is only considered when it holds no collectible.
                if (isValidPos(newPairCol, newPairRow, currentPath, out hostileCharacter, out collectible, characterOnFire))
                {
                    if (collectibleOnPos(newPairCol, newPairRow, ref testCollectible))
                    {
                        if (testCollectible == currCollectibleType)
                        {
                            matching = movementDelegates[i];
                        }
                    }
                    else if (playerOnPos(newPairCol, newPairRow))
                    {
                        playerFound = movementDelegates[i];
                    }
                }
            }
        }

        //Return the player path if we are only able to path on one collectible of different colour.
        if (playerFound != null && matching == null)
        {
            currentMovement = playerFound;
            return true;
        }
        else if (playerFound == null && matching != null)
        {
            currentMovement = matching;
            return true;
        }
        else if (matching != null && playerFound != null)
        {
            // Example: a matching collectible to the left and a Player to the right turn the walk
            // right when prioritisePlayer is set, and left otherwise.
            if (prioritisePlayer)
            {
                currentMovement = playerFound;
            }
            else
            {
                currentMovement = matching;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A tile is usable when it is on the board, not null, not noAIWalk, not refused for fire, not
    /// already in currentPath, and holds a hostile Character or any Collectible. Empty tiles and
    /// other objects fail, so paths only cross occupied tiles. hostileCharacter is also set when a
    /// non-hostile character makes the result false.
    /// </summary>
    protected bool isValidPos(int col, int row, List<FieldElement> currentPath, out Character hostileCharacter, out Collectible collectible, bool characterOnFire)
    {
        hostileCharacter = null;
        collectible = null;

        // Bounds are checked before fieldElements is indexed, so an off-board step from an edge
        // tile returns false here.
        if (col >= 0 && row >= 0 && col < gameFieldRef.gameFieldColsFast && row < gameFieldRef.gameFieldRowsFast)
        {
            if (gameFieldRef.fieldElements[col, row] != null)
            {
                if (gameFieldRef.fieldElements[col, row].noAIWalk)
                {
                    return false;
                }

                //disallow going onto fire tiles for certain characters.
                if (enemyStateControl.persistentStateControl.fireResistance != 1f)
                {
                    // Burning tiles are refused only for Terror characters whose fireResistance is
                    // not 1 and who are not already burning.
                    if (!characterOnFire)
                    {
                        if (enemyStateControl.characterRace == CharacterRace.Terror)
                        {
                            if (gameFieldRef.fieldElements[col, row].IsOnFire())
                            {
                                return false;
                            }
                        }
                    }
                }

                // Refusing tiles already in the path prevents loops and stops walks from stepping
                // straight back.
                if (currentPath.Contains(gameFieldRef.fieldElements[col, row]))
                {
                    return false;
                }

                FieldElementObject currentObject = gameFieldRef.fieldElements[col, row].GetObject();
                if (currentObject == null)
                {
                    return false;
                }
                else if (currentObject is Character)
                {
                    hostileCharacter = currentObject as Character;

                    if (!enemyStateControl.IsHostile(hostileCharacter.characterStateControl))
                    {
                        return false;
                    }

                    return true;
                }
                else if (currentObject is Collectible)
                {
                    collectible = currentObject as Collectible;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Indexes fieldElements directly; the callers here only pass positions that isValidPos has
    /// accepted, which are in bounds and non-null.
    /// </summary>
    private bool playerOnPos(int col, int row)
    {
        FieldElementObject currentObject = gameFieldRef.fieldElements[col, row].GetObject();
        if (currentObject == null)
        {
            return false;
        }
        else if (currentObject is Player)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only Enemy characters count, and only when hostile; the straight-line walk checks for a
    /// Player before calling this.
    /// </summary>
    private bool enemyOnPos(int col, int row)
    {
        FieldElementObject currentObject = gameFieldRef.fieldElements[col, row].GetObject();
        if (currentObject == null)
        {
            return false;
        }
        else if (currentObject is Enemy)
        {
            Enemy characterFound = currentObject as Enemy;

            if (enemyStateControl.IsHostile(characterFound.characterStateControl))
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Writes the type into the ref argument only when a collectible is found; otherwise the
    /// argument keeps its earlier value.
    /// </summary>
    private bool collectibleOnPos(int col, int row, ref CollectibleType CollectibleType)
    {
        FieldElementObject currentObject = gameFieldRef.fieldElements[col, row].GetObject();
        if (currentObject == null)
        {
            return false;
        }
        else if (currentObject is Collectible)
        {
            CollectibleType = (currentObject as Collectible).type;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Finds the step direction closest to the model's forward vector.
    /// </summary>
    private int IndexOfCurrentDirectionDelegate()
    {
        //build vectors out of all delegates
        List<Vector3> movementDirections = new List<Vector3>();
        for (int i = 0; i < movementDelegates.Length; i++)
        {
            int row = 0;
            int col = 0;
            // Stepping from (0, 0) gives each delegate's offset; diagonals normalise to about
            // 0.707 on each axis.
            movementDelegates[i](0, 0, out col, out row);

            Vector3 newDirection = new Vector3(col, 0, row).normalized;
            movementDirections.Add(newDirection);
        }

        //best dot forward
        float bestDotForward = -1;
        int bestIndex = 0;
        for (int i = 0; i < movementDirections.Count; i++)
        {
            // Example: a forward of (0, 0, 1) scores 1 for MoveForward and about 0.707 for both
            // forward diagonals, so index 0 wins. Ties keep the lower index.
            float newDot = Vector3.Dot(enemyStateControl.characterModelRef.transform.forward, movementDirections[i]);
            if (newDot > bestDotForward)
            {
                bestDotForward = newDot;
                bestIndex = i;
            }
        }

        // Debug drawing only, shown for 20 seconds.
        Debug.DrawLine(enemyStateControl.characterModelRef.transform.position, enemyStateControl.characterModelRef.transform.position + movementDirections[bestIndex], Color.magenta, 20);
        Utilities.DrawCross(enemyStateControl.characterModelRef.transform.position + movementDirections[bestIndex], Color.magenta, 20);

        return bestIndex;
    }

    /// <summary>
    /// Drops at most one tile, the last, when that tile reports a character; the list is changed in
    /// place and returned. A one-element path whose tile reports a character becomes empty.
    /// </summary>
    public List<FieldElement> CleanupPathPerSettings(List<FieldElement> currentPath)
    {
        if (removeCharactersFromPath)
        {
            if (currentPath.Count > 0)
            {
                if (currentPath[currentPath.Count - 1].GetCharacter())
                {
                    currentPath.RemoveAt(currentPath.Count - 1);
                }
            }
        }

        return currentPath;
    }

    /// <summary>
    /// The path builders call this before most of their returns, so with respectNoAIFinish set the
    /// final tile is never a noAIWalkFinish tile; the path may end up empty.
    /// </summary>
    public void ClipPathForNoAIWalkFinish(List<FieldElement> currentPath)
    {
        if (respectNoAIFinish)
        {
            // This walks backwards so RemoveAt doesn't shift indices it hasn't checked yet. Only
            // the trailing run of noAIWalkFinish tiles is removed, and that can include the
            // start tile.
            for (int i = currentPath.Count - 1; i > -1; i--)
            {
                if (currentPath[i].noAIWalkFinish)
                {
                    currentPath.RemoveAt(i);
                }
                else
                {
                    break;
                }
            }
        }
    }
}
