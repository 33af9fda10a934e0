using UnityEngine;
using System.Collections.Generic;

public class ZealotScythePathFinder : EnemyPathFinder
{
	/// <summary>
	/// A scythe that cannot move gets an empty path; one that cannot attack flees instead of
	/// closing to range.
	/// </summary>
	public override List<FieldElement> GenerateMove()
	{
		// Movement is dictated by whether the zealot scythe can move and attack.
		if (!enemyStateControl.persistentStateControl.CanMove())
		{
			return new List<FieldElement>();
		}

		characterFieldElement = enemyStateControl.characterFieldElement;

		if (enemyStateControl.persistentStateControl.CanAttack())
		{
			return GenerateMoveRanged();
		}
		else
		{
			return GenerateMoveTerror();
		}
    }
}
