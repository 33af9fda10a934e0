/*
 * Shows a selection's tile path as pooled pieces placed on each tile: one start piece, a joining
 * piece per middle tile and an end piece, each picked by one of eight compass directions. Awake
 * subscribes to each player's SelectionControl events and builds the lookup tables. Every
 * selection update despawns the old pieces and spawns new ones, while the start and end of a
 * selection only clear them. When the last tile holds a Character, every piece switches to the
 * attack material and a sound plays.
 */
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
// PlayerPathControl -  Overall control of the players visual path
public class PlayerPathControl : MonoBehaviour
{
    /// <summary>
    /// Height added above each tile's position when placing a piece.
    /// </summary>
    public float yOffset = 0.2f;
    /// <summary>
    /// Needs at least 28 entries, one per unordered pair of different directions, in the order
    /// (0,1) to (0,7), then (1,2) to (1,7), and so on up to (6,7).
    /// </summary>
    public PlayerPathElement[] pathElementObjects; 
    /// <summary>
    /// The end and start arrays are both indexed by direction 0 to 7, so each needs eight entries.
    /// </summary>
    public PlayerPathElement[] pathEndObjects;
    public PlayerPathElement[] pathStartObjects;

    private Vector3[] pathVectorDirection;
    
    /// <summary>
    /// Key is (direction back to the previous tile, direction on to the next tile); both orders map
    /// to the same piece.
    /// </summary>
    public Dictionary<int2, PlayerPathElement> pathElements;
    
    private List<PlayerPathElement> currentPath;

    public Material materialPath;
    public Material materialPathAttack;
    public Material materialShadow; 

    private int[] inversePathDirection;

    private void Awake()
    {
        // Only players present when Awake runs are subscribed.
        PlayerStateControl[] playersRef = FindObjectsOfType<PlayerStateControl>();

        for (int i = 0; i < playersRef.Length; i++)
        {
            playersRef[i].GetComponent<SelectionControl>().SelectionStartedEvent += SelectionStarted;
            playersRef[i].GetComponent<SelectionControl>().SelectionUpdatedEvent += SelectionUpdated;
            playersRef[i].GetComponent<SelectionControl>().SelectionEndedEvent += SelectionComplete;
        }

        pathElements = new Dictionary<int2, PlayerPathElement>();
        
        //  Following section creates all the possible instances of path pieces given the conventions below
        int j = 0;
        int k = 1;
        // Only pairs with i < n are enumerated; for example (1,2) takes index 7 after the seven
        // (0,n) pairs. Equal directions get no key.
        for (int i = 0; i < 8; i++)
        {
            for (int n = k; n < 8; n++)
            {
                pathElements.Add(new int2(i, n), pathElementObjects[j]);
                pathElements.Add(new int2(n, i), pathElementObjects[j]);
                j++; 
            }
            k++; 
        }

        // Eight XZ directions going round from -Z through -X, +Z and +X, with diagonals normalised
        // so their dot products compare fairly.
        pathVectorDirection = new Vector3[]
        {
               new Vector3(0, 0, -1),  
               new Vector3(-1,0,-1).normalized,
               new Vector3(-1, 0, 0), 
               new Vector3(-1,0,1).normalized, 
               new Vector3(0,0,1),  
               new Vector3(1,0,1).normalized,
               new Vector3(1,0,0), 
               new Vector3(1,0,-1).normalized
        };

        currentPath = new List<PlayerPathElement>();

        // Opposite of each direction, that is (i + 4) mod 8.
        inversePathDirection = new int[] { 4, 5, 6, 7, 0, 1, 2, 3 };

        // Gives the templates under this object their materials and shadow, then hides them.
        PlayerPathElement[] allElements = GetComponentsInChildren<PlayerPathElement>();
        for (int i = 0; i < allElements.Length; i++)
        {
            allElements[i].Init(materialPath, materialPathAttack, materialShadow);
            allElements[i].gameObject.SetActive(false); 
        }

    }

    private void SelectionStarted()
    {
        ClearCurrentPath(); 
    }

