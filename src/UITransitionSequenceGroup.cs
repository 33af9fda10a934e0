/*
 * Groups child transition elements. Init gathers every UITransitionElement under this object
 * except sequence groups, and Activate and Deactivate pass through to each one unless it opts out
 * with skipActivate or skipDeactivate.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITransitionSequenceGroup : UITransitionElement
{
    private UITransitionElement[] elements;
    
    
    internal override void Init(UITransition parent)
    {
        base.Init(parent);
        // GetComponentsInChildren also returns this group itself; the loop below removes it along
        // with any nested groups, so Activate never calls back into itself.
        var tempElements = new List<UITransitionElement>(GetComponentsInChildren<UITransitionElement>());
        for (var i = tempElements.Count - 1; i > -1; i--)
        {
            if (tempElements[i] is UITransitionSequenceGroup)
                tempElements.RemoveAt(i);
        }

        elements = tempElements.ToArray();
    }

    internal override void Activate()
    {
        base.Activate();
        for (var index = 0; index < elements.Length; index++)
        {
            if (!elements[index].skipActivate)
                elements[index].Activate();
        }
    }

    internal override void Deactivate()
    {
        base.Deactivate();
        for (var index = 0; index < elements.Length; index++)
        {
            if (!elements[index].skipDeactivate)
                elements[index].Deactivate();
        }
    }
}
