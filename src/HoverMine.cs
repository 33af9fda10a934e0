/// <summary>
/// Mine barrier that shows an idle effect from spawn; SetReadyToBlow swaps it for a ready effect
/// and plays the ready animation from its start.
/// </summary>
public class HoverMine : DestructibleBarrier
{
    public TriggerStandard fxOn;
    public TriggerStandard fxOnReadyToBlow;

    public override void Spawn(System.Action callback)
    {
        base.Spawn(callback);

        fxOn.Activate();
    }

    public void SetReadyToBlow()
    {
        fxOn.Deactivate();
        fxOnReadyToBlow.Activate();
        animator.Play("HoverMineReadyToBlow", 0, 0f);
    }
}