    /// <summary>
    /// Rebuilds all pieces from scratch on each update; with fewer than two tiles no pieces are
    /// placed.
    /// </summary>
    private void SelectionUpdated(List<FieldElement> fieldElements)
    {
        ClearCurrentPath(); 

        int direction = 0;
        if (fieldElements.Count > 2)
        {
           
            
            for (int i = 0; i < fieldElements.Count - 1; i++)
            {
                if (i == 0)
                {
   
                    // Start piece faces the next tile.
                    direction = DirectionToInt(fieldElements[0].transform.position, fieldElements[1].transform.position);
                    PlayerPathElement pathElement = InstantiateElement(pathStartObjects[direction]);
                    pathElement.gameObject.SetActive(true); 
                    pathElement.transform.position = fieldElements[0].transform.position;
                    pathElement.transform.position += Vector3.up * yOffset; 
                    currentPath.Add(pathElement);
                    direction = inversePathDirection[direction]; // This now fits current previous instance rather than it being previous & next
                }
                else
                {
                    // Example: going +X then +Z, the back direction is 2 and the next is 4, so the
                    // key is (2,4); direction then becomes 0.
                    int secondDirection = DirectionToInt(fieldElements[i].transform.position, fieldElements[i+1].transform.position);
                    int2 pathIndex = new int2(direction, secondDirection); 

                    // A path turning straight back has equal directions and no key; that piece is
                    // skipped, but direction still advances.
                    if(!pathElements.ContainsKey(pathIndex))
                    {
                        Debug.LogError("KEY NOT FOUND: " + pathIndex); 
                    }
                    else
                    {
                        PlayerPathElement pathElement = InstantiateElement(pathElements[pathIndex]);
                        pathElement.gameObject.SetActive(true);
                        pathElement.transform.position = fieldElements[i].transform.position;
                        pathElement.transform.position += Vector3.up * yOffset;
                        currentPath.Add(pathElement);
                    }

                    direction = inversePathDirection[secondDirection];
                }
            }

            // After the loop, direction points from the last tile back to the one before it.
            PlayerPathElement end = InstantiateElement(pathEndObjects[direction]);
            end.gameObject.SetActive(true);
            end.transform.position = fieldElements[fieldElements.Count - 1].transform.position;
            end.transform.position += Vector3.up * yOffset;
            currentPath.Add(end);
        }
        else if (fieldElements.Count == 2) // if we are left with 2 remaining then we want custom spawn points
        {
            direction = DirectionToInt(fieldElements[0].transform.position, fieldElements[1].transform.position);
            PlayerPathElement pathElement = InstantiateElement(pathStartObjects[direction]);
            pathElement.gameObject.SetActive(true);
            pathElement.transform.position = fieldElements[0].transform.position;
            pathElement.transform.position += Vector3.up * yOffset;
            currentPath.Add(pathElement);

            // End piece faces back toward the first tile.
            int newDirection = inversePathDirection[direction];

            PlayerPathElement end = InstantiateElement(pathEndObjects[newDirection]);
            end.gameObject.SetActive(true);
            end.transform.position = fieldElements[1].transform.position;
            end.transform.position += Vector3.up * yOffset;
            currentPath.Add(end);
        }

        if(fieldElements.Count > 1)
        {
            // Only the final tile decides the material: a Character there marks the path as an
            // attack.
            FieldElementObject obj = fieldElements[fieldElements.Count - 1].GetObject();
            
            bool useAttackMaterial = false; 
            if(obj)
            {
                if(obj is Character)
                {
                    useAttackMaterial = true; 
                }
            }

            // We want to update the path and see if we enabled the attack 
            for (int i = 0; i < currentPath.Count; i++)
            {
                currentPath[i].SetAttackMaterial(useAttackMaterial); 
            }
            
            if (useAttackMaterial)
            {
                // Plays on each update whose last tile holds a Character, not only when that first
                // becomes true.
                MasterAudio.PlaySound("UIAttack");
            }
        }
       
    }

    private PlayerPathElement InstantiateElement(PlayerPathElement sourceElement)
    {
        // Pieces come from the SpawnPool pool; PlayerPathElement.Init only does work the first
        // time for a given instance, so reused ones keep a single shadow.
        PlayerPathElement element = PathologicalGames.PoolManager.Pools["SpawnPool"].Spawn(sourceElement.transform).GetComponent<PlayerPathElement>();
        element.Init(materialPath, materialPathAttack, materialShadow); 
        return (element); 
    }

    private void SelectionComplete(List<FieldElement> selection)
    {
        // Basically we no longer need the ui path so get rid of it
        ClearCurrentPath(); 
    }

    private void ClearCurrentPath()
    {
        for(int i = 0; i < currentPath.Count; i++)
        {
            // Returns pieces to the pool instead of destroying them.
            PathologicalGames.PoolManager.Pools["SpawnPool"].Despawn(currentPath[i].transform); 
        }
        currentPath.Clear(); 
    }
    
    /// <summary>
    /// Picks the direction with the largest dot product, i.e. the nearest of the eight. Example:
    /// (0,0,0) to (2,0,1) normalises to (0.894,0,0.447), with dot 0.894 for index 6 but 0.949 for
    /// index 5, so 5 wins. Equal points give a zero vector, all dots are 0, and index 0 wins as the
    /// first.
    /// </summary>
    private int DirectionToInt(Vector3 source, Vector3 destination)
    {
        Vector3 direction = (destination - source).normalized; //  Make sure it is normalized
        float biggestVal = float.MinValue;
        int index = -1; 
        for(int i = 0; i < pathVectorDirection.Length; i++) // Shouldn't be too big so its fine to use a for loop instead of a quicker search alg
        {
            float dirDot = Vector3.Dot(direction, pathVectorDirection[i]); 
            if(dirDot > biggestVal) // Find the highest dot and therefore which direction it is in
            {
                biggestVal = dirDot; 
                index = i; 
            }
        }
        
        return (index); 
    }


}
