/// <summary>
/// Editor-only: shows a button that calls the named method in the inspector.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class InspectorButtonAttribute : System.Attribute
{
	public readonly string MethodName;
	public float ButtonWidth = 80f;

	public InspectorButtonAttribute(string methodName)
	{
		MethodName = methodName;
	}
}
