/*
 * Animates a tiled grid stored in one mesh by rewriting the UVs and vertices of single tiles.
 * OrganizeMesh must run first, mapping each (col, row) to a contiguous block of UV and vertex
 * indices that the tile helpers use. Each Set method stops all coroutines first, and all but
 * SetInvisible then start their state's routine, so one animation at a time writes the shared
 * modified arrays. Appearance changes by shifting UVs across a four-slot texture strip, and size
 * by scaling vertices about the tile centre.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ARPlacement : MonoBehaviour
{
    /// <summary>
    /// The looping routines keep running only while this still holds their own state.
    /// </summary>
    private enum GridState
    {
        Init = 0,
        Floating,
        Placed,
        Despawn
    }

    /// <summary>
    /// collectibleTemplate is only read for its UV and vertex counts, which set how many entries
    /// each tile owns in the grid mesh.
    /// </summary>
    public MeshFilter meshFilter;
    public Mesh collectibleTemplate;
    private Mesh staticGrid;

    /// <summary>
    /// OffsetToType adds 0, 0.25, 0.5 or 0.75 to u, picking one quarter of the texture strip.
    /// </summary>
    private enum ARTileType
    {
        BlueOutline = 0,
        BlueOutlineFill,
        OrangeOutline,
        OrangeGlitch
    }

    /// <summary>
    /// Must match the number of template copies in the mesh. The ring sweeps start from the centre
    /// four tiles, (3,3) to (4,4), of the default 8x8.
    /// </summary>
    public int rowLength = 8;
    public int colLength = 8;

    /// <summary>
    /// Edits are always computed from the source arrays into the modified ones, which are written
    /// back to the mesh, so repeated tile changes never compound.
    /// </summary>
    private int[,][] uvDataIndex;
    private Vector2[] sourceUVData;
    private Vector2[] modifiedUVData;
    private int[,][] vertexDataIndex;
    private Vector3[] sourceVertexData;
    private Vector3[] modifiedVertexData;

    // FX
    public TriggerPool placedFXPool;
    /// <summary>
    /// The pool gives one trigger per despawned tile; placedFX plays once as the despawn sweep
    /// starts.
    /// </summary>
    public TriggerStandard placedFX;

    // cube 
    public GameObject placementCube;

    private GridState gridState;

    /// <summary>
    /// OrganizeMesh must run before any tile is touched; FloatingGrid sets the Floating state
    /// itself.
    /// </summary>
    void Awake()
    {
        OrganizeMesh();

        gridState = GridState.Init;
        StartCoroutine(FloatingGrid());
    }

    /// <summary>
    /// Calling this while already Floating does nothing, so the running animation is not restarted;
    /// the other Set methods use the same guard. Only this state shows the placement cube.
    /// </summary>
    public void SetFloating()
    {
        if (gridState != GridState.Floating)
        {
            PrepareForStateChange();
            placementCube.SetActive(true);
            StartCoroutine(FloatingGrid());
        }
    }

    public void SetPlaced()
    {
        if (gridState != GridState.Placed)
        {
            PrepareForStateChange();
            placementCube.SetActive(false);
            StartCoroutine(PlacedGrid());
        }
    }

    public void SetDespawned()
    {
        if (gridState != GridState.Despawn)
        {
            PrepareForStateChange();
            placementCube.SetActive(false);
            StartCoroutine(DespawnGrid());
        }
    }

    /// <summary>
    /// Scale 0 moves all of a tile's vertices onto its centre, so each tile disappears while the
    /// mesh keeps its vertex count.
    /// </summary>
    public void SetInvisible()
    {
        if (gridState != GridState.Init)
        {
            PrepareForStateChange();
            placementCube.SetActive(false);

            gridState = GridState.Init;
            for (int col = 0; col < colLength; col++)
            {
                for (int row = 0; row < rowLength; row++)
                {
                    SetCollectibleToType(col, row, ARTileType.BlueOutlineFill);
                    SetCollectibleScale(col, row, 0f, Vector3.zero);
                }
            }
        }
    }

    /// <summary>
    /// This also ends pending DespawnCollectibleRoutine instances, leaving a half-shrunk tile at
    /// its current size until the next state rewrites it.
    /// </summary>
    private void PrepareForStateChange()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Shows all tiles filled, waits 0.2 s, then shrinks them in square rings growing outward from
    /// the centre, one ring every 0.2 s. Each tile is handed to its own DespawnCollectibleRoutine,
    /// so this routine ends once scheduling is done.
    /// </summary>
    private IEnumerator DespawnGrid()
    {
        gridState = GridState.Despawn;

        // reset start state
        for (int col = 0; col < colLength; col++)
        {
            for (int row = 0; row < rowLength; row++)
            {
                SetCollectibleToType(col, row, ARTileType.BlueOutlineFill);
                SetCollectibleScale(col, row, 1f, Vector3.zero);
            }
        }

        yield return new WaitForSecondsRealtime(0.2f);

        placedFX.Activate();

        // Ring corners as (col, row), each moved one step diagonally outward per pass. For 8x8:
        // pass 0 covers the centre four, pass 1 the 12 tiles from (2,2) to (5,5), pass 3 reaches
        // (0,0) to (7,7), and pass 4 lies fully outside, so the bounds checks skip it.
        int2 topLeft = new int2(3, 3);
        int2 topRight = new int2(4, 3);
        int2 bottomRight = new int2(4, 4);
        int2 bottomLeft = new int2(3, 4);

        float delayIncrement = 0.2f;
        float delayTime = 0f;

        for (int i = 0; i < 5; i++)
        {
            // Top and bottom edges include the corners, so the side loops cover only rows strictly
            // between them and no tile is scheduled twice; on pass 0 the sides are empty. The
            // bounds checks let rings grow past the grid edges.
            for (int x = topLeft.x; x <= topRight.x; x++)
            {
                if (x > -1 && x < colLength && topLeft.y > -1 && topLeft.y < rowLength)
                {
                    StartCoroutine(DespawnCollectibleRoutine(x, topLeft.y, delayTime));
                }
            }

            for (int y = topRight.y + 1; y < bottomRight.y; y++)
            {
                if (topLeft.x > -1 && topLeft.x < colLength && y > -1 && y < rowLength)
                {
                    StartCoroutine(DespawnCollectibleRoutine(topLeft.x, y, delayTime));
                }
            }

            for (int x = bottomLeft.x; x <= bottomRight.x; x++)
            {
                if (x > -1 && x < colLength && bottomLeft.y < rowLength && bottomLeft.y > -1)
                {
                    StartCoroutine(DespawnCollectibleRoutine(x, bottomLeft.y, delayTime));
                }
            }

            for (int y = topRight.y + 1; y < bottomRight.y; y++)
            {
                if (topRight.x > -1 && topRight.x < colLength && y > -1 && y < rowLength)
                {
                    StartCoroutine(DespawnCollectibleRoutine(topRight.x, y, delayTime));
                }
            }

            delayTime += delayIncrement;

            topLeft.x -= 1;
            topLeft.y -= 1;
            topRight.x += 1;
            topRight.y -= 1;
            bottomLeft.x -= 1;
            bottomLeft.y += 1;
            bottomRight.x += 1;
            bottomRight.y += 1;
        }
    }

    /// <summary>
    /// Loops a pulse outward from the centre: each step resets every tile to BlueOutline, fills one
    /// ring and waits 0.1 s, so a five-ring sweep takes 0.5 s before restarting. It runs until
    /// PrepareForStateChange stops it.
    /// </summary>
    private IEnumerator PlacedGrid()
    {
        gridState = GridState.Placed;

        // reset start state
        for (int col = 0; col < colLength; col++)
        {
            for (int row = 0; row < rowLength; row++)
            {
                SetCollectibleToType(col, row, ARTileType.BlueOutline);
                SetCollectibleScale(col, row, 1f, Vector3.zero);
            }
        }

        float delayIncrement = 0.02f;
        float delayTime = 0f;

        for (; gridState == GridState.Placed; )
        {
            int2 topLeft = new int2(3, 3);
            int2 topRight = new int2(4, 3);
            int2 bottomRight = new int2(4, 4);
            int2 bottomLeft = new int2(3, 4);

            for (int i = 0; i < 5; i++)
            {
                // set to blue outline everywhere
                for (int col = 0; col < colLength; col++)
                {
                    for (int row = 0; row < rowLength; row++)
                    {
                        SetCollectibleToType(col, row, ARTileType.BlueOutline);
                    }
                }

                // top
                for (int x = topLeft.x; x <= topRight.x; x++)
                {
                    if (x > -1 && x < colLength && topLeft.y > -1 && topLeft.y < rowLength)
                    {
                        SetCollectibleToType(x, topLeft.y, ARTileType.BlueOutlineFill);
                    }
                }

                // left
                for (int y = topRight.y + 1; y < bottomRight.y; y++)
                {
                    if (topLeft.x > -1 && topLeft.x < colLength && y > -1 && y < rowLength)
                    {
                        SetCollectibleToType(topLeft.x, y, ARTileType.BlueOutlineFill);
                    }
                }

                // bottom
                for (int x = bottomLeft.x; x <= bottomRight.x; x++)
                {
                    if (x > -1 && x < colLength && bottomLeft.y < rowLength && bottomLeft.y > -1)
                    {
                        SetCollectibleToType(x, bottomLeft.y, ARTileType.BlueOutlineFill);
                    }
                }

                // right
                for (int y = topRight.y + 1; y < bottomRight.y; y++)
                {
                    if (topRight.x > -1 && topRight.x < colLength && y > -1 && y < rowLength)
                    {
                        SetCollectibleToType(topRight.x, y, ARTileType.BlueOutlineFill);
                    }
                }

                delayTime += delayIncrement;

                topLeft.x -= 1;
                topLeft.y -= 1;
                topRight.x += 1;
                topRight.y -= 1;
                bottomLeft.x -= 1;
                bottomLeft.y += 1;
                bottomRight.x += 1;
                bottomRight.y += 1;

                // Real-time waits, like the unscaledDeltaTime reads here, keep the grid animations
                // independent of Time.timeScale.
                yield return new WaitForSecondsRealtime(0.1f);
            }
        }
    }

    /// <summary>
    /// Every frame, each tile whose countdown is not positive has a 0.0005 chance to glitch; with
    /// 64 tiles that is about 0.032 glitches per frame. A glitch lasts 0.5 to 1.5 s and either
    /// swaps the tile to OrangeGlitch or halves it and shifts it one unit diagonally. Countdowns
    /// start at zero.
    /// </summary>
    private IEnumerator FloatingGrid()
    {
        gridState = GridState.Floating;

        float[,] offsetArray = new float[colLength, rowLength];

        float time = 0f;

        // set to orange outline everywhere
        for (int col = 0; col < colLength; col++)
        {
            for (int row = 0; row < rowLength; row++)
            {
                SetCollectibleToType(col, row, ARTileType.OrangeOutline);
                SetCollectibleScale(col, row, 1f, Vector3.zero);

                offsetArray[col, row] = time;
                time = 0f;
            }
        }

        for (; gridState == GridState.Floating;)
        {
            for (int col = 0; col < colLength; col++)
            {
                for (int row = 0; row < rowLength; row++)
                {
                    if (offsetArray[col, row] > 0)
                    {
                        // When the countdown crosses zero both glitch kinds are undone: full size,
                        // no shift, OrangeOutline.
                        offsetArray[col, row] -= Time.unscaledDeltaTime;

                        // revert
                        if (offsetArray[col, row] <= 0)
                        {
                            SetCollectibleScale(col, row, 1f, Vector3.zero);
                            SetCollectibleToType(col, row, ARTileType.OrangeOutline);
                        }
                    }
                    else
                    {
                        if (Random.value < 0.0005f)
                        {
                            offsetArray[col, row] = Random.Range(0.5f, 1.5f);

                            if (Random.value < 0.5f)
                            {
                                SetCollectibleToType(col, row, ARTileType.OrangeGlitch);
                            }
                            else
                            {
                                // Each axis sign flips with chance 0.5, so the shift is one of the
                                // four diagonals, e.g. (-1, 1, 0).
                                Vector3 offsetVector = new Vector3(1f, 1f, 0f);

                                if (Random.value < 0.5f)
                                {
                                    offsetVector.x *= -1;
                                }
                                if (Random.value < 0.5f)
                                {
                                    offsetVector.y *= -1;
                                }

                                SetCollectibleScale(col, row, 0.5f, offsetVector);
                            }
                        }
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Assumes the mesh stores the tiles as consecutive template copies in col-then-row order. Tile
    /// (col, row) owns entries from (col * rowLength + row) * n to that plus n - 1, where n is the
    /// template's UV or vertex count; with n = 4 and rowLength 8, tile (1, 2) owns 40 to 43.
    /// </summary>
    public void OrganizeMesh()
    {
        staticGrid = meshFilter.mesh;

        // Mesh.uv and Mesh.vertices return a new array on each read, so source and modified arrays
        // start equal but independent.
        sourceUVData = staticGrid.uv;
        modifiedUVData = staticGrid.uv;

        sourceVertexData = staticGrid.vertices;
        modifiedVertexData = staticGrid.vertices;

        // get unique uv index data
        uvDataIndex = new int[colLength, rowLength][];

        int uvIndexOffset = (collectibleTemplate.uv.Length);
        int uvIncrement = 0;

        List<int> uvList = new List<int>();
        for (int i = 0; i < colLength; i++)
        {
            for (int j = 0; j < rowLength; j++)
            {
                uvList.Clear();

                for (int k = 0; k < uvIndexOffset; k++)
                {
                    uvList.Add(uvIncrement);
                    uvIncrement += 1;
                }

                uvDataIndex[i, j] = uvList.ToArray();
            }
        }

        // vertex index data
        vertexDataIndex = new int[colLength, rowLength][];

        int vertIndexOffset = collectibleTemplate.vertices.Length;
        int vertIncrement = 0;

        List<int> vertList = new List<int>();

        for (int i = 0; i < colLength; i++)
        {
            for (int j = 0; j < rowLength; j++)
            {
                vertList.Clear();

                for (int k = 0; k < vertIndexOffset; k++)
                {
                    vertList.Add(vertIncrement);
                    vertIncrement += 1;
                }

                vertexDataIndex[i, j] = vertList.ToArray();
            }
        }
    }

    /// <summary>
    /// The offset is added to the source UVs, so a type change is absolute rather than cumulative;
    /// each call uploads the whole UV array.
    /// </summary>
    private void SetCollectibleToType(int col, int row, ARTileType type)
    {
        Vector2 uvData = OffsetToType(type);

        int[] indexData = uvDataIndex[col, row];

        for (int i = 0; i < indexData.Length; i++)
        {
            modifiedUVData[indexData[i]] = sourceUVData[indexData[i]] + uvData;
        }

        staticGrid.uv = modifiedUVData;
    }

    private void MoveCollectible(int col, int row, Vector3 offset)
    {
        int[] indexData = vertexDataIndex[col, row];

        for (int i = 0; i < indexData.Length; i++)
        {
            modifiedVertexData[indexData[i]] = sourceVertexData[indexData[i]] + offset;
        }

        staticGrid.vertices = modifiedVertexData;
    }

    private Vector2 OffsetToType(ARTileType type)
    {
        switch (type)
        {
            case ARTileType.BlueOutline:
                {
                    return Vector2.zero;
                }
            case ARTileType.BlueOutlineFill:
                {
                    return new Vector2(0.25f, 0);
                }
            case ARTileType.OrangeOutline:
                {
                    return new Vector2(0.5f, 0f);
                }
            case ARTileType.OrangeGlitch:
                {
                    return new Vector2(0.75f, 0f);
                }
        }

        Debug.LogError("Unhandled collectible type when getting UV offset for static grid? New type defined?");
        return Vector2.zero;
    }

    /// <summary>
    /// Always starts from source vertices, scales about the tile centre, then adds positionOffset.
    /// The centre assumes tiles one unit apart, rows along +x and columns along -y: tile col 2, row
    /// 3 has centre (3, -2, 0), and scale 0.5 moves a vertex at (3.5, -1.5) to (3.25, -1.75).
    /// </summary>
    private void SetCollectibleScale(int col, int row, float uniformScale, Vector3 positionOffset)
    {
        // get the center of the tile for grid scaling
        // this should be the same relative space as the rest of the grid
        Vector3 center = new Vector3(row, -col, 0);

        int[] indexData = vertexDataIndex[col, row];

        for (int i = 0; i < indexData.Length; i++)
        {
            // Source vertices are shifted by minus the centre here and the centre is added back after
            // scaling, so scale 1 and zero offset reproduce the source vertex plus positionOffset.
            modifiedVertexData[indexData[i]] = sourceVertexData[indexData[i]] - center;
        }

        Quaternion rotation = Quaternion.identity;
        Vector3 scale = new Vector3(uniformScale, uniformScale, uniformScale);

        Matrix4x4 trs = Matrix4x4.TRS(Vector3.zero, rotation, scale);

        for (int i = 0; i < indexData.Length; i++)
        {
            modifiedVertexData[indexData[i]] = trs.MultiplyPoint(modifiedVertexData[indexData[i]]);
        }

        for (int i = 0; i < indexData.Length; i++)
        {
            modifiedVertexData[indexData[i]] = modifiedVertexData[indexData[i]] + center + positionOffset;
        }

        staticGrid.vertices = modifiedVertexData;
    }

    /// <summary>
    /// After its ring delay, fires a pooled effect over the tile and shrinks it from 1.01 to 0 in
    /// 0.2 s, as lerp gains 5 per unscaled second. The effect's x comes from row and z from col,
    /// mapping 0 to 7 onto -3.5 to 3.5.
    /// </summary>
    private IEnumerator DespawnCollectibleRoutine(int col, int row, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);

        TriggerStandard trigger = placedFXPool.GetTrigger();
        trigger.transform.localPosition = new Vector3(row - 3.5f, 0f, col - 3.5f);
        trigger.Activate();

        float sizeStart = 1.01f;
        float sizeEnd = 0f;
        float lerp = 0f;
        float speed = 5.0f;

        Vector3 positionOffset = Vector3.zero;

        for (; lerp < 1f;)
        {
            lerp = Mathf.Clamp01(lerp + (Time.unscaledDeltaTime * speed));
            SetCollectibleScale(col, row, Mathf.Lerp(sizeStart, sizeEnd, lerp), positionOffset);

            yield return null;
        }
    }
}
