using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Merges all child cubes into one mesh at Awake, keeps a grid of vertex indices per cube, and
/// pushes single cells by offsetUnitSize steps.
/// </summary>
public class AnimatedWall : MonoBehaviour
{
    public enum Role {Wall, Floor};
    public Role role;
    public MeshFilter combinedMeshObject;
    Mesh combinedMesh;
    Vector3 axisAdjustment = Vector3.zero;

    public Transform topCube;

    public int gridSizeCol;
    public int gridSizeRow;
    public Vector3 offsetUnitSize;

    //A grid into wich indices of mesh vertices are stored
    int[,][] vertexDataIndex;
    //Take these two for the mesh deform 
    Vector3[] sourceVertexData;
    Vector3[] modifiedVertexData;

    void Awake()
    {
        //Create child Meshes
        CreateMesh();
    }

    public void CreateMesh()
    {
        //Find all childs
        List<Transform> allChilds = new List<Transform>(GetComponentsInChildren<Transform>());
        allChilds.Remove(transform);

        // First sort is by height (Wall) or by x (Floor) from topCube so the children fall into
        // rows.
        if (role == Role.Wall)
            axisAdjustment = new Vector3(0f, 1f, 0f);
        else
            axisAdjustment = new Vector3(1f, 0f, 0f);

        allChilds.Sort(SortByAxisPerAdjustment);

        List<List<Transform>> childGridRow = new List<List<Transform>>();

        // Takes full rows of gridSizeCol children; leftover children that don't fill a row are not
        // placed in the grid, although they are destroyed with the rest.
        for (int i = 0; i < allChilds.Count - gridSizeCol + 1; i += gridSizeCol)
        {
            //Store first buttom row
            List<Transform> tempList = new List<Transform>();
            for (int j = i; j < i + gridSizeCol; j++)
            {
                tempList.Add(allChilds[j]);
            }

            // Within a row, sorting switches to the remaining two axes so the cells run across the
            // row.
            if (role == Role.Wall)
                axisAdjustment = new Vector3(1f, 0f, 1f);
            else
                axisAdjustment = new Vector3(0f, 1f, 1f);
            //Sort first row by position
            tempList.Sort(SortByAxisPerAdjustment);
            //Store sorted row
            childGridRow.Add(tempList);
        }

        //Create final lists
        List<Vector3> meshDataVertices = new List<Vector3>();
        List<List<int>> meshDataTriangles = new List<List<int>>();
        List<Vector2> meshDataUV = new List<Vector2>();
        List<Vector2> meshDataUV2 = new List<Vector2>();
        //Create new grid for indices
        vertexDataIndex = new int[childGridRow.Count, childGridRow[0].Count][];

        //Set a running index
        int totalIndex = 0;
        //Temporary storage for a sub grid
        List<int> rowIndices = new List<int>();
        //Iterate the sorted list
        for (int y = 0; y < childGridRow.Count; y++)
        {
            for (int x = 0; x < childGridRow[y].Count; x++)
            {
                //Clear temporary list for current sub grid
                rowIndices.Clear();
                //Get a single Cube from collactable
                Transform currentTransform = childGridRow[y][x];
                //Get mesh of that cube
                Mesh currentMesh = currentTransform.GetComponent<MeshFilter>().mesh;
                //Get a copy of the meshes vertex data
                Vector3[] blockVertices = currentMesh.vertices;
                //Get an offset value. We need to "flatten" all cubes to 2D sprites (was oiginally made for something different)
                var offset = currentTransform.position - topCube.position;
                // Moves each cube's vertices into the combined object's local space, relative to
                // topCube, so the merged mesh keeps the cubes' layout.
                offset = combinedMeshObject.transform.InverseTransformDirection(offset);
                //Iterate all vertices of the local cube
                for (int i = 0; i < blockVertices.Length; i++)
                {
                    //Add every vertex to the current row
                    rowIndices.Add(totalIndex);
                    //Increment the running Index
                    totalIndex++;
                    //Modify vertex before storing
                    blockVertices[i] += offset;
                }

                //Store vertict count for offset
                var vertexCountBeforeAdd = meshDataVertices.Count;
                //Add vertex data
                meshDataVertices.AddRange(blockVertices);
                //Store actual index grid
                vertexDataIndex[y, x] = rowIndices.ToArray();

                //Triangle data is oganized by submesh
                for (int submesh = 0; submesh < currentMesh.subMeshCount; submesh++)
                {
                    // Submesh lists are created on demand, so cubes with more submeshes than
                    // earlier ones extend the list.
                    if (submesh == meshDataTriangles.Count)
                        meshDataTriangles.Add(new List<int>());

                    //Get local copy of triangles
                    int[] triangleData = currentMesh.GetTriangles(submesh);
                    //Modify triangle data with vertex offset
                    for (int i = 0; i < triangleData.Length; i++)
                        triangleData[i] += vertexCountBeforeAdd;

                    //Store modified triangle data
                    meshDataTriangles[submesh].AddRange(triangleData);
                }
                //Add UV data
                meshDataUV.AddRange(currentMesh.uv);

                //Add UV3 data / actualy UV2 channel in the inspector
                meshDataUV2.AddRange(currentMesh.uv2);
            }
        }
        //Create new mesh
        combinedMesh = new Mesh();
        //Set vertex informations
        combinedMesh.vertices = meshDataVertices.ToArray();
        //Assign submeshes
        combinedMesh.subMeshCount = meshDataTriangles.Count;

        #region FOR TEXTURE ATLASSING
        //To use material sprite atlasing we need to set UV and UV2 of the mesh
        //First all UVs by row
        combinedMesh.SetUVs(0, meshDataUV);
        //Then all UV2 by row
        combinedMesh.SetUVs(1, meshDataUV2);
        #endregion

        //Assign new triangles
        for (int i = 0; i < meshDataTriangles.Count; i++)
            combinedMesh.SetTriangles(meshDataTriangles[i], i);
        //Enable mesh
        combinedMeshObject.mesh = combinedMesh;

        //Create local copies of vertices to perform all the fancy stuff later
        sourceVertexData = combinedMesh.vertices;
        // Both arrays are copies; source stays at rest and modified is rewritten from it, so
        // offsets never accumulate.
        modifiedVertexData = combinedMesh.vertices;

        //Destroy Cubes etc. They are no longer needed
        for (int i = 0, l = allChilds.Count; i < l; i++)
        {
            // Children are destroyed only after their mesh data has been copied out.
            Destroy(allChilds[i].gameObject);
        }

        //Set additional stuff of the mesh
        combinedMesh.RecalculateBounds();
        combinedMesh.RecalculateNormals();
    }

