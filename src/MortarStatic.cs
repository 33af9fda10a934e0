using UnityEngine;

/// <summary>
/// The ghost hammer's mortar (GhostHammer.mortarStatic): aims and fires like the mortar bot's,
/// and has a stand that extends when it is set up and wheels that turn while the hammer turns.
/// </summary>
public class MortarStatic : MortarStaticBot {
    public Animator mortarAnimator;

    public void ExtendStand() {
        if (mortarAnimator) {
            mortarAnimator.CrossFade("ExtendStand", 0.05f);
        }
    }

    public void MoveBegins() {
        if (mortarAnimator) {
            mortarAnimator.SetBool("Moving", true);
        }
    }

    public void MoveEnds() {
        if (mortarAnimator) {
            mortarAnimator.SetBool("Moving", false);
        }
    }
}
