using System.Collections.Generic;

public delegate void SelectionUpdated(List<FieldElement> fieldElements);
