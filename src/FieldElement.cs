/*
 * Builds and runs one cell of the game field grid. Awake picks a terrain prefab through
 * resourceName, parents it under this object, caches its locator and floor piece, and for special
 * terrain starts a coroutine that, at the end of the frame, spawns a state-control prefab under
 * the scene root and passes it this cell through Init. Init(col, row) stores the grid coordinates
 * and visibility corners, and CreateBorderReferences then caches the surrounding cells that the
 * neighbour queries read. At run time the cell holds one FieldElementObject, a vertical stack of
 * pickups and a list of effectors, and forwards round and turn events to them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Occupancy rule: fieldObject is the single object on the cell. PlaceObject overwrites it and
/// RemoveObject clears it, and GetCollectible, GetCharacter and GetBestNeighbourByDirection all
/// read only that one reference.
/// </summary>
public class FieldElement : MonoBehaviour
{
    /// <summary>
    /// Off leaves collectible spawning unforced. Once is switched back to Off by PlaceObject the
    /// first time a Collectible is placed here. PlaceObject never resets Always; only
    /// ForceCollectibleSpawnType changes it.
    /// </summary>
    [HideInInspector]
    public enum ForceCollectible
    {
        Off,
        Once,
        Always
    }

    /// <summary>
    /// Chooses both the prefab loaded in Awake, through resourceName, and which state-control
    /// coroutine, if any, is started. Air has no Awake branch, so an Air cell gets no terrain
    /// prefab, no locator and no floor piece.
    /// </summary>
    public enum TerrainType
    {
        FloorDefault,
        Wall,
        Destructible,
        Exit,
        NitriumBox,
        Generator,
        PotPlant,
        Beater,
        PsychicWard,
        BarrelExplosive,
        BargeMooring,
        PowerCore,
        PowerCoreWeakPoint,
        TrainControls,
        HoverMine,
        LogicGate,
        BoozeBarrel,
        JusticeCrate,
        GemCrate,
        MutantLeech,
        FlamingBarrel,
        BarrelExplosive_Zero,
        JusticeEngineGenerator,
        ReactorPole,
        LifeSupport,
        Air
    }

    // Stuff that can be set inside game field editor
    public string                   TileCharacter;
	/// <summary>
	/// Read in Awake and by resourceName. Changing it after Awake does not rebuild the terrain that
	/// was already instantiated.
	/// </summary>
	public TerrainType              terrain;
    public bool                     allowPlayerSpawn;
    /// <summary>
    /// Besides spawning, this flag also gates the two spawn counters that RoundComplete increments.
    /// </summary>
    public bool                     allowEnemySpawn;
    public List<CharacterType>      allowedEnemySpawnsOnly;
    public List<CharacterType>      disallowedEnemySpawns;
    public bool                     noAIWalk;
    public bool                     noAIWalkFinish;


    // Generated stuff 
    public FieldElement[]                   borderElements;
    /// <summary>
    /// Filled only by CreateBorderReferences. borderElements holds every neighbour found, up to
    /// eight, and borderElementsByDirection keys the same cells by compass position. Both stay null
    /// until that call, and the neighbour queries index the dictionary directly.
    /// </summary>
    public Dictionary<Position, FieldElement> borderElementsByDirection;

	/// <summary>
	/// When true, OnDrawGizmos outlines the locator in the scene view.
	/// </summary>
	public bool                     debugvisualise = false;

	[HideInInspector]
	public List<string>				tags;
    
    private GameObject              terrainGO;
    /// <summary>
    /// Placed objects are parented to this transform, and pickups, target indicators and tutorial
    /// FX take their position from it. FloorDefault falls back to this object's own transform when
    /// the prefab has no TerrainLocator. Every other branch leaves it null in that case, and Wall
    /// never looks for one.
    /// </summary>
    private Transform               terrainLocator;
    /// <summary>
    /// The one object standing on this cell. The Exit branch of Awake fills it with the prefab's
    /// ExitPoint, which is how the neighbour queries detect exits.
    /// </summary>
    private FieldElementObject      fieldObject;
    
    protected bool m_Selected = false;

    /// <summary>
    /// Set by ShowTargetIndicator and cleared by HideTargetIndicator. IsShowingTargetIndicator
    /// treats any non-null value as shown.
    /// </summary>
    [HideInInspector]
    public TriggerStandard      targetIndicator;
    [HideInInspector]
	public TriggerStandard		pathNode;
	[HideInInspector]
	public TriggerPathLineNumbers pathNumber;
	/// <summary>
	/// Holds the last FX fetched by ShowTutorialPath. HideTutorialPath deactivates it but keeps the
	/// reference.
	/// </summary>
	[HideInInspector]
	public TutorialPath 		tutorialPath;
    /// <summary>
    /// Stack order matters: PlacePickup and RemovePickup compute each pickup's height from the
    /// pickups before it in this list. The list is recreated in Awake, so anything assigned in the
    /// inspector is discarded.
    /// </summary>
    public List<Pickup> 	    pickups;

    /// <summary>
    /// Read once in Awake from the saved difficulty. A later difficulty change is not seen by this
    /// cell.
    /// </summary>
    bool isEasyMode;

    /// <summary>
    /// Maps a tutorial path name to this cell's index along that path. It is created empty in Awake
    /// and written only by AddTutorialPathInfo.
    /// </summary>
    public Dictionary<string, int> tutorialPathInfo { get; private set; }

    /// <summary>
    /// Recreated empty in Awake and filled through RegisterFieldElementEffector and
    /// AddPersistentEffectToTile. PlaceObject, RoundComplete and CharacterTurnBegins run the
    /// effectors.
    /// </summary>
    public List<FieldElementEffector> fieldElementEffectors;

    public ForceCollectible forceCollectibleType = ForceCollectible.Off;
    [HideInInspector]
    public CollectibleType forcedCollectibleType;

    /// <summary>
    /// Both counters start at 999. In this class they only grow, by one per RoundComplete, and only
    /// on cells with allowEnemySpawn.
    /// </summary>
    public int turnsSinceLastSpawn = 999;

    public int roundsSinceDeathHere = 999;

    public bool allowCollectibleSpawn = true;
    /// <summary>
    /// Both stay -1 until Init(col, row) assigns the grid position. CreateBorderReferences
    /// classifies neighbours by these values.
    /// </summary>
    private int m_fieldElementCol = -1;
    private int m_fieldElementRow = -1;

    /// <summary>
    /// Null for Wall, Exit and Air cells and whenever the prefab has no FloorPiece child. Every use
    /// first checks it with Unity's object-to-bool conversion, which also treats a destroyed object
    /// as absent.
    /// </summary>
    public FloorPiece floorPieceRef { get; private set; }

    /// <summary>
    /// Null until Init runs; after that it holds four corners of the cell at a fixed height.
    /// </summary>
    public Vector3[] visibilityPoints { get; private set; }

    /// <summary>
    /// Cached in Awake from this object and may be null; DisableCollider is its only user.
    /// </summary>
    private Collider m_collider;
    

    public int FieldElementCol
    {
        get
        {
            return m_fieldElementCol;
        }
    }

    public int FieldElementRow
    {
        get {
            return m_fieldElementRow;
        }
    }
   

    /// <summary>
    /// Editor-only drawing: a yellow wire cube, 0.75 units on a side, centred on the locator
    /// whenever debugvisualise is on.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (debugvisualise)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(GetLocator().transform.position, Vector3.one * 0.75f);
        }
    }

    /// <summary>
    /// Every branch repeats the same steps: load the prefab named by resourceName, instantiate it,
    /// parent it here at the local origin while keeping its own local scale, then look up the
    /// locator and floor piece. Branches differ only in which lookups they do and which
    /// state-control coroutine they start. The per-cell lists are created after the branch, and
    /// that order is enough because each coroutine yields before doing anything.
    /// </summary>
    void Awake()
	{
        if (terrain == TerrainType.FloorDefault)
		{
            // Plain floor has no state control. Its locator falls back to this cell's own
            // transform, so objects can still be placed when the prefab has no TerrainLocator.
            GameObject tile = Resources.Load(resourceName) as GameObject;
			terrainGO = Instantiate( tile );
			// Assigning transform.parent keeps the world scale, which rewrites localScale to
			// compensate for the parent. Saving the prefab's localScale first and writing it back
			// afterwards makes the tile scale with this cell instead.
			Vector3 scale = terrainGO.transform.localScale;
			terrainGO.transform.parent = gameObject.transform;
			terrainGO.transform.localPosition = Vector3.zero;
			terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if (loc != null)
            {
                terrainLocator = loc.gameObject.transform;
            }
            else
            {
                terrainLocator = transform;
            }

            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
		}
        else if ( terrain == TerrainType.Wall )
        {
            // Walls load the cover prefab and stop there, with no locator lookup and no floor
            // piece. terrainLocator stays null, so PlaceObject logs an error and places nothing on
            // this cell.
            GameObject wall = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( wall );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
        }
        else if ( terrain == TerrainType.Destructible )
        {
            GameObject tile = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( tile );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            // StartCoroutine runs the method only up to its first yield, which is the end-of-frame
            // wait. No state control exists yet when Awake returns.
            StartCoroutine( CreateDestructible() );
        }
        else if ( terrain == TerrainType.NitriumBox )
        {
            GameObject crate = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( crate );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();

            StartCoroutine( CreateNitriumBox() );
        }
        else if ( terrain == TerrainType.Exit )
        {
            // Exit cells fetch no floor piece. They store the prefab's ExitPoint as the cell's
            // object instead, so GetObject returns it and the neighbour queries treat this cell as
            // an exit.
            GameObject exit = Resources.Load( resourceName ) as GameObject;
			terrainGO = Instantiate( exit );
			Vector3 scale = terrainGO.transform.localScale;
			terrainGO.transform.parent = gameObject.transform;
			terrainGO.transform.localPosition = Vector3.zero;
			terrainGO.transform.localScale = scale;
			TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
			if (loc != null)
			{
				terrainLocator = loc.gameObject.transform;
			}

			fieldObject = terrainGO.GetComponent<ExitPoint>();
        }
        else if ( terrain == TerrainType.Generator )
        {
            GameObject tile = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( tile );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreateGenerator() );
        }
        else if ( terrain == TerrainType.PotPlant )
        {
            GameObject plant = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( plant );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreatePotPlant() );
        }
        else if ( terrain == TerrainType.Beater )
        {
            GameObject rug = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( rug );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreateBeater() );
        }
        else if ( terrain == TerrainType.PsychicWard )
        {
            GameObject plant = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( plant );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreatePsychicWard() );
        }
        else if ( terrain == TerrainType.BarrelExplosive )
        {
            GameObject barrel = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( barrel );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreateExplosiveBarrel() );
        }
        else if ( terrain == TerrainType.BarrelExplosive_Zero )
        {
            GameObject barrel = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( barrel );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreateExplosiveBarrel_Zero() );
        }
        else if ( terrain == TerrainType.BargeMooring )
        {
            GameObject rings = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( rings );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreateBargeMooring() );
        }
        else if ( terrain == TerrainType.PowerCoreWeakPoint )
        {
            GameObject weakPoint = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( weakPoint );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreatePowerCoreWeakPoint() );
        }
        else if ( terrain == TerrainType.PowerCore )
        {
            GameObject powerCore = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( powerCore );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreatePowerCore() );
        }
        else if ( terrain == TerrainType.TrainControls )
        {
            GameObject powerCore = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( powerCore );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreateTrainControls() );
        }
        else if ( terrain == TerrainType.HoverMine )
        {
            GameObject weakPoint = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( weakPoint );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreateHoverMine() );
        }
        else if ( terrain == TerrainType.LogicGate )
        {
            GameObject weakPoint = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( weakPoint );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreateLogicGate() );
        }
        else if ( terrain == TerrainType.BoozeBarrel )
        {
            GameObject booze = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( booze );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
            StartCoroutine( CreateBoozeBarrel() );
        }
        else if ( terrain == TerrainType.JusticeCrate )
        {
            GameObject crate = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( crate );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();

            StartCoroutine( CreateJusticeCrate() );
        }
        else if ( terrain == TerrainType.GemCrate )
        {
            GameObject crate = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( crate );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();

            StartCoroutine( CreateGemCrate() );
        }
        else if ( terrain == TerrainType.MutantLeech )
        {
            GameObject leech = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( leech );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();

            StartCoroutine( CreateMutantLeech() );

        }
        else if (terrain == TerrainType.FlamingBarrel )
        {
            GameObject flamingBarrel = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( flamingBarrel );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();

            StartCoroutine( CreateFlamingBarrel() );
        }
        else if (terrain == TerrainType.JusticeEngineGenerator )
        {
            GameObject generator = Resources.Load( resourceName ) as GameObject;
            terrainGO = Instantiate( generator );

            Vector3 scale = terrainGO.transform.localScale;
            terrainGO.transform.parent = gameObject.transform;
            terrainGO.transform.localPosition = Vector3.zero;
            terrainGO.transform.localScale = scale;
            TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
            if ( loc != null )
            {
                terrainLocator = loc.gameObject.transform;
            }
            floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();

            StartCoroutine( CreateJusticeEngineGenerator() );
        }
        else if ( terrain == TerrainType.ReactorPole )
        {
            // ReactorPole and LifeSupport use the shared PlaceGenericElement helper, which does
            // the same loading steps as the longer branches above; only the coroutine differs.
            PlaceGenericElement();
            StartCoroutine( CreateReactorPole() );
        }
        else if ( terrain == TerrainType.LifeSupport )
        {
            PlaceGenericElement();
            StartCoroutine( CreateLifeSupport() );
        }

        // These run for every terrain type, after the branch. The coroutines above cannot reach a
        // state control's Init before this point because each one starts with a yield, so anything
        // that Init reads from this cell already exists.
        pickups = new List<Pickup>();

        // SaveControl.instance must already exist when the cell wakes, because the difficulty is
        // sampled here exactly once.
        isEasyMode = SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy;

        tags = new List<string>();

        m_collider = GetComponent<Collider>();

        fieldElementEffectors = new List<FieldElementEffector>();

        tutorialPathInfo = new Dictionary<string, int>();

        
    }

    /// <summary>
    /// Performs the same loading steps as the inline branches of Awake. It must run before
    /// floorPieceRef or terrainLocator are read, and it leaves terrainLocator null when the prefab
    /// has no TerrainLocator.
    /// </summary>
    void PlaceGenericElement()
    {
        GameObject tile = Resources.Load( resourceName ) as GameObject;
        terrainGO = Instantiate( tile );

        Vector3 scale = terrainGO.transform.localScale;
        terrainGO.transform.parent = gameObject.transform;
        terrainGO.transform.localPosition = Vector3.zero;
        terrainGO.transform.localScale = scale;
        TerrainLocator loc = terrainGO.GetComponentInChildren<TerrainLocator>();
        if ( loc != null )
        {
            terrainLocator = loc.gameObject.transform;
        }
        floorPieceRef = terrainGO.GetComponentInChildren<FloorPiece>();
    }



    /// <summary>
    /// Every Create coroutine follows this pattern: wait until the end of the frame, instantiate
    /// the named state-control prefab, move it under the scene root if there is one (restoring its
    /// local scale as Awake does), fetch its controller and call Init(this). Deferring to the end
    /// of the frame means every cell instantiated earlier in the same frame has also run Awake
    /// before any controller is initialised.
    /// </summary>
    IEnumerator CreateDestructible()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/DestructibleBarrierStateControl" ) );

        // Without a scene root the controller stays at the top of the hierarchy, keeping the
        // transform it was instantiated with.
        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }

    IEnumerator CreateFlamingBarrel()
    {
        yield return new WaitForEndOfFrame();

        // This uses a different prefab, but the controller is fetched as
        // DestructibleBarrierStateControl. The BargeMooring, PowerCoreWeakPoint, PowerCore,
        // TrainControls, HoverMine, LogicGate, BoozeBarrel, crate, JusticeEngineGenerator and
        // LifeSupport coroutines fetch the same type.
        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/DestructibleFlamingBarrelStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }


    IEnumerator CreateNitriumBox()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/DestructibleNitriumBoxStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleNitriumBoxStateControl>();
        control.Init( this );
        // Applied after Init returns, this sets the model's world rotation to 90 degrees about the
        // vertical axis and replaces any rotation it had. The JusticeCrate, GemCrate and
        // MutantLeech coroutines end with the same step.
        control.characterModelRef.transform.rotation = Quaternion.Euler( new Vector3( 0f, 90f, 0f ) );
    }


    IEnumerator CreateGenerator()
    {
        yield return new WaitForEndOfFrame();

        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/GeneratorStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<GeneratorStateControl>();
        control.Init( this );
    }

    IEnumerator CreatePotPlant()
    {
        yield return new WaitForEndOfFrame();

        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/PotPlantStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<PotPlantStateControl>();
        control.Init( this );
    }

    IEnumerator CreateBeater()
    {
        yield return new WaitForEndOfFrame();

        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/DestructibleBeaterStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBeaterStateControl>();
        control.Init( this );
    }

    IEnumerator CreatePsychicWard()
    {
        yield return new WaitForEndOfFrame();

        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/PsychicWardStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<PsychicWardStateControl>();
        // StaticSpawnedOnGrid is called before Init. Keep that order when editing so that Init
        // runs with its effect already applied.
        control.StaticSpawnedOnGrid();
        control.Init( this );
    }

    IEnumerator CreateExplosiveBarrel()
    {
        yield return new WaitForEndOfFrame();

        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/ExplosiveBarrelStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<ExplosiveBarrelStateControl>();
        control.Init( this );
    }


    IEnumerator CreateExplosiveBarrel_Zero()
    {
        yield return new WaitForEndOfFrame();

        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/ExplosiveBarrelZeroStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        // The Zero variant differs only in its prefab path; the controller type and the Init call
        // match CreateExplosiveBarrel.
        var control = obj.GetComponent<ExplosiveBarrelStateControl>();
        control.Init( this );
    }

    IEnumerator CreateBargeMooring()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/BargeMooringStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }

    IEnumerator CreatePowerCoreWeakPoint()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/PowerCoreWeakPointStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }

    IEnumerator CreatePowerCore()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/PowerCoreStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }

    IEnumerator CreateTrainControls()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/TrainControlsStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }

    IEnumerator CreateHoverMine()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/HoverMineStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }

    IEnumerator CreateLogicGate()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/LogicGateStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }

    IEnumerator CreateBoozeBarrel()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/DestructibleBoozeBarrelStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }

    IEnumerator CreateJusticeCrate()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/DestructibleJusticeCrateStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
        control.characterModelRef.transform.rotation = Quaternion.Euler( new Vector3( 0f, 90f, 0f ) );
    }

    IEnumerator CreateGemCrate()
    {
        yield return new WaitForEndOfFrame();


        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/DestructibleGemCrateStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
        control.characterModelRef.transform.rotation = Quaternion.Euler( new Vector3( 0f, 90f, 0f ) );
    }

    IEnumerator CreateMutantLeech()
    {
        yield return new WaitForEndOfFrame();

        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/MutantLeechStateControl" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<MutantLeechStateControl>();
        control.Init( this );
        control.characterModelRef.transform.rotation = Quaternion.Euler( new Vector3( 0f, 90f, 0f ) );
    }


    IEnumerator CreateJusticeEngineGenerator()
    {
        yield return new WaitForEndOfFrame();

        var obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Terrain/DestructibleJusticeEngineGenerator" ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        var control = obj.GetComponent<DestructibleBarrierStateControl>();
        control.Init( this );
    }

    IEnumerator CreateReactorPole()
    {
        yield return new WaitForEndOfFrame();
        // Uses the shared helper for the instantiate-and-reparent part; the end-of-frame wait
        // stays here, in the coroutine.
        ReactorPoleStateControl reactorPole = CreateGenericControllerForElement<ReactorPoleStateControl>( "Prefabs/Terrain/ReactorPoleStateControl" );
        reactorPole.Init( this );
    }

    IEnumerator CreateLifeSupport()
    {
        yield return new WaitForEndOfFrame();

        DestructibleBarrierStateControl lifeSupport = CreateGenericControllerForElement<DestructibleBarrierStateControl>( "Prefabs/Terrain/DestructibleLifeSupportControl" );
        lifeSupport.Init( this );
    }

    /// <summary>
    /// Holds the body of the Create coroutines without the wait: instantiate, reparent under the
    /// scene root while keeping local scale, and return the requested component. A path with no
    /// prefab makes Resources.Load return null, and Instantiate then throws.
    /// </summary>
    T CreateGenericControllerForElement<T>(string path)
    {

        var obj = (GameObject)Instantiate( Resources.Load( path ) );

        if( MasterControl.instance.sceneRootObject != null )
        {
            var tempScale = obj.transform.localScale;
            obj.transform.SetParent( MasterControl.instance.sceneRootObject.transform );
            obj.transform.localScale = tempScale;
        }

        return obj.GetComponent<T>();
    }

    /// <summary>
    /// Returns the placement transform. It is null for Wall and Air cells and for any non-floor
    /// prefab without a TerrainLocator, and the callers here read its position directly, so they
    /// expect a cell that has one.
    /// </summary>
    public Transform GetLocator()
	{
		return terrainLocator;
	}

    /// <summary>
    /// Receives the cell's grid position. Init must run on this cell and its neighbours before
    /// CreateBorderReferences, which classifies neighbours by the coordinates stored here. The
    /// visibility corners outline a 1×1 square around the cell's world position at height 0.25. For
    /// a cell at (3, 0, 7) they are (2.5, 0.25, 6.5), (3.5, 0.25, 6.5), (3.5, 0.25, 7.5) and (2.5,
    /// 0.25, 7.5).
    /// </summary>
    public virtual void Init( int col, int row )
    {

        m_fieldElementCol = col;
        m_fieldElementRow = row;

        visibilityPoints = new Vector3[4];
        Vector3 position = transform.position;
        position.y = 0.25f;
        visibilityPoints[ 0 ] = position + new Vector3( -0.5f, 0, -0.5f );
        visibilityPoints[ 1 ] = position + new Vector3( 0.5f, 0, -0.5f );
        visibilityPoints[ 2 ] = position + new Vector3( 0.5f, 0, 0.5f );
        visibilityPoints[ 3 ] = position + new Vector3( -0.5f, 0, 0.5f );

    }


    /// <summary>
    /// Scans the 3×3 block of grid coordinates centred on this cell, lower row first, asking the
    /// game field for each cell; nulls and this cell itself are skipped. Each cell found goes into
    /// borderElements and is keyed by comparing its stored coordinates with this cell's: a lower
    /// column is LEFT and a lower row is BOTTOM. For a cell at (4, 2), the cell at (3, 1) becomes
    /// BOTTOM_LEFT and (5, 3) becomes TOP_RIGHT. Calling it again rebuilds both collections.
    /// </summary>
    public void CreateBorderReferences()
	{
		List<FieldElement> borderElemetsList = new List<FieldElement>();
		borderElementsByDirection = new Dictionary<Position, FieldElement>();
		int lookupCol = FieldElementCol;
		int lookupRow = FieldElementRow;
		lookupCol--;
		lookupRow--;
		// The bounds are exclusive: with lookupCol at col - 1, the loop covers col - 1, col and
		// col + 1, and rows work the same way.
		int maxCol = lookupCol + 3; // UpperLimit
		int maxRow = lookupRow + 3; // UpperLimit


		for (int row = lookupRow; row < maxRow; row++)
		{
			for (int col = lookupCol; col < maxCol; col++)
			{
                FieldElement found = GameField.instance.GetElement( col, row );
                // found != this compares references. The CENTRE case below is only reached when a
                // different cell reports the same coordinates as this one.
                if (found != null && found != this)
				{
                    borderElemetsList.Add(found);
                    Position direction;
                    if (found.FieldElementCol < FieldElementCol)
                    {
                        if (found.FieldElementRow < FieldElementRow)
                        {
                            direction = Position.BOTTOM_LEFT;
                        }
                        else if (found.FieldElementRow > FieldElementRow)
                        {
                            direction = Position.TOP_LEFT;
                        }
                        else
                        {
                            direction = Position.CENTRE_LEFT;
                        }
                    }
                    else if (found.FieldElementCol > FieldElementCol) {
                        if (found.FieldElementRow < FieldElementRow)
                        {
                            direction = Position.BOTTOM_RIGHT;
                        }
                        else if (found.FieldElementRow > FieldElementRow) {
                            direction = Position.TOP_RIGHT;
                        }
                        else {
                            direction = Position.CENTRE_RIGHT;
                        }

                    }
                    else
                    {
                        if (found.FieldElementRow < FieldElementRow)
                        {
                            direction = Position.BOTTOM_CENTRE;
                        }
                        else if (found.FieldElementRow > FieldElementRow) {
                            direction = Position.TOP_CENTRE;
                        }
                        else {
                            direction = Position.CENTRE;
                            Debug.LogWarning( "Field Elemement mapping neighbours, but found itself. why?" );
                        }
                    }

                    // Only the first cell for each direction is kept. A later cell with the same
                    // direction, or any CENTRE match, still goes into borderElements but not into
                    // the dictionary.
                    if( direction != Position.CENTRE && borderElementsByDirection.ContainsKey( direction ) == false)
                    {
                        borderElementsByDirection.Add(direction, found);
                    }

				}
			}
		}

		// The array keeps scan order, so neighbours from the lower row come first.
		borderElements = borderElemetsList.ToArray();

	}


	/// <summary>
	/// Coroutine: nothing happens unless the caller runs it through StartCoroutine or yields it. It
	/// replaces fieldObject without calling RemoveObject and parents the object to the locator,
	/// keeping its local scale. It can snap position and rotation to the locator, then awaits each
	/// effector's ObjectAddedToParent in list order. Only after that come the character,
	/// collectible and init-command steps.
	/// </summary>
	public IEnumerator PlaceObject(FieldElementObject obj, bool snapPosition = true, bool snapRotation = true)
    {
		if (terrainLocator != null)
		{
			fieldObject = obj;
			Vector3 scale = fieldObject.transform.localScale;
			fieldObject.transform.parent = terrainLocator;
            fieldObject.transform.localScale = scale;
			if (snapPosition)
            {
				fieldObject.transform.localPosition = Vector3.zero;
			}
            if (snapRotation)
            {
                fieldObject.transform.localEulerAngles = Vector3.zero;
            }
            // Each nested coroutine is yielded, so one effector finishes before the next starts.
            for ( int i = 0; i < fieldElementEffectors.Count; i++ )
            {
                yield return StartCoroutine( fieldElementEffectors[ i ].ObjectAddedToParent( obj ) );
            }
            // Character handling needs a floor piece. On a cell without one, a Character skips
            // this block, including its pickup check, and goes to the Collectible test instead.
            if( floorPieceRef != false && obj is Character )
            {
                CharacterStateControl character = ( obj as Character ).characterStateControl;
                // Only spawned characters mark the floor as occupied. A spawned character that is
                // not alive is not kept as the cell's object: fieldObject is cleared right after
                // the floor is marked.
                if( character.isSpawned )
                {
                    floorPieceRef.ItemOnMe( true );
                    if( !character.IsAlive() )
                    {
                        fieldObject = null;
                    }
                }


                // Runs for every character placed on a cell that has a floor piece, whether
                // spawned or not, and whether alive or not.
                CheckAndRemovePickups( character );
            }
            else if(obj is Collectible)
            {
                // With Once, the forced collectible type applies to a single placement: the first
                // Collectible placed here switches it back to Off.
                if( forceCollectibleType == ForceCollectible.Once )
                {
                    forceCollectibleType = ForceCollectible.Off;
                }
            }

            // Init commands tied to placement run last, after the effectors and pickups, and only
            // if the cell has an InitCommandHandler component.
            InitCommandHandler initCommandHandler = GetComponent<InitCommandHandler>();
            if( initCommandHandler )
            {
                initCommandHandler.ActivateCommandsOnPlacement( this, obj );
            }
        }
        else
        {
			// With no locator nothing is parented or recorded: fieldObject keeps its previous
			// value, and no effector or command runs.
			Debug.LogError("FieldElement.PlaceObject(): Trying to place object on FieldElement that has no locator.");
		}

        
	}

    /// <summary>
    /// Decides, for each pickup, whether this character collects it or only hides it.
    /// NoEnemiesInEasy pickups are hidden from enemies only in easy mode, NoEnemies pickups are
    /// hidden from every enemy, and any other behaviour is collected by any character. For example,
    /// an enemy on a cell with one NoEnemies and one NoEnemiesInEasy pickup in normal mode hides
    /// the first and collects the second.
    /// </summary>
    void CheckAndRemovePickups(CharacterStateControl characterOnElement)
    {
        for( int i = 0; i < pickups.Count; i++ )
        {
            bool pickup = true;
            if( pickups[ i ].pickupBehaviour == Pickup.PickupBehaviour.NoEnemiesInEasy )
            {
                if( characterOnElement is EnemyStateControl )
                {
                    if(isEasyMode)
                    {
                        pickup = false;
                    }
                    
                }
            }
            else if( pickups[i].pickupBehaviour == Pickup.PickupBehaviour.NoEnemies )
            {
                if(characterOnElement is EnemyStateControl )
                {
                    pickup = false;
                }
            }

            if( pickup )
            {
                pickups[ i ].PickedUp( characterOnElement );
            }
            else
            {
                pickups[ i ].HidePickup();
            }
            
        }
    }

    /// <summary>
    /// Reveals every pickup, including ones that were never hidden. RemoveObject calls it so that
    /// pickups hidden from a departing enemy reappear.
    /// </summary>
    void CheckForHiddenPickups()
    {
        for( int i = 0; i < pickups.Count; i++ )
        {
            pickups[ i ].ShowPickup();
        }
    }

    /// <summary>
    /// Stacks the new pickup on top of those already here, starting from the locator. Each existing
    /// pickup adds a gap of 0.05 times the scene root's vertical scale plus its own height, and the
    /// new one then adds one more gap and half its height, so its centre sits above the stack. With
    /// root scale y = 2, existing heights 0.1 and 0.2, and new height 0.3: 0.1+0.1, 0.1+0.2,
    /// 0.1+0.15, giving locator y + 0.75.
    /// </summary>
    public void PlacePickup(Pickup pickup)
    {
		// Without a scene root the gap is an unscaled 0.05.
		float multiplier = 1f;
		if (MasterControl.instance.sceneRootObject != null)
        {
			multiplier = MasterControl.instance.sceneRootObject.transform.localScale.y;
		}

		Vector3 position = GetLocator().position;
		float pickupOffset = 0.05f * multiplier;
		for (int p = 0; p < pickups.Count; p++)
        {
			position.y += pickupOffset;
			position.y += pickups[p].PickupHeight();
		}
		position.y += pickupOffset;
		position.y += pickup.PickupHeight() / 2f;
		// Only the world position is set; x and z come from the locator. The pickup is added to
		// the list after positioning, so its own height is not counted in its offset.
		pickup.transform.position = position;

		pickups.Add(pickup);

	}

	/// <summary>
	/// Drops the pickup from the stack, doing nothing if it is absent, and re-places the remaining
	/// ones from the locator upward. Each one goes to the running total of fixed 0.05 gaps and
	/// heights up to and including its own: with heights 0.1 and 0.2 they land at locator y + 0.15
	/// and + 0.4. The removed pickup itself is neither moved nor destroyed.
	/// </summary>
	public void RemovePickup(Pickup pickup)
	{
		pickups.Remove(pickup);
		Vector3 position = GetLocator().position;
		for (int p = 0; p < pickups.Count; p++)
		{
			position.y += 0.05f;
			position.y += pickups[p].PickupHeight();
			pickups[p].transform.position = position;
		}
	}
    

    /// <summary>
    /// Sets both the mode and the type it forces. With Once, the next Collectible placed through
    /// PlaceObject turns the mode back to Off.
    /// </summary>
    public void ForceCollectibleSpawnType(CollectibleType collectibleType, ForceCollectible type)
    {
        forceCollectibleType = type;
        forcedCollectibleType = collectibleType;
    }


    public FieldElementObject GetObject()
    {
        return fieldObject;
    }


    /// <summary>
    /// Unity's bool conversion treats a destroyed occupant as absent, so this returns null for one.
    /// The is test then narrows to the subtype; GetCharacter works the same way.
    /// </summary>
    public Collectible GetCollectible()
    {
        if( fieldObject && fieldObject is Collectible )
        {
            return fieldObject as Collectible;
        }
        return null;
    }

    public Character GetCharacter()
    {
        if( fieldObject && fieldObject is Character )
        {
            return fieldObject as Character;
        }
        return null;
    }

    /// <summary>
    /// Shortcut to the character's state control; returns null when the cell holds no Character.
    /// </summary>
    public CharacterStateControl GetCharacterStateControl()
    {
        if( fieldObject && fieldObject is Character )
        {
            return ( fieldObject as Character ).characterStateControl;
        }
        return null;
    }

    /// <summary>
    /// Detaches the occupant logically: it re-enables the object if disabled, clears the floor's
    /// item flag, hides any target indicator, reshows hidden pickups and clears fieldObject. It
    /// returns what was there, possibly null. The object is not reparented or moved; from here the
    /// caller handles it.
    /// </summary>
    public FieldElementObject RemoveObject()
    {
        // A disabled occupant is switched back on before it is handed back to the caller.
        if(fieldObject && fieldObject.enabled == false)
        {
            fieldObject.enabled = true;
        }

        FieldElementObject removedObject = fieldObject;
        if(floorPieceRef != false && fieldObject)
        {
            floorPieceRef.ItemOnMe( false );
        }
        

        if(targetIndicator)
        {
            HideTargetIndicator();
        }

        CheckForHiddenPickups();
        fieldObject = null;
        return removedObject;
	}


    /// <summary>
    /// Records the selection, passes it to the occupant and highlights the floor. Selecting a cell
    /// that holds a collectible leaves the floor highlight unchanged, while deselecting always
    /// reaches the floor.
    /// </summary>
    public void ShowFloorSelected(bool selected)
    {
        m_Selected = selected;
        if ( fieldObject )
        {
            fieldObject.SetSelected( selected );
        }

        if( floorPieceRef != false )
        {
            if( !( fieldObject is Collectible && selected ) )
            {
                floorPieceRef.ShowSelected( selected );
            }
        }
    }

    /// <summary>
    /// Only sets the floor piece's item flag; fieldObject is not touched, and a cell without a
    /// floor piece ignores the call.
    /// </summary>
    public void ShowFloorHasItem( bool hasItem )
    {
        if( floorPieceRef != false )
        {
            floorPieceRef.ItemOnMe( hasItem );
        }
    }

    /// <summary>
    /// End-of-round tick: effectors first, newest to oldest, then the occupant, then the spawn
    /// counters. Walking backwards keeps the loop valid if an effector removes itself from this
    /// list during its own RoundComplete.
    /// </summary>
    public void RoundComplete()
    {
        for( int i = fieldElementEffectors.Count - 1; i > -1; i-- )
        {
            fieldElementEffectors[i].RoundComplete();
        }

        if( fieldObject )
        {
            fieldObject.RoundComplete();
        }

        if(allowEnemySpawn)
        {
            // Counters grow only on enemy spawn cells; on every other cell they stay at their
            // starting value.
            turnsSinceLastSpawn++;
            roundsSinceDeathHere++;
        }
        
    }

    /// <summary>
    /// Coroutine. The floor piece is told first, synchronously. Then, only if a Character stands
    /// here, each effector's CharacterOnMeTurnBegins is awaited in list order.
    /// </summary>
    public IEnumerator CharacterTurnBegins()
    {
        if( floorPieceRef != false )
        {
            floorPieceRef.CharacterTurnBegins();
        }

        if( fieldObject is Character )
        {
            var character = fieldObject as Character;
            for( int i = 0; i < fieldElementEffectors.Count; i++ )
            {
                yield return StartCoroutine( fieldElementEffectors[ i ].CharacterOnMeTurnBegins( character ) );
            }
        }
    }

    /// <summary>
    /// Without an occupant this only logs a warning; with one, the floor piece, if present, gets
    /// CharacterTurnExecute. A Player occupant also switches off the environment's active-object
    /// FX.
    /// </summary>
    public void CharacterMoveInit()
    {
        if( !fieldObject )
        {
            Debug.LogWarning( "FieldElement does not contain attached FieldObject... How did this get called?" );
        }
        else if( floorPieceRef != false )
        {
            floorPieceRef.CharacterTurnExecute();
        }

        if( fieldObject is Player )
        {
            EnvironmentControl.instance.activeObjectFX.Deactivate();
        }

    }

    /// <summary>
    /// The same FX shutdown as in CharacterMoveInit, but only for a live Player occupant; other
    /// occupants leave it alone.
    /// </summary>
    public void CharacterTurnEnd()
    {
        if( fieldObject && fieldObject is Player )
        {
            EnvironmentControl.instance.activeObjectFX.Deactivate();
        }

    }

    /// <summary>
    /// Teardown before the cell goes away. The occupant gets to clean up, and every pickup and
    /// effector is destroyed and both lists emptied, so later tick calls find nothing to run. The
    /// fieldObject reference itself is kept.
    /// </summary>
    internal void CleanUpPreDestruction()
    {

        var currentObject = GetObject();
        if ( currentObject )
        {
            currentObject.CleanUpPreDestruction();
        }


        for( int i = 0; i < pickups.Count; i++ )
        {
            pickups[ i ].DestroyMe();
        }
        pickups.Clear();
    
        for(int i = 0; i < fieldElementEffectors.Count; i++)
        {
            fieldElementEffectors[ i ].CleanupAndDestroy();
        }
        fieldElementEffectors.Clear();

    }
    


    /// <summary>
    /// Maps terrain to a Resources path. Only Wall and Exit have their own prefabs, and every other
    /// listed type loads the default floor. A type with no case logs a warning and also falls back
    /// to the floor path.
    /// </summary>
    private string resourceName
    {
        get
        {
            switch(terrain)
            {
                case TerrainType.FloorDefault:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.Wall:
                    return "Prefabs/Terrain/SlumsCover";
                case TerrainType.Destructible:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.Exit:
                    return "Prefabs/Terrain/ExitPoint";
                case TerrainType.NitriumBox:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.Generator:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.PotPlant:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.Beater:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.PsychicWard:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.BarrelExplosive:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.BargeMooring:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.PowerCoreWeakPoint:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.PowerCore:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.TrainControls:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.HoverMine:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.LogicGate:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.BoozeBarrel:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.JusticeCrate:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.GemCrate:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.MutantLeech:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.FlamingBarrel:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.BarrelExplosive_Zero:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.JusticeEngineGenerator:
                    return "Prefabs/Terrain/FloorDefault";
                case TerrainType.ReactorPole:
                    return "Prefabs/Terrain/FloorDefault";
                default:
                    Debug.LogWarning( "Unhandled Terrain Type in FieldElement resource path creator! using 'FloorDefault' as fallback!!!!" );
                    return "Prefabs/Terrain/FloorDefault";
            }
		}
	}

    /// <summary>
    /// While an indicator is shown, a second call keeps the existing one. A new indicator is
    /// fetched from EnvironmentControl, moved to the locator and then activated.
    /// </summary>
    public void ShowTargetIndicator()
    {
        if( targetIndicator == null )
        {
            targetIndicator = EnvironmentControl.instance.GetTargetIndicator();
            targetIndicator.transform.position = GetLocator().position;
            targetIndicator.Activate();
        }
    }

    /// <summary>
    /// Deactivates the indicator and drops the reference; does nothing when none is shown.
    /// </summary>
    public void HideTargetIndicator()
    {
        if( targetIndicator != null )
        {
            targetIndicator.Deactivate();
            targetIndicator = null;
        }
    }

    public bool IsShowingTargetIndicator()
    {
        return targetIndicator != null;
    }


    /// <summary>
    /// Hands the commands to this cell's InitCommandHandler and fires their init-time activation at
    /// once; activation on placement happens later, in PlaceObject. Without the component the
    /// commands are dropped with a warning.
    /// </summary>
    public void HandleInitCommands(List<GameFieldCommand> initCommands)
    {
        InitCommandHandler initCommandHandler = GetComponent<InitCommandHandler>();
        if( initCommandHandler )
        {
            initCommandHandler.AddCommands( initCommands );
            initCommandHandler.ActivateCommandsOnInit(this);
        }
        else
        {
            Debug.LogWarning( "Tried to handle Init Commands, but no InitCommandHandler component on " + transform.name );
        }
    }



    /// <summary>
    /// Appends without checking for duplicates. PlaceObject and CharacterTurnBegins run effectors
    /// in this order, and RoundComplete runs them in reverse.
    /// </summary>
    public void RegisterFieldElementEffector(FieldElementEffector effector)
    {
        fieldElementEffectors.Add( effector );
    }

    /// <summary>
    /// If an effector of the same type is already registered, no effector is created and the
    /// existing one's duration becomes the larger of the two: existing 2 with new 5 gives 5, and
    /// existing 5 with new 2 stays 5. Otherwise a new effector is obtained for the type, given the
    /// duration, initialised on this cell and registered. The return value is the effector now
    /// carrying the effect.
    /// </summary>
    public FieldElementEffectorPersistentEffect AddPersistentEffectToTile( PersistentStateControl.PersistentEffectType type, int duration )
    {
        FieldElementEffectorPersistentEffect element = null;
        bool removeExisting = false;
        for( int i = 0; i < fieldElementEffectors.Count; i++ )
        {
            if( fieldElementEffectors[ i ] is FieldElementEffectorPersistentEffect )
            {
                FieldElementEffectorPersistentEffect persElement = fieldElementEffectors[ i ] as FieldElementEffectorPersistentEffect;
                if( persElement.type == type )
                {
                    // The flag records that a matching effector was found; that effector is kept,
                    // not removed. If several match, each is extended and the last one found is
                    // returned.
                    removeExisting = true;
                    persElement.duration = Mathf.Max( persElement.duration, duration );
                    element = persElement;
                }
            }
        }

        if(!removeExisting)
        {
            FieldElementEffectorPersistentEffect persEffect = FieldElementEffectorPersistentEffect.GetEffector( type );
            persEffect.duration = duration;
            persEffect.Init( this );
            RegisterFieldElementEffector( persEffect );

            element = persEffect;
        }

        

        
        return element;
    }

    /// <summary>
    /// Stores one index per path name; adding a name again overwrites its index.
    /// </summary>
    public void AddTutorialPathInfo(string pathName, int index)
    {
        if( tutorialPathInfo.ContainsKey( pathName ) )
        {
            tutorialPathInfo[ pathName ] = index;
        }
        else
        {
            tutorialPathInfo.Add( pathName, index );
        }

    }

    /// <summary>
    /// Returns -1 for a path name that is not recorded on this cell.
    /// </summary>
    public int GetTutorialPathIndex(string pathName)
    {
        if( tutorialPathInfo.ContainsKey( pathName ) )
        {
            return tutorialPathInfo[ pathName ];
        }
        return -1;
    }
    
    /// <summary>
    /// Copies the keys into a new list, so the caller can change the list without affecting this
    /// cell's data.
    /// </summary>
    public List<string> GetPathNames()
    {
        List<string> names = new List<string>();

        foreach( KeyValuePair<string, int> pair in tutorialPathInfo )
        {
            names.Add( pair.Key );
        }

        return names;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy; changes made by the caller show up in this cell's
    /// lookups.
    /// </summary>
    public Dictionary<string,int> GetTutorialPathInfo()
    {
        return tutorialPathInfo;
    }

	/// <summary>
	/// Fetches a path FX on every call and keeps only the latest one in tutorialPath. The FX is
	/// placed at the locator and activated with this cell and the delay.
	/// </summary>
	public void ShowTutorialPath(float delay)
    {
        tutorialPath = EnvironmentControl.instance.GetTutorialPathFX();
        tutorialPath.transform.position = GetLocator().position;
        tutorialPath.Activate(this, delay);
    }

    /// <summary>
    /// Does nothing if no path FX was fetched yet. The reference survives, so a later call
    /// deactivates the same FX again.
    /// </summary>
    public void HideTutorialPath()
    {
        if( tutorialPath )
        {
            tutorialPath.Deactivate();
        }

    }



    /// <summary>
    /// Returns true as soon as any registered persistent effect has type Fire; other kinds of
    /// effector are ignored. A null or empty list gives false.
    /// </summary>
    public bool IsOnFire()
    {
        if(fieldElementEffectors == null || fieldElementEffectors.Count == 0)
        {
            return false;
        }
        for( int i = 0; i < fieldElementEffectors.Count; i++ )
        {
            if( fieldElementEffectors[ i ] is FieldElementEffectorPersistentEffect )
            {
                if( ( fieldElementEffectors[ i ] as FieldElementEffectorPersistentEffect ).type == PersistentStateControl.PersistentEffectType.Fire )
                {
                    return true;
                }
            }
        }

        return false;
    }




    /// <summary>
    /// Returns the two ring cells flanking the given direction, each only if present, in a fixed
    /// order: TOP_CENTRE gives TOP_LEFT then TOP_RIGHT, and TOP_LEFT gives CENTRE_LEFT then
    /// TOP_CENTRE. The list can hold zero, one or two cells, and a value without a case, such as
    /// CENTRE, gives an empty list. CreateBorderReferences must have built the dictionary first.
    /// </summary>
    public List<FieldElement> GetGeneralNeighboursByDirection(Position direction)
    {
        
        List<FieldElement> toReturn = new List<FieldElement>();

        switch( direction )
        {
            case Position.TOP_LEFT:
                {
                    if( borderElementsByDirection.ContainsKey( Position.CENTRE_LEFT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.CENTRE_LEFT ] );
                    }
                    if( borderElementsByDirection.ContainsKey( Position.TOP_CENTRE ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.TOP_CENTRE ] );
                    }
                    break;
                }
            case Position.TOP_CENTRE:
                {
                    if( borderElementsByDirection.ContainsKey( Position.TOP_LEFT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.TOP_LEFT ] );
                    }
                    if( borderElementsByDirection.ContainsKey( Position.TOP_RIGHT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.TOP_RIGHT ] );
                    }
                    break;
                }
            case Position.TOP_RIGHT:
                {
                    if( borderElementsByDirection.ContainsKey( Position.TOP_CENTRE ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.TOP_CENTRE ] );
                    }
                    if( borderElementsByDirection.ContainsKey( Position.CENTRE_RIGHT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.CENTRE_RIGHT ] );
                    }
                    break;
                }
            case Position.CENTRE_LEFT:
                {
                    if( borderElementsByDirection.ContainsKey( Position.TOP_LEFT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.TOP_LEFT ] );
                    }
                    if( borderElementsByDirection.ContainsKey( Position.BOTTOM_LEFT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.BOTTOM_LEFT ] );
                    }
                    break;
                }
            case Position.CENTRE_RIGHT:
                {
                    if( borderElementsByDirection.ContainsKey( Position.TOP_RIGHT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.TOP_RIGHT ] );
                    }
                    if( borderElementsByDirection.ContainsKey( Position.BOTTOM_RIGHT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.BOTTOM_RIGHT ] );
                    }
                    break;
                }
            case Position.BOTTOM_LEFT:
                {
                    if( borderElementsByDirection.ContainsKey( Position.CENTRE_LEFT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.CENTRE_LEFT ] );
                    }
                    if( borderElementsByDirection.ContainsKey( Position.BOTTOM_CENTRE ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.BOTTOM_CENTRE ] );
                    }
                    break;
                }
            case Position.BOTTOM_CENTRE:
                {
                    if( borderElementsByDirection.ContainsKey( Position.BOTTOM_LEFT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.BOTTOM_LEFT ] );
                    }
                    if( borderElementsByDirection.ContainsKey( Position.BOTTOM_RIGHT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.BOTTOM_RIGHT ] );
                    }
                    break;
                }
            case Position.BOTTOM_RIGHT:
                {
                    if( borderElementsByDirection.ContainsKey( Position.CENTRE_RIGHT ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.CENTRE_RIGHT ] );
                    }
                    if( borderElementsByDirection.ContainsKey( Position.BOTTOM_CENTRE ) )
                    {
                        toReturn.Add( borderElementsByDirection[ Position.BOTTOM_CENTRE ] );
                    }
                    break;
                }
            
        }

        return toReturn;
    }

    
    /// <summary>
    /// Picks the cell to move to in a direction. Without matchCollectibleType it returns the direct
    /// neighbour unless that cell is missing or holds a locked exit, and it never looks further.
    /// With it, this cell must hold a collectible. The direct neighbour wins if it holds an
    /// unlocked exit or a collectible of the same type, or is pathOriginElement; otherwise the
    /// flanking cells are tried in GetGeneralNeighboursByDirection order.
    /// </summary>
    public FieldElement GetBestNeighbourByDirection(Position direction, bool matchCollectibleType, FieldElement pathOriginElement = null)
    {
        
        if( matchCollectibleType )
        {
            CollectibleType typeToMatch;
            var thisCollectible = GetCollectible();
            if( thisCollectible )
            {
                typeToMatch = thisCollectible.type;
            }
            else
            {
                return null;
            }
            

            // A locked exit straight ahead ends the search with null. The flanking cells are tried
            // only when the direct neighbour is missing or holds neither an exit nor a match.
            if( borderElementsByDirection.ContainsKey( direction ) )
            {
                ExitPoint exitPointNeighbour = borderElementsByDirection[ direction ].GetObject() as ExitPoint;
                if( exitPointNeighbour )
                {
                    if( exitPointNeighbour.IsLocked() )
                    {
                        return null;
                    }
                    else
                    {
                        return borderElementsByDirection[ direction ];
                    }
                }
                else
                {
                    var collectible = borderElementsByDirection[ direction ].GetCollectible();
                    // pathOriginElement counts only as the direct neighbour, never among the
                    // flanking cells.
                    if( (collectible && collectible.type == typeToMatch) || pathOriginElement != null && borderElementsByDirection[direction] == pathOriginElement )
                    {
                        return borderElementsByDirection[ direction ];
                    }
                }
            }

            // Example: this cell holds a type A collectible, TOP_CENTRE holds type B and TOP_LEFT
            // holds type A. The direct check fails and TOP_LEFT is returned; if no flank matched,
            // the method would reach the final null.
            var generalNeighbours = GetGeneralNeighboursByDirection( direction );
            if(generalNeighbours != null && generalNeighbours.Count > 0)
            {
                foreach( FieldElement neighbour in generalNeighbours )
                {
                    // Among the flanks a locked exit is skipped rather than ending the search, and
                    // an unlocked exit is taken before collectibles are checked.
                    ExitPoint exitPointNeighbour = neighbour.GetObject() as ExitPoint;
                    if( exitPointNeighbour )
                    {
                        if( exitPointNeighbour.IsLocked() )
                        {
                            continue;
                        }
                        else
                        {
                            return neighbour;
                        }
                    }

                    var collectible = neighbour.GetCollectible();
                    if( collectible != null && collectible.type == typeToMatch )
                    {
                        return neighbour;
                    }

                }
            }
            else
            {
                return null;
            }
        }
        else
        {
            if ( borderElementsByDirection.ContainsKey( direction ) )
            {
                ExitPoint exitPointNeighbour = borderElementsByDirection[ direction ].GetObject() as ExitPoint;
                if( exitPointNeighbour == null || exitPointNeighbour.IsLocked() == false)
                {
                    return borderElementsByDirection[ direction ];
                }
            }
        }
        
        return null;
    }

    /// <summary>
    /// Turns off the collider cached in Awake and leaves a cell without one unchanged. Nothing in
    /// this class turns it back on.
    /// </summary>
    public void DisableCollider()
    {
        if(m_collider != null )
        {
            m_collider.enabled = false;
        }
    }

    /// <summary>
    /// Scans the pickup stack for any PickupJusticeCoin; an empty stack gives false.
    /// </summary>
    public bool HasJusticeToken()
    {
        for( int i = 0; i < pickups.Count; i++ )
        {
            if(pickups[i] is PickupJusticeCoin )
            {
                return true;
            }
        }
        return false;
    }
}
