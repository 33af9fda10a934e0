using System.Collections.Generic;

/// <summary>
/// Raised by SelectionControl with the whole path each time it changes.
/// </summary>
public delegate void SelectionUpdated(List<FieldElement> fieldElements);
