using UnityEngine;

public abstract class FloorPiece : MonoBehaviour
{
    private bool m_hideOnMeIndicator;

    /// <summary>
    /// Floor pieces can be selected by gestures, and highlighted in the level.
    /// </summary>
    public abstract void ShowSelected(bool selected);

    /// <summary>
    /// Hide the indicator that shows that an item is currently on the floor piece
    /// </summary>
    public bool hideItemOnMeIndicator
    {  
        get
        {
            return m_hideOnMeIndicator;
        }
        set
        {
            // The material is re-evaluated on every assignment, even when the value is unchanged.
            m_hideOnMeIndicator = value;
            EvaluateMaterial();
        }
    }
    
    /// <summary>
    /// Implementations are expected to record the flag and refresh their visuals.
    /// </summary>
    public abstract void ItemOnMe(bool hasItem);

    public abstract void CharacterTurnBegins();

    public abstract void CharacterTurnExecute();

    public virtual void EvaluateMaterial()
    {
    }
}
