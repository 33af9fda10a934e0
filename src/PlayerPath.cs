/*
 * Builds a flat ribbon mesh along a list of points, one quad per segment, and joins neighbouring
 * quads by trimming them where their sides cross or filling the gap with triangles. Init must run
 * first to create the mesh on the MeshFilter. ActivatePath draws a path at once, while UpdatePath
 * is meant to be called repeatedly and narrows the ribbon to zero before hiding the renderer.
 * DrawConnectingMesh uses ReturnPathLength for texture coordinates and DoLinesIntersect for the
 * joins, with Edge holding the sides of the current and previous quad.
 */
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using UnityEngine;
// Path Code - Used to generate the mesh from the provided path.
/// <summary>
/// This script is used to draw a single path, it often means it is needed to be used when tapping move or selecting an ability.
/// This mesh generation ensures that the joins are seamless and visually appealing
/// </summary>
public class PlayerPath : MonoBehaviour
{
    /// <summary>
    /// Half the ribbon width: each side of a quad sits this far from the centre line, so 0.3 gives
    /// a strip 0.6 wide.
    /// </summary>
    public float pathWidth = 0.3f; 
    /// <summary>
    /// Width actually used by DrawConnectingMesh; reset to pathWidth on each call and shrunk during
    /// a fade.
    /// </summary>
    private float variablePathWidth; 
    private float pathHeight = 0.1f; //this makes sure the line renders just above the level so it doesnt get lost against the floor
    int[] defaultFaceList;
    Mesh lineMesh;
    Vector3[] currentPath;
    bool isActive;

    /// <summary>
    /// Fade progress from 1 down to 0. It is 0 after Init, so the first deactivation hides at once
    /// and sets it to 1 for later fades; activation never resets it.
    /// </summary>
    private float lerpOffTime; 
    /// <summary>
    /// Fade rate per second: starting from 1 at speed 5, a fade lasts about 0.2 seconds of
    /// per-frame calls.
    /// </summary>
    private float lerpOffSpeed; 
    //used to lerp the path of and avoid it being switched off harshly

    internal void Init()
    {
        // Two triangles (0,1,2) and (2,3,0) covering one segment's four corners; each is offset by
        // the segment's first vertex index when copied into the face list.
        defaultFaceList = new int[] { 0, 1, 2, 2, 3, 0 }; // default index list for the quad mesh that created the path
        lineMesh = new Mesh();
        // Needs a MeshFilter on the same object; the mesh is then refilled in place by each draw.
        this.GetComponent<MeshFilter>().sharedMesh = lineMesh;
        currentPath = new Vector3[0];
        isActive = false; 
        
        lerpOffSpeed = 5.0f; 
        lerpOffTime = 0.0f; 
    }


    /// <summary>
    /// Copies the points and draws them immediately, without any fade.
    /// </summary>
    internal void ActivatePath(Vector3[] thePath)
    {
        variablePathWidth = pathWidth; 
        currentPath = new Vector3[thePath.Length]; 
        thePath.CopyTo(currentPath, 0); 
        // With fewer than two points nothing is drawn or hidden, so any earlier mesh stays as it
        // was.
        if(thePath.Length > 1)
        {
            if(!isActive)
            {
                GetComponent<Renderer>().enabled = true; 
                isActive = true; 
            }
            DrawConnectingMesh(currentPath); 
        }
    }

