using DarkTonic.MasterAudio;
using UnityEngine;
// PlayerPathElment Code - Used to manage the textures during the path.
/// <summary>
/// This script handles the style of the path. It uses a seperate plane to add in a shadow appearence and then 
/// also changes it state between a move movement and an attack style movement. 
/// </summary>
public class PlayerPathElement : MonoBehaviour
{
    public Renderer pathRender;
    private Material materialPath; 
    private Material materialPathAttack; 
    private bool isInitialized = false;

    /// <summary>
    /// Runs once per element; pooled instances keep their first materials and shadow.
    /// </summary>
    internal void Init(Material materialPath, Material materialPathAttack, Material materialShadow)
    {
       
        if (!isInitialized)
        {
            isInitialized = true; 
            this.materialPath = materialPath;
            this.materialPathAttack = materialPathAttack;
            
            // The shadow copy sits slightly right, lower and further back in local space.
            Vector3 shadowOffset = new Vector3(0.1f, -0.03f, -0.1f);

            GameObject shadowPath = Instantiate(pathRender.gameObject);
            Vector3 modelScale = shadowPath.transform.localScale;

            // Setting transform.parent keeps the world transform, so position, rotation and scale
            // are reassigned as local values afterwards.
            shadowPath.transform.parent = this.transform;
            shadowPath.transform.localPosition = pathRender.transform.localPosition;
            shadowPath.transform.localRotation = pathRender.transform.localRotation;
            shadowPath.transform.localPosition += shadowOffset;
            shadowPath.transform.localScale = modelScale;
            

            // Shared materials avoid a material instance per element; the shadow keeps
            // materialShadow in both path styles.
            shadowPath.GetComponent<Renderer>().sharedMaterial = materialShadow;
        }
    }

    public void SetAttackMaterial(bool useAttackMaterial)
    {
        if (useAttackMaterial)
        {
            pathRender.sharedMaterial = materialPathAttack;
        }
        else
        {
            pathRender.sharedMaterial = materialPath; 
        }
    }
}
