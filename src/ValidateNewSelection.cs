using System.Collections.Generic;

/// <summary>
/// Says whether newSelection may be added to the selection being built.
/// </summary>
public delegate bool ValidateNewSelection(List<FieldElement> currSelection, FieldElement newSelection);
