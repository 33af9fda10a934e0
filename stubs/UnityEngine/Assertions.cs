// Stand-in of the Unity engine (headless): UnityEngine.Assertions.
namespace UnityEngine.Assertions
{
	public class AssertionException : System.Exception
	{
		public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
	}

	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null)
		{
			if (!condition) throw new AssertionException("Assertion failure. Value was False", message);
		}
	}
}
