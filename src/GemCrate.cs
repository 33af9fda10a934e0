/*
 * A destructible barrier whose box materials are chosen by gem colour. The list used is the mobile
 * or the PC list, depending on PlatformUtility.isMobileRender. SetColour applies the first entry
 * with a matching colour and leaves the materials unchanged when no entry matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class GemCrate : DestructibleBarrier
{
        [Serializable]
        public class GemCrateMaterial
        {
                public Gem.GemColour gemCol;
                public Material[] materials;
        }

	public List<GemCrateMaterial> mobileMaterials;
	public List<GemCrateMaterial> pcMaterials;

        public Renderer boxRenderer;

	public void SetColour(Gem.GemColour col)
	{
		if(PlatformUtility.isMobileRender)
		{
			for (int i = 0; i < mobileMaterials.Count; i++)
			{
				if (mobileMaterials[i].gemCol == col)
				{
					// sharedMaterials assigns the array itself without creating per-renderer
					// material copies.
					boxRenderer.sharedMaterials = mobileMaterials[i].materials;
					break;
				}
			}
		}
		else
		{
			for (int i = 0; i < pcMaterials.Count; i++)
			{
				if (pcMaterials[i].gemCol == col)
				{
					boxRenderer.sharedMaterials = pcMaterials[i].materials;
					break;
				}
			}
		}
	}

}
