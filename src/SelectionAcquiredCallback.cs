using System.Collections.Generic;

// Receives the finished selection (path) from SelectionControl.
public delegate void SelectionAcquiredCallback(List<FieldElement> selection);
