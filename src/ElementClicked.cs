// A grid tile was clicked or touched.
public delegate void ElementClicked(FieldElement element);
