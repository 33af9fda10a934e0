/*
 * Gem pickup whose mesh and colours come from its GemInfo when it spawns. Collection feeds the
 * level's gem tally when the collector is the player, and a Gobbled_Gem effect otherwise. Its
 * ambient effect runs from spawn until it is picked up, and it spins while active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class GemCol {
	public Gem.GemColour gemColour;
	public Color col;
	public Color particleColor = Color.white;
}

/* PickupEvilGem  
 * 
 * 
 */
public class PickupEvilGem : Pickup {
	
	// Inspector
	public GemInfo gemInfo;
	public List<GemCol> gemColours;
	public Mesh meshSmall;
	public Mesh meshMedium;
	public Mesh meshLarge;
	public TriggerStandard ambientFX;
	public Renderer gemRenderer;
	public Vector3 rotationSpeed;
	
	// Properties
	private float height;
	private Material gemMaterial;
	
	public MeshFilter gemMeshFilter;
	public ParticleSystem gemAmbientParticles;
	
	
	
	protected override void Awake () {
		height = gemRenderer.bounds.size.y;
		// Reading Renderer.material gives this gem its own material copy, so later SetColor calls
		// tint only this instance.
		gemMaterial = gemRenderer.material;
		base.Awake();
	}
	
	
	public override void PickedUp (CharacterStateControl characterStateControl) {
		if (characterStateControl is PlayerStateControl) {
			MasterControl.instance.currLevelControl.GemPickedUp(gemInfo);
		} else {
			// The effect is added only when missing, so gems collected later accumulate on one
			// Gobbled_Gem effect.
			if (!characterStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Gobbled_Gem)) {
				characterStateControl.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Gobbled_Gem, true);
			}
			GobbledGemEffect effect = characterStateControl.persistentStateControl.GetEffect(PersistentStateControl.PersistentEffectType.Gobbled_Gem) as GobbledGemEffect;
			if (effect) {
				effect.PickedUpGem(gemInfo);
			}
		}
		
		base.PickedUp(characterStateControl);
		
		ambientFX.Deactivate();
	}
	
	
	public override float PickupHeight () {
		return height;
	}
	
	
	public override void Spawn (FieldElement fieldElement, Vector3 fromPosition, float delay = 0f, bool doFX = true) {
		height = gemRenderer.bounds.size.y;
		base.Spawn(fieldElement, fromPosition, delay, doFX);
		// Appearance is applied after base.Spawn, and the height measured just before uses the
		// mesh from this object's previous use.
		SetAppearance();
		ambientFX.Activate();
		StartCoroutine(RotateMe());
	}
	
	
	private IEnumerator RotateMe () {
		while (isActive) {
			renderRoot.Rotate(rotationSpeed * Time.deltaTime);
			yield return null;
		}
	}
	
	
	private void SetAppearance () {
		DropShadow dropShadow = GetComponentInChildren<DropShadow>() as DropShadow;
		
		// An Unknown or unlisted size leaves whatever mesh was set last; the drop shadow is
		// updated to match when the object has one.
		if (gemInfo.gemSize == Gem.GemSize.Chip) {
			gemMeshFilter.sharedMesh = meshSmall;
			if (dropShadow) {
				dropShadow.UpdateMesh(meshSmall);
			}
		} else if (gemInfo.gemSize == Gem.GemSize.Shard) {
			gemMeshFilter.sharedMesh = meshMedium;
			if (dropShadow) {
				dropShadow.UpdateMesh(meshMedium);
			}
		} else if (gemInfo.gemSize == Gem.GemSize.Crystal) {
			gemMeshFilter.sharedMesh = meshLarge;
			if (dropShadow) {
				dropShadow.UpdateMesh(meshLarge);
			}
		}
		
		// If no entry matches the colour, the material and particle colours from the previous use
		// stay as they were.
		foreach (GemCol col in gemColours) {
			if (col.gemColour == gemInfo.gemColour) {
				ParticleSystem.MainModule particleMain = gemAmbientParticles.main;
				particleMain.startColor = col.particleColor;
				gemMaterial.SetColor("_Color", col.col);
				break;
			}
		}
	}
}
