/*
 * Places the mission-location stamp at a world position, labels it, and plays its TriggerStandard
 * after a delay with the given completion callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The little stamp that appears on mission locations in the map
/// </summary>
public class UIMapTarget : MonoBehaviour
{
	#region Singleton
    private static UIMapTarget pInstance;
    public static UIMapTarget instance
    {
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIMapTarget>();
			}
			return pInstance;
		}
	}

	private void OnEnable()
	{
        pInstance = this;
	}

	private void OnDisable()
	{
        pInstance = null;
	}
    #endregion

    public TriggerStandard triggerStandard;
    public Text nameText;

    public void Activate(Vector3 position, string locationName, TriggerStandard.CompleteEvents callback, float delay)
    {
        transform.position = position;
        nameText.text = locationName;
        // Assigning replaces any callback set by an earlier Activate rather than adding to it.
        triggerStandard.completeEvents = callback;
        triggerStandard.Activate(delay);
    }
}
