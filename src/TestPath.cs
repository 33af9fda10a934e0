/*
 * Pressing A copies the positions of the assigned transforms into an array and draws it through
 * PlayerPath, whose Init runs in Awake so the mesh exists first.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
// TestPath - Used to test the design of the path
public class TestPath : MonoBehaviour
{

    PlayerPath playerPath; 
    public Transform[] path; 
    private void Awake()
    {
        playerPath = this.GetComponent<PlayerPath>();
        playerPath.Init(); 
    }

    private void Update()
    { 
        if(Input.GetKeyDown(KeyCode.A))
        {
            Vector3[] finalPath = new Vector3[path.Length]; 
            for(int i = 0; i < path.Length; i++)
            {
                finalPath[i] = path[i].position; 
            }
            playerPath.ActivatePath(finalPath); 
        }
    }
}