    // Simple method to update a pathand handle turning it off properly by updating the pathwidth lerping
    internal void UpdatePath(bool activate, Vector3[] thePath)
    {
        // Width is restored first so a normal draw is full width; the fade branch below overrides
        // it.
        variablePathWidth = pathWidth;

        // The path is copied on every activating call; while fading off, the stored copy is
        // redrawn.
        if (activate)
        {
            currentPath = new Vector3[thePath.Length];
            thePath.CopyTo(currentPath, 0);
        }
        
        // Deactivating, or a path too short to draw: fade out if visible, otherwise do nothing.
        if(!activate || thePath.Length < 2)
        {
            if (isActive)
            {
                if (lerpOffTime > 0.0f)
                {
                    // Each call lowers the fade by deltaTime times lerpOffSpeed; at 60 calls per
                    // second and speed 5 that is about 0.083 per call.
                    lerpOffTime -= Time.deltaTime * lerpOffSpeed; 
                    variablePathWidth = Mathf.Lerp(0.0f, pathWidth, lerpOffTime);
                    // The stored copy is redrawn, but only while the caller's array still has two
                    // or more points.
                    if(thePath.Length > 1)
                    {   //  only draw if more than one point
                        DrawConnectingMesh(currentPath);
                    }
                }
                else
                {
                    // Fade finished: primes the next fade at full width, hides the renderer and
                    // drops the stored points.
                    lerpOffTime = 1.0f;
                    GetComponent<Renderer>().enabled = false; 
                    currentPath = new Vector3[0];
                    isActive = false; 
                    return; 
                }
            }
            else
            {
                return; 
            }
        }
        // Normal draw: shows the renderer on the first activation and rebuilds the mesh from the
        // copy made above.
        if(thePath.Length > 1 & activate)
        {
            if(!isActive)
            {
                GetComponent<Renderer>().enabled = true; 
                isActive = true; 
            }
            DrawConnectingMesh(currentPath);
        }
    }

