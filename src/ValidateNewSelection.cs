using System.Collections.Generic;

// Says whether newSelection may be added to the selection being built.
public delegate bool ValidateNewSelection(List<FieldElement> currSelection, FieldElement newSelection);
