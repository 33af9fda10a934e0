using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A hero's turn played with the mouse: the pointer's ray through the mission camera picks the tiles.
public class MouseTests
{
	static void Point(FieldElement fe)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(fe.transform.position);
		Play.Frames(1);
	}

	static void Button(bool pressed)
	{
		Input.SetMouseButton(0, pressed);
		Play.Frames(1);
	}

	[Fact]
	public void TheHeroDrawsHerPathWithTheMouseFromHerTileAndClicksTheEnemyToStrikeIt()
	{
		MasterControl mc = MissionTests.StartMission();
		PlayerStateControl rose = (PlayerStateControl)mc.currCharacter;
		EnemyStateControl enemy = mc.GetActiveEnemyControllers()[0];
		// The scene's camera looks down on the board from the heroes' side.
		Camera.main.transform.position = new Vector3(-0.5f, 6f, -4f);
		Camera.main.transform.LookAt(new Vector3(-0.5f, 0f, 0f));
		// The scene's move prompt, which a release of the mouse consults (PuzzleScene does not make it).
		Play.Make<UIMoveConfirm>();
		// The turn list's blank portraits hold placeholder characters (prefab assets in a scene), not board objects.
		foreach (UITurnListPortraitObject p in Object.FindObjectsOfType<UITurnListPortraitObject>())
			foreach (Collider c in p.GetComponentsInChildren<Collider>()) c.enabled = false;
		Play.Until(() => rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		int score = rose.attackScore;
		GameField field = GameField.instance;
		Point(rose.characterFieldElement);
		Button(true);
		Point(field.GetElement(1, 2));
		Point(field.GetElement(2, 2));
		Assert.Equal(new[] { field.GetElement(0, 2), field.GetElement(1, 2), field.GetElement(2, 2) }, rose.selectionControlRef.currSelection);
		Button(false);
		Play.Until(() => rose.characterFieldElement == field.GetElement(2, 2) && rose.GetCurrentInputState() == PlayerStateControl.EvaluateTurnInputState.WaitingForInput);
		Assert.Equal(score + 2, rose.attackScore);
		int damage = rose.attackScore;
		Point(enemy.characterFieldElement);
		Button(true);
		Button(false);
		Play.Until(() => mc.currCharacter == enemy);
		Assert.Equal(enemy.maxHealth - damage, enemy.currHealth);
	}
}
