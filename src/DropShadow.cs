/*
 * On mobile renders, Awake adds a child named DropShadow that shares this object's mesh but draws
 * every material slot with shadowMaterial. UpdateMesh later swaps the mesh on any child filter
 * with that name, so the shadow can follow mesh changes.
 */
using UnityEngine;

public class DropShadow : MonoBehaviour {

    public Material shadowMaterial;

	// Use this for initialization
	void Awake () {
        if(PlatformUtility.isMobileRender)
            CreateDropShadow();
	}

    public void CreateDropShadow()
    {
        Renderer renderer = GetComponent<Renderer>();
        MeshFilter meshFilter = GetComponent<MeshFilter>();

        if(renderer)
        {
            GameObject shadow = new GameObject();
            shadow.transform.parent = transform;
            Utilities.CopyValuesBetweenTransforms(transform, shadow.transform);
            // Whatever the copy sets for scale, local scale is then forced to one so the child
            // takes exactly the parent's size.
            shadow.transform.localScale = Vector3.one;
            shadow.name = "DropShadow";

            MeshFilter shadowMesh = shadow.AddComponent<MeshFilter>();
            shadowMesh.sharedMesh = meshFilter.sharedMesh;
            MeshRenderer shadowRenderer = shadow.AddComponent<MeshRenderer>();

            // One slot per original material slot, all set to shadowMaterial, so each submesh gets
            // the shadow look.
            Material[] mats = new Material[renderer.sharedMaterials.Length];
            for (int i = 0; i < mats.Length; ++i)
            {
                mats[i] = shadowMaterial;
            }

            shadowRenderer.sharedMaterials = mats;
        }
    }

    public void UpdateMesh(Mesh newMesh)
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        for(int i = 0; i < meshFilters.Length; ++i)
        {
            MeshFilter meshFilter = meshFilters[i];
            // Matches by name, so any other child called DropShadow also receives the new mesh.
            if(meshFilter.transform.name == "DropShadow")
            {
                meshFilter.sharedMesh = newMesh;
            }
        }
    }
}
