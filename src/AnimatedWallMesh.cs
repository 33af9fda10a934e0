using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Treats an existing mesh as a colLength x rowLength grid of blockTemplate copies and moves single
/// blocks.
/// </summary>
public class AnimatedWallMesh : MonoBehaviour
{
    public int rowLength = 8;
    public int colLength = 8;
    public Mesh blockTemplate;
    Mesh wallMesh;
    
    //A grid into wich indices of mesh vertices are stored
    int[,][] vertexDataIndex;
    //Take these two for the mesh deform 
    Vector3[] sourceVertexData;
    Vector3[] modifiedVertexData;

    public void OrganizeMesh()
    {
        wallMesh = GetComponent<MeshFilter>().mesh;
        //Create local copies of vertices to perform all the fancy stuff later
        sourceVertexData = wallMesh.vertices;
        modifiedVertexData = wallMesh.vertices;

        //Create grid for indices
        vertexDataIndex = new int[colLength, rowLength][];

        //We will store a copy of the base template
        var blockVertices = blockTemplate.vertices;
        
        //Set a running index
        int totalIndex = 0;
        //Temporary storage for a sub grid
        List<int> rowIndices = new List<int>();
        //Iterate the grid
        for (int y = 0; y < colLength; y++)
        {
            for (int x = 0; x < rowLength; x++)
            {
                //Clear temporary list for current sub grid
                rowIndices.Clear();

                //Iterate all vertices of the local cube
                for (int i = 0; i < blockVertices.Length; i++)
                {
                    //Add every vertex to the current row
                    rowIndices.Add(totalIndex);
                    //Increment the running Index
                    totalIndex++;
                }

                //Store actual index grid
                vertexDataIndex[y, x] = rowIndices.ToArray();
            }
        }
        
    }

    // Use this for initialization
    void Start()
    {
        //Create Wall
        OrganizeMesh();
        // Moves every block forward in turn, 0.1 seconds apart, after a one second pause.
        StartCoroutine(TestIt());
    }

    IEnumerator TestIt()
    {
        yield return new WaitForSeconds(1f);
        for (int x = 0; x < colLength; x++)
        {
            for (int y = 0; y < rowLength; y++)
            {
                MoveCollectible(x, y, new Vector3(0f, 0f, 1f));
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    void MoveCollectible(int col, int row, Vector3 offset)
    {
        //The structure is organized in a grid and thats has been tracked when building the collectible
        //Access associated vertices of this grid
        int[] indices = vertexDataIndex[col, row];
        //Now run through all indices
        for (int i = 0; i < indices.Length; i++)
        {
            //Access all child meshes affected by the character state and push the outward
            modifiedVertexData[indices[i]] = sourceVertexData[indices[i]] + offset;
        }
        //Commit
        wallMesh.vertices = modifiedVertexData;
    }
}
