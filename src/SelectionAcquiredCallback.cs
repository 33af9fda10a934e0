using System.Collections.Generic;

/// <summary>
/// Receives the finished selection (path) from SelectionControl.
/// </summary>
public delegate void SelectionAcquiredCallback(List<FieldElement> selection);
