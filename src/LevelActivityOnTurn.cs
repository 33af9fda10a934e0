/// <summary>
/// Base of activities that fire once, on a set round: the first check from that round on starts
/// them, or, with mustBePlayersTurn, the first check there when a player acts next.
/// </summary>
public abstract class LevelActivityOnTurn : LevelActivity
{
	public int activateOnTurn;
	public bool mustBePlayersTurn;

	bool hasBeenRun;

	public override bool CheckMidLevelActivation()
	{
		if (hasBeenRun || MasterControl.instance.roundCount < activateOnTurn)
		{
			return false;
		}
		if (mustBePlayersTurn && !(MasterControl.instance.nextCharacter is PlayerStateControl))
		{
			return false;
		}
		hasBeenRun = true;
		return true;
	}
}
