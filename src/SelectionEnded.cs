using System.Collections.Generic;

public delegate void SelectionEnded(List<FieldElement> fieldElements);
