using UnityEngine;

/// <summary>
/// On a character's controller: a marker that follows the tile of that character while it takes
/// its turn. Powers hide it while they pick targets and show it again when done.
/// </summary>
public class FieldElementTracker : MonoBehaviour
{
	public GameObject marker;

	CharacterStateControl owner;
	CharacterStateControl tracked;

	void Start()
	{
		owner = GetComponent<CharacterStateControl>();
		if (MasterControl.instance)
		{
			MasterControl.instance.turnStartedEvents += TurnStarted;
			MasterControl.instance.turnCompletedEvents += TurnCompleted;
		}
		DeactivateImmediately();
	}

	void OnDestroy()
	{
		if (MasterControl.instance)
		{
			MasterControl.instance.turnStartedEvents -= TurnStarted;
			MasterControl.instance.turnCompletedEvents -= TurnCompleted;
		}
	}

	void TurnStarted(CharacterStateControl character)
	{
		if (character == owner)
		{
			Activate(character);
		}
	}

	void TurnCompleted(CharacterStateControl character)
	{
		if (character == owner)
		{
			DeactivateImmediately();
		}
	}

	public void Activate(CharacterStateControl character)
	{
		tracked = character;
		if (marker)
		{
			marker.SetActive(true);
		}
		Follow();
	}

	public void DeactivateImmediately()
	{
		tracked = null;
		if (marker)
		{
			marker.SetActive(false);
		}
	}

	void LateUpdate()
	{
		Follow();
	}

	void Follow()
	{
		if (tracked && marker && tracked.characterFieldElement)
		{
			marker.transform.position = tracked.characterFieldElement.transform.position;
		}
	}
}
