using UnityEngine;

/// <summary>
/// Base class for anything that can appear inside a field element, i.e. player and enemies.
/// </summary>
public class FieldElementObject : MonoBehaviour
{
    /// <summary>
    /// Sets the rotation of this object.
    /// </summary>
    /// <param name="lookDirection"></param>
    public void SetRotationFromLookDirection(Vector3 lookDirection, bool instant = false)
    {
        // Only the stored direction changes unless instant is true; a non-instant call leaves the
        // transform's rotation untouched until other code applies it.
        currentLookDirection = lookDirection;

        if (instant == true)
        {
            // LookRotation of a zero vector yields identity, so passing Vector3.zero here resets
            // the rotation instead of keeping it.
            transform.rotation = Quaternion.LookRotation(currentLookDirection);
        }
    }

    /// <summary>
    /// Set whether this object is currently selected in the level. This object will most likely 
    /// be the player.
    /// </summary>
    /// <param name="isSelected"></param>
    public virtual void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
    }

    /// <summary>
    /// Called when the FieldElement is cleaning itself up for a shutdown.
    /// </summary>
    internal virtual void CleanUpPreDestruction()
    {
        
    }

    /// <summary>
    /// Empty by default; GameField.GameRoundComplete reaches field elements, which may forward the
    /// call to their object.
    /// </summary>
    public virtual void RoundComplete()
    {
        
    }

    /// <summary>
    /// Set the look direction of this object.
    /// </summary>
    /// <param name="dir"></param>
    public void SetLookDirection(Vector3 dir)
    {
        // Unlike SetRotationFromLookDirection, this never touches the transform.
        currentLookDirection = dir;
    }

    /// <summary>
    /// Protected variable that contains the current look direction of the object.
    /// </summary>
    protected Vector3 currentLookDirection;

    /// <summary>
    /// Protected variable that indicates whether the object is currently selected or not.
    /// </summary>
    protected bool isSelected;

    /// <summary>
    /// Variable that indicates whether this moves with the rotates with the move direction.
    /// Default to true, but most objects shouldn't.
    /// </summary>
    public bool rotatesWhenMoving = true;
}