    /// <summary>
    /// Orders by distance from topCube along the axes kept by axisAdjustment, nearest first; it
    /// depends on axisAdjustment being set before each sort.
    /// </summary>
    public int SortByAxisPerAdjustment(Transform a, Transform b)
    {
        var aPos = a.position;
        var bPos = b.position;
        var topPos = topCube.position;
        topPos = MultiplyVector(topPos, axisAdjustment);
        aPos = MultiplyVector(aPos, axisAdjustment);
        bPos = MultiplyVector(bPos, axisAdjustment);

        //Compare the distance of both objects from the top cube and return the smallest one
        float aDiff = (aPos - topPos).magnitude;
        float bDiff = (bPos - topPos).magnitude;
        if (aDiff < bDiff)
            return -1;
        //Return the same if both are even
        if (aDiff == bDiff)
            return 0;

        //Return  This means a > b
        return 1;
    }

    Vector3 MultiplyVector(Vector3 v1, Vector3 v2)
    {
        return new Vector3(v1.x * v2.x, v1.y * v2.y, v1.z * v2.z);
    }

    public void OffsetWallForLerp(int row, int col, int targetOffset, int previousOffset, float lerpTime)
    {
        // Blends between two whole unit steps, e.g. steps 0 to 2 at lerpTime 0.5 gives one
        // offsetUnitSize.
        Vector3 result = Vector3.Lerp(offsetUnitSize * previousOffset, offsetUnitSize * targetOffset, lerpTime);

        OffsetWall(row, col, result);
    }

    public void OffsetWall(int row, int col, int offset)
    {
        OffsetWall(row, col, offsetUnitSize * offset);
    }

    /// <summary>
    /// Offsets are absolute from the rest position, so calling again replaces the previous offset
    /// rather than adding to it.
    /// </summary>
    void OffsetWall(int row, int col, Vector3 offset)
    {
        int[] indices = vertexDataIndex[row, col];

        for (int i = 0; i < indices.Length; i++)
        {
            //Access all child meshes affected by the character state and push the outward
            modifiedVertexData[indices[i]] = sourceVertexData[indices[i]] + offset;
        }
        //Commit
        combinedMesh.vertices = modifiedVertexData;
    }
}
