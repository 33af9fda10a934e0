/*
 * Stores a conversation ID name and character names set in the inspector.
 */
using UnityEngine;

public class TestConversation : MonoBehaviour
{
	[Header("Press T to test, just ID name no path!")]
	public string convoName;
	public string[] characterNames;
}
