/*
 * Barrier pole that can stretch a lightning mesh toward another pole and scroll its textures while
 * active. It also swaps its crystal between the material it started with and an off material.
 * ActivateLine aims and scales the mesh once, then UpdateLightning scrolls three texture offsets
 * each frame until DeactivateLine clears lightningActive.
 */
using UnityEngine;
using System.Collections;

public class ReactorPole:DestructibleBarrier
{
	public Transform lightningTransform;
	public MeshRenderer lightningRenderer;
	public MeshRenderer crystalRenderer;
	public Material offMaterial;
	Material onMaterial;
	public GameObject glow;
    public Vector3 rotationOffset;
	
	public bool lightningActive;
		
	public float offsetSpeed0 = 10;
	public float offsetSpeed1 = 20;
	
	public float offsetSpeed2 = 1.5f;
	
	Vector2 offset0;
	Vector2 offset1;
	Vector2 offset2;
	
	ReactorPoleStateControl dependentPole;
		
	public override void Init( CharacterStateControl controlRef )
	{
		base.Init( controlRef );
		
		offset0 = new Vector2();
		offset1 = new Vector2();
		offset2 = new Vector2();
		// Captures the crystal's starting material as the on look before any swap.
		onMaterial = crystalRenderer.material;
	}

    public void ActivateLine( ReactorPoleStateControl target )
    {
        // The target must already be set here because SetupLine reads its pole's lightning
        // transform.
        dependentPole = target;
        SetupLine();
        lightningActive = true;
        lightningRenderer.enabled = true;
        glow.SetActive(true);
        StartCoroutine(UpdateLightning());
    }

    public void DeactivateLine()
    {
        lightningActive = false;
        lightningRenderer.enabled = false;
        glow.SetActive(false);
    }
	
	public void ShowCrystalOn()
	{
		crystalRenderer.material = onMaterial;
	}
	
	public void ShowCrystalOff()
	{
		crystalRenderer.material = offMaterial;
	}

    void SetupLine()
    {
        // The x scale is set to the world distance between the two lightning transforms; for
        // example, poles 4 units apart give a scale of (4, 1, 1). LookAt turns the forward axis
        // toward the target, then rotationOffset is applied in local space.
        Vector3 scaleDiff = lightningTransform.position - dependentPole.reactorPole.lightningTransform.position;
        float dist = scaleDiff.magnitude;
        lightningTransform.localScale = new Vector3(dist, 1, 1);
        lightningTransform.LookAt(dependentPole.reactorPole.lightningTransform);
        lightningTransform.Rotate(rotationOffset);
    }

    IEnumerator UpdateLightning()
	{
		// The loop ends on the first frame after DeactivateLine. The offsets keep their values, so
		// a later activation resumes scrolling from where it stopped.
		while(lightningActive)
		{
			lightningRenderer.material.SetTextureOffset( "_MainTex", offset0 );
			lightningRenderer.material.SetTextureOffset( "_AlphaTex", offset1 );
			lightningRenderer.material.SetTextureOffset( "_Distort", offset2 );
			
			// The main and alpha textures scroll along x at different speeds; the distortion
			// texture scrolls along y.
			offset0.x += Time.deltaTime * offsetSpeed0;
			offset1.x += Time.deltaTime * offsetSpeed1;
			offset2.y += Time.deltaTime * offsetSpeed2;
			
			yield return null;
		}
	}
}
