/*
 * Plays a list of dialogue assets one after another for testing, starting once T is released. A
 * coroutine started in Awake walks textAssets from convoIndex and skips any asset whose text lacks
 * one of the required character names. Otherwise it hands the asset to DialogueController2 and
 * waits for the completion callback. Between conversations it waits for another T release unless
 * autoTest is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestConversationsBulk : MonoBehaviour
{
	private static TestConversationsBulk pInstance;
	/// <summary>
	/// Set while enabled and cleared on disable, so it reads null whenever this component is
	/// inactive.
	/// </summary>
	public static TestConversationsBulk instance => pInstance;

	[Header("Press T to test!")]
	public List<TextAsset> textAssets;
	public int convoIndex = 0;
	public string resourcePathToAssets = "Comic/Ch1/";

	[Header("Functionality disabled - search for commented out ' TestConversationsBulk.instance' to renable")]
	public bool forceUseOldStyleSprites = false;

	public bool autoTest = false;
	bool dialogueComplete = false;

	public string[] characterNames;

	System.Action FinishedDialogue;

	private void OnDisable()
	{
		pInstance = null;
	}

	private void OnEnable()
	{
		pInstance = this;
	}

	[ContextMenu("Sort Convos Alphabetically")]
	private void SortConvos()
	{
		textAssets.Sort(SortTextAssetName);
	}

	private int SortTextAssetName(TextAsset a1, TextAsset a2)
	{
		return string.Compare(a1.name, a2.name);
	}

	private void Awake()
	{
		StartCoroutine(TestConversations());
	}

	IEnumerator TestConversations()
	{
		while(Input.GetKeyUp(KeyCode.T) == false)
		{
			yield return 0;
		}
		if (UITransitionMapNavigation.instance != null)
		{
			UITransitionMapNavigation.instance.Deactivate();
		}

		FinishedDialogue = () => { dialogueComplete = true; };

		while(convoIndex < textAssets.Count)
		{
			bool shouldSkipToNext = false;
			// The filter reads text from the fixed Dialogues/Comic/Ch1/ Resources folder,
			// independent of resourcePathToAssets used for playback.
			TextAsset convo = Resources.Load<TextAsset>("Dialogues/Comic/Ch1/" + textAssets[convoIndex].name);
			// Every listed name must appear in the text; an empty characterNames array skips
			// nothing.
			for (int i = 0; i < characterNames.Length; i++)
			{
				
				if (convo.text.Contains(characterNames[i]) == false)
				{
					//skip it
					shouldSkipToNext = true;
					break;
				}
			}
			if (!shouldSkipToNext)
			{
				Debug.Log("LOADING CONVERSATION: " + textAssets[convoIndex].name);
				DialogueController2.instance.LoadDialogue(resourcePathToAssets + textAssets[convoIndex].name, FinishedDialogue);

				// dialogueComplete is set by the FinishedDialogue callback and reset below, so the
				// next wait starts from false.
				while (!dialogueComplete)
				{
					yield return 0;
				}
				convoIndex++;
				dialogueComplete = false;
				Debug.Log("CONVERSATION COMPLETED. INDEX: " + convoIndex + "! Press T to play next convo");
				while (!Input.GetKeyUp(KeyCode.T) && !autoTest)
				{
					yield return 0;
				}
			}
			else
			{
				convoIndex++;
				Debug.Log("Skipping");
			}
			yield return 0;
		}
	}
}