    /// <summary>
    /// Builds four vertices per segment at height pathHeight and two triangles per quad, then fixes
    /// each join with the previous quad; only the face indices actually written are handed to the
    /// mesh.
    /// </summary>
    private void DrawConnectingMesh(Vector3[] positions)
    {
        Vector3[] verts = new Vector3[positions.Length * 4];
        int[] faces = new int[(positions.Length * 6) + (positions.Length * 4)];
        Color[] vertColors = new Color[verts.Length];
        for (int i = 0; i < vertColors.Length; i++)
        {
            vertColors[i] = new Color(1, 1, 1, 1);
        }

        Vector3 qDir, qRight;
        float distance;
        int v = 0, f = 0;

        int faceIterator;
        Vector2[] uv = new Vector2[positions.Length * 4];
        // Total length lets each vertex's V coordinate be its fraction of the way along the path.
        float totalPathLength = ReturnPathLength(positions); 
        float runningLength = 0.0f;

        // Side 1 runs from vertex v to v+1 and side 2 from v+2 to v+3; the Previous pair keeps the
        // last segment's sides for the join test.
        Edge EdgePrevious1 = new Edge(Vector3.zero, Vector3.zero);
        Edge EdgePrevious2 = new Edge(Vector3.zero, Vector3.zero);
        Edge EdgeCurrent1 = new Edge(Vector3.zero, Vector3.zero);
        Edge EdgeCurrent2 = new Edge(Vector3.zero, Vector3.zero);
        // DoLinesIntersect only writes x and z, so the y set here keeps intersection vertices at
        // pathHeight.
        Vector3 intersectionPoint = new Vector3(0, pathHeight, 0);

        for (int i = 0; i < positions.Length - 1; i++)
        {
            qDir = (positions[i + 1] - positions[i]);
            distance = qDir.magnitude;
            qDir.Normalize();

            // Perpendicular to the direction in the XZ plane, with x and z swapped and one
            // negated; for example direction (0,0,1) gives (-1,0,0).
            qRight = new Vector3(-qDir.z, qDir.y, qDir.x);
            
            //calculate point positions
          
            verts[v] = positions[i];
            // Corner order: v is the start offset to one side, v+1 its end, v+2 the end offset to
            // the other side and v+3 back at the start, giving a rectangle 2 × variablePathWidth
            // across.
            verts[v] += qRight * variablePathWidth;
            verts[v].y = pathHeight;

          
            verts[v + 1] = verts[v];
            verts[v + 1] += qDir * distance;
            verts[v + 1].y = pathHeight;

            EdgeCurrent1.SetEdgePosition(verts[v], verts[v + 1]);

            verts[v + 2] = verts[v + 1];
            verts[v + 2] -= qRight * variablePathWidth * 2;
            verts[v + 2].y = pathHeight;

            verts[v + 3] = verts[v + 2];
            verts[v + 3] -= qDir * distance;
            verts[v + 3].y = pathHeight;

            EdgeCurrent2.SetEdgePosition(verts[v + 2], verts[v + 3]);
            
            
            // Copies the quad's two triangles, shifted to this segment's vertices.
            for (int j = 0; j < 6; j++)
            {
                faces[j + f] = defaultFaceList[j] + v;
            }

            f += 6;
            
            // Joins exist only from the second segment on; v-4 refers to the previous segment's
            // corners.
            if (i != 0)
            {
                bool edgeDontIntersect=false;
                // If both start corners lie within about 0.22 units (squared distance under 0.05)
                // of the previous end corners, the segments run on almost straight and the corners
                // are snapped together instead of tested for crossing.
                if((verts[v+3]-verts[v-4+2]).sqrMagnitude<0.05f)
                {
                    if ((verts[v] - verts[v - 4 + 1]).sqrMagnitude < 0.05f)
                    {
                        verts[v + 3] = verts[v - 4 + 2];
                        verts[v] = verts[v - 4 + 1];
                        edgeDontIntersect = true;
                    }
                }

                if(!edgeDontIntersect)
                {
                    // Where side 2 of this quad crosses side 2 of the previous one, the quads
                    // overlap, so both corners move to the crossing point; otherwise a gap remains
                    // and is filled by a triangle from the two corners to this quad's start corner
                    // v.
                    if (DoLinesIntersect(EdgeCurrent2, EdgePrevious2, ref intersectionPoint))
                    {
                        verts[v + 3] = intersectionPoint;
                        verts[v - 4 + 2] = intersectionPoint;
                    }
                    else
                    {
                        faces[f] = v + 3;
                        faces[f + 1] = v - 4 + 2;
                        faces[f + 2] = v;
                        f += 3;
                    }

                    // The same test for side 1; its fill triangle joins the previous end corner
                    // v-3 to v and v+3.
                    if (DoLinesIntersect(EdgeCurrent1, EdgePrevious1, ref intersectionPoint))
                    {
                        verts[v] = intersectionPoint;
                        verts[v - 4 + 1] = intersectionPoint;
                    }
                    else
                    {
                        faces[f + 2] = v;
                        faces[f + 1] = v - 4 + 1;
                        faces[f] = v + 3;
                        f += 3;
                    }
                    
                }
            }
            
            // Limit the uv x index between 0 and 1
            float deltaV = 0.0f;
            // The first segment starts at V 0 without dividing; for example, segments of length 2
            // and 3 give V 0 to 0.4, then 0.4 to 1.
            if(runningLength > 0)
            {
                deltaV = (runningLength / totalPathLength);
            }
            
            // U is 0 along side 1 and 1 along side 2, so a texture spans the ribbon's width.
            uv[v] = new Vector2(0, deltaV);  
            uv[v + 3] = new Vector2(1, deltaV);

            runningLength += distance;
            deltaV = (runningLength / totalPathLength);
            uv[v + 2] = new Vector2(1, deltaV);
            uv[v + 1] = new Vector2(0, deltaV);
            
            v += 4;

            // The stored edges are the sides as first computed, before any snapping or trimming
            // above changed the vertices.
            EdgePrevious1.SetEdgePosition(EdgeCurrent1);
            EdgePrevious2.SetEdgePosition(EdgeCurrent2);


        }

        int[] actualFaces = new int[f];
        System.Array.Copy(faces, 0, actualFaces, 0, f);

        // Cleared first so old triangles never refer past the end of the new vertex array.
        lineMesh.Clear();
        lineMesh.vertices = verts;
        lineMesh.triangles = actualFaces;
        lineMesh.uv = uv;
        lineMesh.colors = vertColors;
        lineMesh.RecalculateNormals();
        lineMesh.RecalculateBounds();

    }

