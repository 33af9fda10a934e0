/*
 * Draws a grid-based vision area around a character and answers range queries against the same
 * area. Awake allocates mesh buffers and a child static quad, and InitForCharacter binds the
 * component to a CharacterStateControl and subscribes to selection and pickup events.
 * ShowVisibleArea has BuildVisibleLists fill the visible, partial-ring and occluded tile lists. It
 * then appends occluded tiles, full tiles, ring tiles and border pieces into shared vertex, face,
 * UV and colour buffers, and RebuildMesh uploads them as three submeshes. The query methods call
 * BuildVisibleLists again and so overwrite those same lists. Activation and deactivation
 * coroutines animate tint and position, and each frame they check isActive so that a newer call
 * cuts an older transition short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// MonoBehaviour that needs a MeshFilter, a MeshRenderer and a ScrollingUVs on the same object, and
/// InitForCharacter must run before any method that reads characterStateControl.
/// </summary>
public class CharacterVision : MonoBehaviour
{
    /// <summary>
    /// Template tile mesh that is copied once per visible, ring or occluded tile;
    /// ColorVertAsInterior gives special treatment only to vertex indices 0 to 3, and every higher
    /// index gets the interior colour.
    /// </summary>
    public Mesh meshReference;
    protected Renderer m_Renderer;
    /// <summary>
    /// Border pieces used around the fully visible square when forceKeepActive is off; a piece is
    /// added on each side whose neighbour in gridDirection is missing from the same list.
    /// </summary>
    public MeshBorder[] meshBorders;
    /// <summary>
    /// Border pieces used for the partial ring, and for every list while forceKeepActive is on.
    /// </summary>
    public MeshBorder[] meshBordersPartial;

    /// <summary>
    /// Copy of the loaded opaque material that FlashOpaque swaps into material slot 0 for the
    /// middle phase of the flash.
    /// </summary>
    private Material flashOpaqueMaterial;
    /// <summary>
    /// Full tiles evaluate these gradients at 0, and ring tiles evaluate them at 1 minus the
    /// fractional view distance; the Locked variants replace them while forceKeepActive is on.
    /// </summary>
    private Gradient colorBorderGradient;
    private Gradient colorTileEdgeGradient;
    private Gradient colorTileInteriorGradient;
    private Color colorOccludedTile;
    private Gradient colorLockedBorderGradient;
    private Gradient colorLockedTileEdgeGradient;
    private Gradient colorLockedTileInteriorGradient;
    private Gradient flashOpaqueGradient;
    /// <summary>
    /// Tint of the static quad; ActivateTransition fades it in from the alpha-0 Clear copy, and
    /// TutorialCharacterVisionColorBright may raise its alpha.
    /// </summary>
    private Color staticMeshColor;
    /// <summary>
    /// Untouched copy of the static colour, used to restore staticMeshColor after the tutorial
    /// brightening.
    /// </summary>
    private Color staticMeshColorDelta;
    private Color staticMeshColorClear;
    private Color staticMeshColorLocked;
    private Color staticMeshColorLockedClear;

    /// <summary>
    /// Output mesh rebuilt from the buffers below on every ShowVisibleArea; the vertex, UV and
    /// colour lists are appended in step so that index i in each refers to the same vertex.
    /// </summary>
    private Mesh visiblityMesh;
    private List<Vector3> meshVectors;
    private List<int> meshFaces;
    private List<int> meshBorderFaces;
    /// <summary>
    /// Triangle indices for submesh 2 (occluded tiles); meshFaces feeds submesh 0 and
    /// meshBorderFaces feeds submesh 1.
    /// </summary>
    private List<int> meshOccludedFaces;
    private List<Vector2> meshUVs;
    private List<Color> meshColors;
    /// <summary>
    /// Number of vertices appended so far, added to each template triangle index; after two copies
    /// of a 4-vertex tile it is 8, so template index 2 becomes 10.
    /// </summary>
    private int meshFaceOffset;
    protected List<FieldElement> visibleTiles; //List of elements that can actually be seen
    protected List<FieldElement> partiallyVisibleTiles; //List of tiles that can occassionally be seen, used to build borders.
    /// <summary>
    /// Reallocated at grid size on each BuildVisibleLists call and indexed [col, row];
    /// CheckListForOcclusion only counts an occluder if its cell is set here, meaning it lies
    /// inside the scanned area.
    /// </summary>
    protected FieldElement[,] allVisibleTiles; //List of every tile that can be seen, grid format for quick reference.
    protected List<FieldElement> occludedTiles; //List of tiles that can be seen somewhat, but not clearly.
    protected CharacterStateControl characterStateControl;
    /// <summary>
    /// Extra range from collectibles along the current selection path; it is added to viewDistance
    /// when drawing and querying, and it returns to 0 on each selection event.
    /// </summary>
    protected float selectionViewBonus;


    public bool isActive { get; private set; }
    /// <summary>
    /// Range gained per collectible type, used both for permanent pickups and for the temporary
    /// selection bonus; entries of the same type stack.
    /// </summary>
    public RangeBonus[] rangeBonus;
    [Header("Turn this on to have a 'hidden' character vision")]
    public bool disableVisuals = false;

    [Header("Use this to lock vision to a particular distance")]
    public bool lockViewDistance = false;
    /// <summary>
    /// Distance that ResetViewDistance applies when lockViewDistance is on, taking priority over
    /// the weapon range.
    /// </summary>
    public float lockedViewDistance;

    [System.Serializable]
    public struct MeshBorder
    {
        /// <summary>
        /// CheckForTileNextToTile adds x to the row and y to the column, so x is the row step and y
        /// the column step.
        /// </summary>
        public int2 gridDirection;//Grid direction from character position, for checking valid tiles
        public Mesh meshReference;//Origin mesh, for constructing world representation
    }

    [System.Serializable]
    public struct RangeBonus
    {
        public CollectibleType collectibleType;
        public float rangeBonus;
    }

    /// <summary>
    /// Integer part of the last distance given to BuildVisibleLists; 2.5 gives 2, which is a 5x5
    /// square.
    /// </summary>
    private int fullyVisibleDistance;//how far the character can see. The border tiles encompass this plus one more tile.
    /// <summary>
    /// Fractional part of that distance; 2.5 gives 0.5, and any value above 0 adds a ring one tile
    /// further out.
    /// </summary>
    private float partialVisibilityValue;

    /// <summary>
    /// Replaced by ResetViewDistance during InitForCharacter, so this default only holds until
    /// then.
    /// </summary>
    public float viewDistance = 2.5f;
    /// <summary>
    /// While true, Deactivate does nothing, the colour getters return the locked gradients, and the
    /// partial border meshes are used for every list.
    /// </summary>
    private bool forceKeepActive;


    private ScrollingUVs scrollingUVs;
    private Vector2 scrollingUVSpeed;
    /// <summary>
    /// Reversed half-speed scroll used while locked; a rate of (0.2, 0) becomes (-0.1, 0).
    /// </summary>
    private Vector2 scrollingUVSpeedLocked;


    /// <summary>
    /// Static quad scaled to 2 × distance + 1 in ShowVisibleArea so that it covers the scanned
    /// square.
    /// </summary>
    private Transform staticMeshTransform;
    private Renderer staticMeshRender;

    #region BUILD

    /// <summary>
    /// Loads two prefabs from Resources and reads TTEColors.instance, so both must be available
    /// when this object wakes.
    /// </summary>
    protected virtual void Awake()
    {
        SetupColors();
        visibleTiles = new List<FieldElement>();
        partiallyVisibleTiles = new List<FieldElement>();
        occludedTiles = new List<FieldElement>();
        flashOpaqueMaterial = new Material(Resources.Load<Material>("Prefabs/FX/VisionQuadOpaque"));
        meshVectors = new List<Vector3>();
        meshFaces = new List<int>();
        meshBorderFaces = new List<int>();
        meshOccludedFaces = new List<int>();
        meshUVs = new List<Vector2>();
        meshColors = new List<Color>();
        visiblityMesh = new Mesh();
        // Assigns this mesh instance to the filter, so later RebuildMesh calls change what is
        // drawn without reassigning it.
        GetComponent<MeshFilter>().mesh = visiblityMesh;
        m_Renderer = GetComponent<MeshRenderer>();

        staticMeshColor = TTEColors.instance.visionColorStatic;
        staticMeshColorDelta = staticMeshColor;
        staticMeshColorClear = staticMeshColor;
        staticMeshColorClear.a = 0;
        staticMeshColorLocked = TTEColors.instance.visionColorStaticLocked;
        staticMeshColorLockedClear = staticMeshColorLocked;
        staticMeshColorLockedClear.a = 0;
        scrollingUVs = GetComponent<ScrollingUVs>();
        scrollingUVSpeed = scrollingUVs.uvAnimationRate;
        scrollingUVSpeedLocked = scrollingUVSpeed * -0.5f;
        staticMeshRender = Instantiate(Resources.Load<Renderer>("Prefabs/FX/VisionQuadStatic"));
        staticMeshTransform = staticMeshRender.transform;
        // Copies this transform's values onto the quad, parents it, and then writes back the
        // copied local scale, because changing the parent keeps world scale and would otherwise
        // alter the local scale.
        Utilities.CopyValuesBetweenTransforms(transform, staticMeshTransform);
        Vector3 currentScale = staticMeshTransform.localScale;
        staticMeshTransform.parent = transform;
        staticMeshTransform.localScale = currentScale;
        // The quad stays hidden until ActivateWithYield enables it.
        staticMeshRender.enabled = false;
    }

    /// <summary>
    /// Caches the gradients from TTEColors; DebugRebuildColors calls this again so that edited
    /// colours take effect.
    /// </summary>
    private void SetupColors()
    {
        colorBorderGradient = TTEColors.instance.visionColorBorderGradient;
        colorTileEdgeGradient = TTEColors.instance.visionColorTileEdgeGradient;
        colorTileInteriorGradient = TTEColors.instance.visionColorTileInteriorGradient;
        colorOccludedTile = TTEColors.instance.visionColorOccludedTile;
        colorLockedBorderGradient = TTEColors.instance.visionColorLockedBorderGradient;
        colorLockedTileEdgeGradient = TTEColors.instance.visionColorLockedTileEdgeGradient;
        colorLockedTileInteriorGradient = TTEColors.instance.visionColorLockedTileInteriorGradient;
        flashOpaqueGradient = TTEColors.instance.visionColorOpaqueFlashGradient;
    }

    /// <summary>
    /// Redraws only when active, and it passes viewDistance without the selection bonus.
    /// </summary>
    public void DebugRebuildColors()
    {
        SetupColors();
        if (isActive)
        {
            ShowVisibleArea(characterStateControl.characterFieldElement, viewDistance);
        }
    }

    /// <summary>
    /// Player characters also subscribe to the selection events, while every character subscribes
    /// to collectible pickups.
    /// </summary>
    public void InitForCharacter(CharacterStateControl characterStateControl)
    {
        this.characterStateControl = characterStateControl;
        if (characterStateControl is PlayerStateControl)
        {
            PlayerStateControl pStateControl = (PlayerStateControl)characterStateControl;
            pStateControl.selectionControlRef.SelectionStartedEvent += SelectionStarted;
            pStateControl.selectionControlRef.SelectionEndedEvent += SelectionEnded;
            pStateControl.selectionControlRef.SelectionUpdatedEvent += SelectionUpdated;
        }
        // Runs after characterStateControl is assigned, because ResetViewDistance reads the weapon
        // from it.
        ResetViewDistance();
        characterStateControl.collectiblePickedUpEvents += CollectiblePickedUp;
    }

    /// <summary>
    /// Lifts the vision object slightly above the tile locator.
    /// </summary>
    private Vector3 positionOffset = new Vector3(0, 0.05f, 0);

    public void ActivateThenDeactivate(float deactivateAfterSeconds)
    {
        StartCoroutine(ActivateThenDeactivateRoutine(deactivateAfterSeconds));
    }

    /// <summary>
    /// Waits for the whole activation animation, then the given seconds, and then starts a
    /// deactivation with a 0.1 s delay.
    /// </summary>
    IEnumerator ActivateThenDeactivateRoutine(float deactivateAfterSeconds)
    {
        yield return StartCoroutine(ActivateWithYield(true));
        yield return new WaitForSeconds(deactivateAfterSeconds);
        Deactivate(0.1f);
    }

    /// <summary>
    /// Does nothing if already active, so repeated calls never start overlapping activation
    /// transitions.
    /// </summary>
    public void Activate()
    {
        if (isActive == false)
        {
            StartCoroutine(ActivateWithYield(false));
        }
    }

    /// <summary>
    /// forceActivate repositions, redraws and replays the transition even when already active;
    /// doYield decides whether the caller waits for the animation to finish.
    /// </summary>
    public IEnumerator ActivateWithYield(bool doYield, bool forceActivate = false)
    {
        if ((isActive == false) || (forceActivate == true))
        {
            // Set before the transition starts, so any running DeactivateTransition sees true and
            // leaves its loops on the next frame.
            isActive = true;
            transform.position = characterStateControl.characterFieldElement.GetLocator().position + positionOffset;
            m_Renderer.enabled = true;
            staticMeshRender.enabled = true;
            ShowVisibleArea(characterStateControl.characterFieldElement, viewDistance + selectionViewBonus);
            if (doYield)
            {
                yield return StartCoroutine(ActivateTransition());
            }
            else
            {
                StartCoroutine(ActivateTransition());
            }
        }
    }

    /// <summary>
    /// Ignored while forceKeepActive is on; clearing isActive also ends a running
    /// ActivateTransition loop on its next frame.
    /// </summary>
    public void Deactivate(float delay = 0.1f, bool resetViewDistanceOnComplete = false)
    {
        if (forceKeepActive == false)
        {
            isActive = false;
            StartCoroutine(DeactivateTransition(delay, resetViewDistanceOnComplete));
        }
    }

    /// <summary>
    /// Does nothing when inactive, so the call at the end of a completed deactivation only redraws
    /// if the vision was reactivated during the fade.
    /// </summary>
    public void ResetPositionToCharacter()
    {
        if (isActive)
        {
            transform.position = characterStateControl.characterFieldElement.GetLocator().position + positionOffset;
            ShowVisibleArea(characterStateControl.characterFieldElement, viewDistance + selectionViewBonus);
        }
    }

    /// <summary>
    /// Priority is lock distance, then weapon range, then 1; it overwrites any range added by
    /// CollectiblePickedUp.
    /// </summary>
    public void ResetViewDistance()
    {
        if (lockViewDistance)
        {
            viewDistance = lockedViewDistance;
        }
        else if (characterStateControl.weapon)
        {
            viewDistance = characterStateControl.weapon.weaponRange;
        }
        else
        {
            viewDistance = 1f;
        }
    }

    #endregion

    #region SELECTION

    /// <summary>
    /// Auto-activates only for an inactive player character holding a WeaponRanged.
    /// </summary>
    public void SelectionStarted()
    {
        selectionViewBonus = 0;
        if ((isActive == false) && (characterStateControl is PlayerStateControl) && (characterStateControl.weapon) && (characterStateControl.weapon is WeaponRanged))
        {
            Activate();
        }
    }

    /// <summary>
    /// Clears the bonus but does not redraw; the next draw or query uses the base distance.
    /// </summary>
    public void SelectionEnded(List<FieldElement> selection)
    {
        selectionViewBonus = 0;
    }

    /// <summary>
    /// With two or more tiles, adds every matching rangeBonus entry for each tile's collectible and
    /// centres the vision on the last tile; a path of three tiles with one matching collectible
    /// worth 0.5 draws at viewDistance + 0.5.
    /// </summary>
    private void SelectionUpdated(List<FieldElement> newSelection)
    {
        selectionViewBonus = 0;
        if (newSelection.Count > 1)
        {
            for (int i = 0; i < newSelection.Count; i++)
            {
                for (int a = 0; a < rangeBonus.Length; a++)
                {
                    Collectible collectible = newSelection[i].GetCollectible();
                    if ((collectible) && (rangeBonus[a].collectibleType == collectible.type))
                    {
                        selectionViewBonus += rangeBonus[a].rangeBonus;
                    }
                }
            }
            // The last element of the selection is taken as the new vision centre.
            SetPositionAndUpdate(newSelection[newSelection.Count - 1]);
        }
        else
        {
            // A selection of zero or one tile moves the vision back to the character, and only
            // when it is active.
            ResetPositionToCharacter();
        }
    }

    /// <summary>
    /// Permanently adds the bonus of each matching entry to viewDistance without redrawing; a later
    /// ResetViewDistance discards it.
    /// </summary>
    public void CollectiblePickedUp(Collectible collectible)
    {
        for (int i = 0; i < rangeBonus.Length; i++)
        {
            if (rangeBonus[i].collectibleType == collectible.type)
            {
                viewDistance += rangeBonus[i].rangeBonus;
            }
        }
    }

    /// <summary>
    /// Moves and redraws whether or not the vision is active.
    /// </summary>
    public void SetPositionAndUpdate(FieldElement centerElement)
    {
        transform.position = centerElement.GetLocator().position + positionOffset;
        ShowVisibleArea(centerElement, viewDistance + selectionViewBonus);
    }

    #endregion

    #region LOGIC

    /// <summary>
    /// Build order matters: occluded tiles come first, then full tiles, ring tiles, full borders
    /// and ring borders, all appending to the same buffers and sharing meshFaceOffset. With
    /// disableVisuals on, the lists are still rebuilt for later queries, but both renderers are
    /// hidden.
    /// </summary>
    public virtual void ShowVisibleArea(FieldElement viewPosition, float customViewDistance)
    {
        BuildVisibleLists(viewPosition, customViewDistance);
        if (disableVisuals == false)
        {
            // A distance of 2.5 scales the quad to 6, and 3 scales it to 7.
            staticMeshTransform.localScale = Vector3.one * (customViewDistance * 2 + 1);
            meshVectors.Clear();
            meshFaces.Clear();
            meshBorderFaces.Clear();
            meshUVs.Clear();
            meshColors.Clear();
            meshOccludedFaces.Clear();
            // Restarts indexing at vertex 0, matching the cleared vertex list.
            meshFaceOffset = 0;
            BuildOccludedTiles(viewPosition);
            BuildTileFaces(viewPosition, false);
            BuildTileFaces(viewPosition, true);
            BuildBorderAroundMesh(viewPosition, false);
            BuildBorderAroundMesh(viewPosition, true);
            RebuildMesh();
        }
        else
        {
            m_Renderer.enabled = false;
            staticMeshRender.enabled = false;
        }
    }

    /// <summary>
    /// Appends one template copy per tile, placed by its column and row offset from the view tile,
    /// with one local unit per grid step. Ring tiles use lerp 1 − fraction: 2.5 gives 0.5 and 2.25
    /// gives 0.75.
    /// </summary>
    private void BuildTileFaces(FieldElement viewPosition, bool usePartialList)
    {
        List<FieldElement> targetList = usePartialList ? partiallyVisibleTiles : visibleTiles;
        float lerpValue = usePartialList ? Mathf.Lerp(1, 0, partialVisibilityValue) : 0;
        int viewCol = viewPosition.FieldElementCol;
        int viewRow = viewPosition.FieldElementRow;
        for (int i = 0; i < targetList.Count; i++)
        {
            Vector3 localPivot = new Vector3(targetList[i].FieldElementCol - viewCol, 0, targetList[i].FieldElementRow - viewRow);
            for (int a = 0; a < meshReference.vertices.Length; a++)
            {
                meshVectors.Add(meshReference.vertices[a] + localPivot);
            }
            for (int a = 0; a < meshReference.triangles.Length; a++)
            {
                meshFaces.Add(meshReference.triangles[a] + meshFaceOffset);
            }
            meshFaceOffset += meshReference.vertices.Length;
            for (int a = 0; a < meshReference.uv.Length; a++)
            {
                meshUVs.Add(meshReference.uv[a]);
            }
            for (int a = 0; a < meshReference.vertices.Length; a++)
            {
                // Interior or edge colour is decided against the same list only, so a ring tile's
                // neighbours inside the full square do not count.
                meshColors.Add(ColorVertAsInterior(a, targetList[i], targetList) ? GetInteriorColor(lerpValue) : GetEdgeColor(lerpValue));
            }
        }
    }

    /// <summary>
    /// Fills the full square first and the ring second, so the ring's occlusion check can already
    /// see occluders inside the full square through allVisibleTiles. With 2.5 this gives a 5x5
    /// square plus the 24-cell perimeter of a 7x7 square; with 3.0 it gives a 7x7 square and no
    /// ring.
    /// </summary>
    protected void BuildVisibleLists(FieldElement viewPosition, float customViewDistance)
    {
        visibleTiles.Clear();
        partiallyVisibleTiles.Clear();
        allVisibleTiles = new FieldElement[GameField.instance.GameFieldCols, GameField.instance.GameFieldRows];
        occludedTiles.Clear();
        fullyVisibleDistance = (int)customViewDistance;
        partialVisibilityValue = customViewDistance - fullyVisibleDistance;
        PopulateVisibleFieldElementList(viewPosition, fullyVisibleDistance);
        partiallyVisibleTiles.Clear();//We don't want this list to have any changes if the view distance is whole numbers
        if (partialVisibilityValue > 0)
        {
            PopulatePartialFieldElementList(viewPosition, fullyVisibleDistance + 1);
        }
        else
        {
            partiallyVisibleTiles.Clear();
        }
    }

    /// <summary>
    /// Same copying as BuildTileFaces, but the triangles go to submesh 2 and every vertex gets the
    /// flat occluded colour.
    /// </summary>
    private void BuildOccludedTiles(FieldElement viewPosition)
    {
        int viewCol = viewPosition.FieldElementCol;
        int viewRow = viewPosition.FieldElementRow;
        for (int i = 0; i < occludedTiles.Count; i++)
        {
            int relativeCol = occludedTiles[i].FieldElementCol - viewCol;
            int relativeRow = occludedTiles[i].FieldElementRow - viewRow;
            Vector3 localPivot = new Vector3(relativeCol, 0, relativeRow);
            for (int a = 0; a < meshReference.vertices.Length; a++)
            {
                meshVectors.Add(meshReference.vertices[a] + localPivot);
            }
            for (int a = 0; a < meshReference.triangles.Length; a++)
            {
                meshOccludedFaces.Add(meshReference.triangles[a] + meshFaceOffset);
            }
            meshFaceOffset += meshReference.vertices.Length;
            for (int a = 0; a < meshReference.uv.Length; a++)
            {
                meshUVs.Add(meshReference.uv[a]);
            }
            for (int a = 0; a < meshReference.vertices.Length; a++)
            {
                meshColors.Add(colorOccludedTile);
            }
        }
    }

    /// <summary>
    /// A corner vertex counts as interior only when all three neighbours sharing that corner are in
    /// the list. Vertex 0 checks steps (1,0), (0,1) and (1,1), and the other corners mirror these.
    /// Any index above 3 is treated as interior.
    /// </summary>
    private bool ColorVertAsInterior(int vertIndex, FieldElement testElement, List<FieldElement> testList)
    {
        if (vertIndex == 0)
        {
            if (CheckForTileNextToTile(testElement, testList, new int2(1, 0)) == false)
            {
                return false;
            }
            if (CheckForTileNextToTile(testElement, testList, new int2(0, 1)) == false)
            {
                return false;
            }
            if (CheckForTileNextToTile(testElement, testList, new int2(1, 1)) == false)
            {
                return false;
            }
        }
        else if (vertIndex == 1)
        {
            if (CheckForTileNextToTile(testElement, testList, new int2(0, 1)) == false)
            {
                return false;
            }
            if (CheckForTileNextToTile(testElement, testList, new int2(-1, 0)) == false)
            {
                return false;
            }
            if (CheckForTileNextToTile(testElement, testList, new int2(-1, 1)) == false)
            {
                return false;
            }
        }
        else if (vertIndex == 2)
        {
            if (CheckForTileNextToTile(testElement, testList, new int2(0, -1)) == false)
            {
                return false;
            }
            if (CheckForTileNextToTile(testElement, testList, new int2(-1, 0)) == false)
            {
                return false;
            }
            if (CheckForTileNextToTile(testElement, testList, new int2(-1, -1)) == false)
            {
                return false;
            }
        }
        else if (vertIndex == 3)
        {
            if (CheckForTileNextToTile(testElement, testList, new int2(0, -1)) == false)
            {
                return false;
            }
            if (CheckForTileNextToTile(testElement, testList, new int2(1, 0)) == false)
            {
                return false;
            }
            if (CheckForTileNextToTile(testElement, testList, new int2(1, -1)) == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Changes the stored distance only; nothing is redrawn until the next draw call.
    /// </summary>
    public void SetCustomViewDistance(float customViewDistance)
    {
        viewDistance = customViewDistance;
    }

    /// <summary>
    /// Locks the vision, force-replays the activation and waits for it, and then starts the opaque
    /// flash. ActivateTransition fades the static quad towards the locked colour because the flag
    /// is already set.
    /// </summary>
    public IEnumerator ForceKeepActiveOnAndYield()
    {
        forceKeepActive = true;
        // A negative sorting order makes this renderer draw before renderers at order 0 in the
        // same sorting layer.
        m_Renderer.sortingOrder = -10;
        scrollingUVs.uvAnimationRate = scrollingUVSpeedLocked;
        yield return StartCoroutine(ActivateWithYield(true, true));
        StartCoroutine(FlashOpaque());
    }

    public void ForceKeepActive(bool doKeepActive)
    {
        // The flag is written before the branches, so turning it off lets the Deactivate call
        // below go through.
        forceKeepActive = doKeepActive;
        if (forceKeepActive)
        {
            if (isActive == false)
            {
                Activate();
            }
            else
            {
                // Already active, so it redraws at once with the locked colours and the partial
                // border set.
                ShowVisibleArea(characterStateControl.characterFieldElement, viewDistance + selectionViewBonus);
            }
            m_Renderer.sortingOrder = -10;
            // When Activate has just started a transition, ActivateTransition keeps overwriting
            // this tint with its own fade towards the locked colour.
            staticMeshRender.material.SetColor("_TintColor", staticMeshColorLocked);
            scrollingUVs.uvAnimationRate = scrollingUVSpeedLocked;
        }
        else
        {
            if (isActive == true)
            {
                Deactivate();
            }
            m_Renderer.sortingOrder = 0;
            scrollingUVs.uvAnimationRate = scrollingUVSpeed;
        }
    }

    /// <summary>
    /// Populate the empty mesh pools with data to build the visible area prefab
    /// </summary>
    private void BuildBorderAroundMesh(FieldElement viewPosition, bool usePartialList)
    {
        // The ring pass also puts borders on the inner side of ring tiles, because their
        // neighbours inside the full square are not in the partial list.
        List<FieldElement> targetList = visibleTiles;
        if (usePartialList)
        {
            targetList = partiallyVisibleTiles;
        }
        MeshBorder[] targetBorderMeshes = meshBorders;//The meshes to use as borders.
        if (usePartialList || forceKeepActive)//Use partial meshes when we're not rounding the level of visibiliy up.
        {
            targetBorderMeshes = meshBordersPartial;
        }
        int viewCol = viewPosition.FieldElementCol;
        int viewRow = viewPosition.FieldElementRow;

        for (int i = 0; i < targetList.Count; i++)
        {
            int relativeCol = targetList[i].FieldElementCol - viewCol;
            int relativeRow = targetList[i].FieldElementRow - viewRow;
            Vector3 localPivot = new Vector3(relativeCol, 0, relativeRow);
            for (int j = 0; j < targetBorderMeshes.Length; j++)
            {
                // A piece is added only where the neighbour in that direction is missing from the
                // list; tiles surrounded on every border direction get no border geometry.
                if (CheckForTileNextToTile(targetList[i], targetList, targetBorderMeshes[j].gridDirection) == false)
                {
                    //Add verts
                    for (int a = 0; a < targetBorderMeshes[j].meshReference.vertices.Length; a++)
                    {
                        meshVectors.Add(targetBorderMeshes[j].meshReference.vertices[a] + localPivot);
                    }
                    //Add faces
                    for (int b = 0; b < targetBorderMeshes[j].meshReference.triangles.Length; b++)
                    {
                        meshBorderFaces.Add(targetBorderMeshes[j].meshReference.triangles[b] + meshFaceOffset);
                    }
                    meshFaceOffset += targetBorderMeshes[j].meshReference.vertices.Length;
                    //Add UV's
                    for (int a = 0; a < targetBorderMeshes[j].meshReference.uv.Length; a++)
                    {
                        meshUVs.Add(targetBorderMeshes[j].meshReference.uv[a]);
                    }
                    //Add Vert color
                    float lerpValue = 0;
                    if (usePartialList == true)
                    {
                        lerpValue = Mathf.Lerp(1, 0, partialVisibilityValue);
                    }
                    for (int a = 0; a < targetBorderMeshes[j].meshReference.vertices.Length; a++)
                    {
                        meshColors.Add(GetBorderColor(lerpValue));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any direction has a neighbour in the list; an empty direction list
    /// returns false.
    /// </summary>
    private bool CheckForTileNextToTile(FieldElement testTile, List<FieldElement> testList, List<int2> directionFromTest)
    {
        for (int i = 0; i < directionFromTest.Count; i++)
        {
            if (CheckForTileNextToTile(testTile, testList, directionFromTest[i]) == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Row and column are swapped relative to the int2: y goes to the column and x to the row.
    /// Contains is a linear search, so each check costs one pass over the list.
    /// </summary>
    private bool CheckForTileNextToTile(FieldElement testTile, List<FieldElement> testList, int2 directionFromTest)
    {
        FieldElement checkElement = GameField.instance.GetElement(testTile.FieldElementCol + directionFromTest.y, testTile.FieldElementRow + directionFromTest.x);
        if ((checkElement) && (testList.Contains(checkElement)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Vertices are set before triangles because SetTriangles checks indices against the current
    /// vertex count. Submesh 0 holds full and ring tiles, submesh 1 borders and submesh 2 occluded
    /// tiles, matching the renderer's material slots.
    /// </summary>
    private void RebuildMesh()
    {
        visiblityMesh.Clear();
        visiblityMesh.subMeshCount = 3;
        visiblityMesh.vertices = meshVectors.ToArray();
        visiblityMesh.SetTriangles(meshFaces, 0);
        visiblityMesh.SetTriangles(meshBorderFaces, 1);
        visiblityMesh.SetTriangles(meshOccludedFaces, 2);
        visiblityMesh.SetUVs(0, meshUVs);
        // Needs exactly one colour per vertex, which is why every builder appends one colour for
        // each template vertex.
        visiblityMesh.SetColors(meshColors);
        visiblityMesh.RecalculateBounds();
    }

    /// <summary>
    /// Scans a (2n + 1)-sided square around the centre; n = 2 at column 5, row 5 covers columns and
    /// rows 3 to 7. Off-grid and null cells are skipped. It needs allVisibleTiles allocated first,
    /// as BuildVisibleLists does.
    /// </summary>
    public void PopulateVisibleFieldElementList(FieldElement centerElement, int numberOfTiles)
    {
        int centerCol = centerElement.FieldElementCol;
        int centerRow = centerElement.FieldElementRow;

        centerCol -= numberOfTiles;
        centerRow -= numberOfTiles;
        GameField gameField = GameField.instance;
        int limitField = (numberOfTiles * 2) + 1;
        for (int j = centerRow, endRow = centerRow + limitField; j < endRow; j++)
        {
            for (int i = centerCol, endCol = centerCol + limitField; i < endCol; i++)
            {
                // ValidPositionForElement takes (row, col), while fieldElements is indexed [col,
                // row].
                if (gameField.ValidPositionForElement(j, i) && (gameField.fieldElements[i, j] != null))
                {
                    visibleTiles.Add(gameField.fieldElements[i, j]);
                    allVisibleTiles[i, j] = gameField.fieldElements[i, j];
                }
            }
        }
        CheckListForOcclusion(visibleTiles, centerElement);
    }

    /// <summary>
    /// Adds only the perimeter of the (2n + 1) square, so n = 3 gives at most 24 cells.
    /// </summary>
    public void PopulatePartialFieldElementList(FieldElement centerElement, int numberOfTiles)
    {
        int centerCol = centerElement.FieldElementCol;
        int centerRow = centerElement.FieldElementRow;

        centerCol -= numberOfTiles;
        centerRow -= numberOfTiles;
        int limitField = (numberOfTiles * 2) + 1;
        for (int j = centerRow, endRow = centerRow + limitField; j < endRow; j++)
        {
            for (int i = centerCol, endCol = centerCol + limitField; i < endCol; i++)
            {
                if ((j == centerRow) || (j == (endRow - 1)) || (i == centerCol) || (i == (endCol - 1)))
                {
                    if (GameField.instance.ValidPositionForElement(j, i) && (GameField.instance.fieldElements[i, j] != null))
                    {
                        partiallyVisibleTiles.Add(GameField.instance.fieldElements[i, j]);
                        allVisibleTiles[i, j] = GameField.instance.fieldElements[i, j];
                    }
                }
            }
        }
        CheckListForOcclusion(partiallyVisibleTiles, centerElement);
    }

    /// <summary>
    /// A tile is occluded when a bordering barrier inside the scanned area sits roughly between it
    /// and the centre. With the centre at (0,0) and the tile at (2,2), a barrier at (1,1) gives an
    /// angle of 0 and occludes, while a barrier at (1,2) gives 45°, which is not under 44, so it
    /// does not.
    /// </summary>
    private void CheckListForOcclusion(List<FieldElement> elementList, FieldElement centerElement)
    {
        //Per element
        //  Check each element for occlusion. Occlusion is where the characters can't see a tile because some obstruction... like a wall... is in front of it.
        //When you remove elements, the current index gets thrown off and you may miss elements, so the loop runs in reverse order.
        for (int i = elementList.Count - 1; i > -1; i--)
        {
            bool occlusionDetected = false;
            for (int a = 0; a < elementList[i].borderElements.Length; a++)
            {
                // allVisibleTiles keeps occluded cells, so a barrier that was itself moved to
                // occludedTiles still blocks tiles behind it.
                if (FieldElementHasOccluder(elementList[i].borderElements[a]) && (allVisibleTiles[elementList[i].borderElements[a].FieldElementCol, elementList[i].borderElements[a].FieldElementRow] != null))
                {
                    Vector3 neighborPos = elementList[i].borderElements[a].GetLocator().position;
                    Vector3 tilePos = elementList[i].GetLocator().position;
                    Vector3 visionDirection = tilePos - neighborPos;
                    Vector3 centerPos = centerElement.GetLocator().position;
                    // Compares the centre-to-tile direction with the barrier-to-tile direction; a
                    // small angle means the barrier lies on the viewer's side of the tile.
                    float angleToCenter = Vector3.Angle(tilePos - centerPos, visionDirection);
                    if (angleToCenter < 44.0f)
                    {
                        occlusionDetected = true;
                        break;
                    }
                }
            }
            if (occlusionDetected)
            {
                occludedTiles.Add(elementList[i]);
                elementList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Only a DestructibleBarrier object on non-Air terrain blocks sight, and this character's own
    /// model never does.
    /// </summary>
    private bool FieldElementHasOccluder(FieldElement testElement)
    {
        if (testElement.terrain != FieldElement.TerrainType.Air)
        {
            FieldElementObject testObject = testElement.GetObject();
            if ((testObject) && (testObject != characterStateControl.characterModelRef) && (testObject is DestructibleBarrier))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Brute-force scan of the whole grid by squared distance to this transform; ties keep the
    /// first cell found in row-then-column order, and it returns null when every cell is null.
    /// </summary>
    private FieldElement ClosestElementToPosition()
    {
        int numberOfRows = GameField.instance.GameFieldRows;
        int numberOfCols = GameField.instance.GameFieldCols;
        FieldElement closestElement = null;
        float closestValue = float.MaxValue;
        for (int y = 0; y < numberOfRows; y++)
        {
            for (int x = 0; x < numberOfCols; x++)
            {
                FieldElement testElement = GameField.instance.fieldElements[x, y];
                if (testElement != null)
                {
                    float sqrMag = (transform.position - testElement.GetLocator().position).sqrMagnitude;
                    if (sqrMag < closestValue)
                    {
                        closestElement = testElement;
                        closestValue = sqrMag;
                    }
                }
            }
        }
        return closestElement;
    }

    /// <summary>
    /// The whole-number path truncates (2.5 gives 2) and also writes the result into
    /// fullyVisibleDistance; neither path includes the selection bonus.
    /// </summary>
    public float GetCharacterVisionDistance(bool forceToWholeNumber)
    {
        if (forceToWholeNumber)
        {
            return fullyVisibleDistance = (int)viewDistance;
        }
        else
        {
            return viewDistance;
        }
    }

    #region QUERIES

    /// <summary>
    /// Uses the character's current tile as the origin.
    /// </summary>
    public virtual bool ObjectInRange(FieldElement targetFieldElement)
    {
        return ObjectInRange(targetFieldElement, characterStateControl.characterFieldElement);
    }

    /// <summary>
    /// Rebuilds the shared lists from fromElement, which overwrites the lists of the last drawn
    /// area but leaves the mesh alone; occluded tiles never count as in range.
    /// </summary>
    public virtual bool ObjectInRange(FieldElement targetFieldElement, FieldElement fromElement)
    {
        BuildVisibleLists(fromElement, viewDistance + selectionViewBonus);
        for (int i = 0; i < visibleTiles.Count; i++)
        {
            if (visibleTiles[i] == targetFieldElement)
            {
                return true;
            }
        }
        for (int i = 0; i < partiallyVisibleTiles.Count; i++)
        {
            if (partiallyVisibleTiles[i] == targetFieldElement)
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool AnyHostileInRange()
    {
        return AnyHostileInRange(characterStateControl.characterFieldElement, viewDistance + selectionViewBonus);
    }

    /// <summary>
    /// Checks full and ring tiles only; characters standing on occluded tiles are ignored.
    /// </summary>
    public virtual bool AnyHostileInRange(FieldElement fromElement, float customViewDistance)
    {
        BuildVisibleLists(fromElement, customViewDistance);
        Character character = null;
        for (int i = 0; i < visibleTiles.Count; i++)
        {
            character = visibleTiles[i].GetCharacter();
            if ((character) && (characterStateControl.IsHostile(character.characterStateControl)))
            {
                return true;
            }
        }
        for (int i = 0; i < partiallyVisibleTiles.Count; i++)
        {
            character = partiallyVisibleTiles[i].GetCharacter();
            if ((character) && (characterStateControl.IsHostile(character.characterStateControl)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Searches a fixed distance of 20 from the character's tile and throws the distance away.
    /// </summary>
    public CharacterStateControl ClosestHostileAny()
    {
        float ignore = 0;
        return ClosestHostileInRange(out ignore, 20, characterStateControl.characterFieldElement);
    }

    public CharacterStateControl ClosestHostileInRange()
    {
        float closestDistance = 0;
        return ClosestHostileInRange(out closestDistance, characterStateControl.characterFieldElement);
    }

    /// <summary>
    /// Return the closest hostile Character in the visibility field, along with the distance to them.
    /// </summary>
    public CharacterStateControl ClosestHostileInRange(out float distance, FieldElement fromElement)
    {
        return ClosestHostileInRange(out distance, viewDistance + selectionViewBonus, fromElement);
    }

    /// <summary>
    /// A hostile with a row or column difference under customViewDistance + 1 from this character's
    /// own tile (not fromElement) triggers the full scan; with 2.5, a hostile 4 rows and 1 column
    /// away qualifies. If none qualifies, it returns null with distance 0 before building any
    /// lists.
    /// </summary>
    public CharacterStateControl ClosestHostileInRange(out float distance, float customViewDistance, FieldElement fromElement)
    {
        bool hasDirectLineOfSight = true;
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if ((MasterControl.instance.characterTurnList[i] != this) && (characterStateControl.IsHostile(MasterControl.instance.characterTurnList[i])))
            {
                if (Mathf.Abs(MasterControl.instance.characterTurnList[i].characterFieldElement.FieldElementRow - characterStateControl.characterFieldElement.FieldElementRow) < customViewDistance + 1)
                {
                    hasDirectLineOfSight = false;
                    break;
                }
                if (Mathf.Abs(MasterControl.instance.characterTurnList[i].characterFieldElement.FieldElementCol - characterStateControl.characterFieldElement.FieldElementCol) < customViewDistance + 1)
                {
                    hasDirectLineOfSight = false;
                    break;
                }
            }
        }
        if (hasDirectLineOfSight)
        {
            distance = 0;
            return null;
        }
        BuildVisibleLists(fromElement, customViewDistance);
        Character closestCharacter = null;
        Character testCharacter = null;
        float closestCharacterValue = float.MaxValue;
        for (int i = 0; i < visibleTiles.Count; i++)
        {
            testCharacter = visibleTiles[i].GetCharacter();
            if ((testCharacter) && (characterStateControl.IsHostile(testCharacter.characterStateControl)))
            {
                // Squared world distance is enough for comparing; the square root is taken once at
                // the end.
                float sqrMag = (testCharacter.characterStateControl.characterFieldElement.GetLocator().position - fromElement.GetLocator().position).sqrMagnitude;
                if (sqrMag < closestCharacterValue)
                {
                    closestCharacterValue = sqrMag;
                    closestCharacter = testCharacter;
                }
            }
        }

        // Ring tiles are checked after full tiles, and a tie keeps the earlier find.
        for (int i = 0; i < partiallyVisibleTiles.Count; i++)
        {
            testCharacter = partiallyVisibleTiles[i].GetCharacter();
            if ((testCharacter) && (characterStateControl.IsHostile(testCharacter.characterStateControl)))
            {
                float sqrMag = (testCharacter.characterStateControl.characterFieldElement.GetLocator().position - fromElement.GetLocator().position).sqrMagnitude;
                if (sqrMag < closestCharacterValue)
                {
                    closestCharacterValue = sqrMag;
                    closestCharacter = testCharacter;
                }
            }
        }
        // With no hostile found, this is the square root of float.MaxValue, about 1.84e19, and the
        // method returns null.
        distance = Mathf.Sqrt(closestCharacterValue);
        if (closestCharacter)
        {
            return closestCharacter.characterStateControl;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Unlike the other queries, it reads only the full square and skips the ring; it excludes this
    /// character's own model and returns a new list on each call.
    /// </summary>
    public List<CharacterStateControl> AllTargetsInRange(FieldElement fromElement, bool hostileOnly)
    {
        BuildVisibleLists(fromElement, viewDistance + selectionViewBonus);
        List<CharacterStateControl> results = new List<CharacterStateControl>();
        Character testCharacter = null;
        for (int i = 0; i < visibleTiles.Count; i++)
        {
            testCharacter = visibleTiles[i].GetCharacter();
            if ((testCharacter) && (testCharacter != characterStateControl.characterModelRef))
            {
                if (((hostileOnly == true) && (characterStateControl.IsHostile(testCharacter.characterStateControl))) || (hostileOnly == false))
                {
                    results.Add(testCharacter.characterStateControl);
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Builds the full target list and then tests membership, so its cost matches
    /// AllTargetsInRange.
    /// </summary>
    public bool IsTargetInRange(CharacterStateControl target, FieldElement fromelement, bool hostileOnly)
    {
        List<CharacterStateControl> targets = AllTargetsInRange(fromelement, hostileOnly);
        if (targets != null)
        {
            return targets.Contains(target);
        }
        return false;
    }

    #endregion

    #endregion

    #region VISUALS

    /// <summary>
    /// Starts one unit above, waits 0.1 s, and then eases down over about 0.4 s (speed 2.5) while
    /// the tint follows the activate gradient. The target is re-read from the character's tile
    /// every frame, and the loop stops early if isActive turns false.
    /// </summary>
    protected virtual IEnumerator ActivateTransition()
    {
        float initialDelay = 0.1f;
        Vector3 startPosition = transform.position + (Vector3.up * 1);
        float speed = 2.5f;
        float lerp = 0;
        transform.position = startPosition;
        for (int i = 0; i < m_Renderer.materials.Length; i++)
        {
            m_Renderer.materials[i].SetColor("_TintColor", TTEColors.instance.visionColorActivateGradient.Evaluate(0));
        }
        staticMeshRender.material.SetColor("_TintColor", staticMeshColorClear);
        while (initialDelay > 0)
        {
            initialDelay -= Time.deltaTime;
            yield return null;
        }
        while ((lerp < 1) && (isActive))
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
            float value = EaseHelper.GetTweenValue(0, 1, lerp, EaseHelper.EaseType.easeOutCirc);
            transform.position = Vector3.Lerp(startPosition, characterStateControl.characterFieldElement.GetLocator().position + positionOffset, value);
            for (int i = 0; i < m_Renderer.materials.Length; i++)
            {
                m_Renderer.materials[i].SetColor("_TintColor", TTEColors.instance.visionColorActivateGradient.Evaluate(lerp));
            }
            // Fades the quad from clear to either the normal or the locked static colour,
            // depending on forceKeepActive.
            staticMeshRender.material.SetColor("_TintColor", Color.Lerp(!forceKeepActive ? staticMeshColorClear : staticMeshColorLockedClear, !forceKeepActive ? staticMeshColor : staticMeshColorLocked, lerp));
            yield return null;
        }
    }

    /// <summary>
    /// Waits the delay, then fades over about 0.5 s (speed 2); the end position equals the start,
    /// so the object does not move. Either loop exits if the vision is reactivated.
    /// </summary>
    private IEnumerator DeactivateTransition(float delay, bool resetViewDistanceOnComplete = false)
    {
        float initialDelay = delay;//Player loses control briefly
        Vector3 startPosition = transform.position;
        Vector3 endPosition = transform.position + (Vector3.up * 0);
        float speed = 2f;
        float lerp = 0;
        while ((initialDelay > 0) && (isActive == false))
        {
            initialDelay -= Time.deltaTime;
            yield return null;
        }
        while ((lerp < 1) && (isActive == false))
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
            float value = EaseHelper.GetTweenValue(0, 1, lerp, EaseHelper.EaseType.easeInCirc);
            transform.position = Vector3.Lerp(startPosition, endPosition, value);
            for (int i = 0; i < m_Renderer.materials.Length; i++)
            {
                m_Renderer.materials[i].SetColor("_TintColor", TTEColors.instance.visionColorActivateGradient.Evaluate(1 - lerp));
            }
            // Always fades from the normal static colour, even while locked.
            staticMeshRender.material.SetColor("_TintColor", Color.Lerp(staticMeshColor, staticMeshColorClear, lerp));
            yield return null;
        }
        // The view distance is reset even if the vision was reactivated during the fade.
        if (resetViewDistanceOnComplete)
        {
            ResetViewDistance();
        }
        // Renderers are hidden only when nothing reactivated the vision in the meantime.
        if (isActive == false)
        {
            staticMeshRender.enabled = false;
            m_Renderer.enabled = false;
        }
        ResetPositionToCharacter();
    }

    /// <summary>
    /// Returns the locked border gradient colour while forceKeepActive is on, otherwise the normal
    /// one.
    /// </summary>
    private Color GetBorderColor(float lerpValue)
    {
        if (forceKeepActive)
        {
            return colorLockedBorderGradient.Evaluate(lerpValue);
        }
        return colorBorderGradient.Evaluate(lerpValue);
    }

    private Color GetEdgeColor(float lerpValue)
    {
        if (forceKeepActive)
        {
            return colorLockedTileEdgeGradient.Evaluate(lerpValue);
        }
        return colorTileEdgeGradient.Evaluate(lerpValue);
    }

    private Color GetInteriorColor(float lerpValue)
    {
        if (forceKeepActive)
        {
            return colorLockedTileInteriorGradient.Evaluate(lerpValue);
        }
        return colorTileInteriorGradient.Evaluate(lerpValue);
    }

    /// <summary>
    /// Runs in three phases on material slot 0: fade the tile tint to alpha 0 in about 0.2 s, swap
    /// in the opaque material and play its gradient over about 2 s, then swap back and fade in over
    /// about 0.2 s. It does not check isActive.
    /// </summary>
    private IEnumerator FlashOpaque()
    {
        float lerp = 0;
        float speed = 0.5f;
        // Keeps the original slot-0 material and array so they can be restored after the opaque
        // phase.
        Material tileMaterial = m_Renderer.materials[0];
        Material[] instancedMaterials = m_Renderer.materials;
        Color baseTileColor = tileMaterial.GetColor("_TintColor");
        Color fadedTileColor = baseTileColor;
        fadedTileColor.a = 0;
        speed = 5f;
        while (lerp < 1)
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
            m_Renderer.materials[0].SetColor("_TintColor", Color.Lerp(baseTileColor, fadedTileColor, lerp));
            yield return null;
        }

        // Renderer.materials returns a copy of the array, so the changed array must be assigned
        // back for the swap to take effect.
        instancedMaterials[0] = flashOpaqueMaterial;
        m_Renderer.materials = instancedMaterials;
        speed = 0.5f;
        lerp = 0;
        while (lerp < 1)
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
            m_Renderer.materials[0].SetColor("_TintColor", flashOpaqueGradient.Evaluate(lerp));
            yield return null;
        }

        instancedMaterials[0] = tileMaterial;
        m_Renderer.materials = instancedMaterials;
        speed = 5f;
        lerp = 0;
        while (lerp < 1)
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
            m_Renderer.materials[0].SetColor("_TintColor", Color.Lerp(fadedTileColor, baseTileColor, lerp));
            yield return null;
        }
    }

    /// <summary>
    /// Brightening sets alpha to 0.5 on staticMeshColor itself, so later activation and
    /// deactivation fades use the brighter colour until it is restored from the saved copy.
    /// </summary>
    public void TutorialCharacterVisionColorBright(bool doMakeBright)
    {
        if (doMakeBright)
        {
            staticMeshColor.a = 0.5f;
            if (staticMeshRender)
            {
                staticMeshRender.material.SetColor("_TintColor", staticMeshColor);
            }
        }
        else
        {
            staticMeshColor = staticMeshColorDelta;
            if (staticMeshRender)
            {
                staticMeshRender.material.SetColor("_TintColor", staticMeshColor);
            }
        }
    }

    #endregion
}
