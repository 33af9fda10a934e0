using System.Collections.Generic;

/// <summary>
/// Handler of SelectionControl.SelectionEndedEvent: receives the path the player drew when the selection ends.
/// </summary>
public delegate void SelectionEnded(List<FieldElement> fieldElements);
