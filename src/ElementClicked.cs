/// <summary>
/// A grid tile was clicked or touched.
/// </summary>
public delegate void ElementClicked(FieldElement element);