    /// <summary>
    /// Sum of segment lengths; 0 for an empty or single-point path.
    /// </summary>
    private float ReturnPathLength(Vector3[] thePath)
    {
        float runningLength = 0.0f; 
        for(int  i = 0; i < thePath.Length-1; i++)
        {
            runningLength += (thePath[i] - thePath[i + 1]).magnitude;
        }
        return runningLength;
    }

    /// <summary>
    /// Tests two segments in the XZ plane through their parameters Ua and Ub; both within 0 to 1
    /// means they cross. Example: (0,0)-(2,0) against (1,-1)-(1,1) gives a constant of 4, Ua = Ub =
    /// 0.5 and a crossing at x 1, z 0. Parallel segments, with a constant of 0, return false.
    /// </summary>
    public bool DoLinesIntersect(Edge edge1, Edge edge2, ref Vector3 ptIntersection)
    {
        // General math for plane collisions 
        float intersectionConstant = (((edge2.edgeEnd.z - edge2.edgeStart.z) * (edge1.edgeEnd.x - edge1.edgeStart.x)) - ((edge2.edgeEnd.x - edge2.edgeStart.x) * (edge1.edgeEnd.z - edge1.edgeStart.z)));

        float Ua = (((edge2.edgeEnd.x - edge2.edgeStart.x) * (edge1.edgeStart.z - edge2.edgeStart.z)) - ((edge2.edgeEnd.z - edge2.edgeStart.z) * (edge1.edgeStart.x - edge2.edgeStart.x))) / intersectionConstant;
        float Ub = (((edge1.edgeEnd.x - edge1.edgeStart.x) * (edge1.edgeStart.z - edge2.edgeStart.z)) - ((edge1.edgeEnd.z - edge1.edgeStart.z) * (edge1.edgeStart.x - edge2.edgeStart.x))) / intersectionConstant;

        if (intersectionConstant == 0)
        {
            return (false);
        }

        if (Ua >= 0 && Ua <= 1 && Ub >=0 && Ub <= 1)
        {
            ptIntersection.x = edge1.edgeStart.x + Ua * (edge1.edgeEnd.x - edge1.edgeStart.x);
            ptIntersection.z = edge1.edgeStart.z + Ua * (edge1.edgeEnd.z - edge1.edgeStart.z);
            return (true);
        }
        else
        {
            return (false);
        }
    }

    void DebugLine(Vector3[] theLine, Color theColor)
    {
        DebugLine(theLine, theColor, Vector3.zero);
    }

    /// <summary>
    /// Draws each segment with Debug.DrawLine and marks every point, the last one after the loop;
    /// null or empty input draws nothing.
    /// </summary>
    void DebugLine(Vector3[] theLine, Color theColor, Vector3 lineOffset)
    {
        if (theLine == null)
        {
            return;
        }
        if (theLine.Length == 0)
        {
            return;
        }
        for (int i = 0; i < theLine.Length - 1; i++)
        {
            Debug.DrawLine(theLine[i] + lineOffset, theLine[i + 1] + lineOffset, theColor);
            Utilities.DrawMark(theLine[i] + lineOffset, Color.yellow);
        }
        Utilities.DrawMark(theLine[theLine.Length - 1] + lineOffset, Color.yellow);
    }

    /// <summary>
    /// Hides at once without fading; lerpOffTime is left as it is.
    /// </summary>
    internal void Deactivate()
    {
        this.GetComponent<Renderer>().enabled = false;
        this.isActive = false;
    }

    internal void Activate()
    {
        this.isActive = false;
    }
}
