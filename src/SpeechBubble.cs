/*
 * Shows one line of text and the speaker's name in a bubble. Each time it is populated, it also
 * fires the TriggerStandard on the same object, if there is one.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour {

    public string id;
    public Text dialogueText;
    public Text speakerText;

    TriggerStandard onSpeechBubbleTrigger;

    private void Awake()
    {
        // Looked up once; a missing component only skips the trigger.
        onSpeechBubbleTrigger = GetComponent<TriggerStandard>();
    }

    public void Populate(string a_text, string a_characterName)
    {
        dialogueText.text = a_text;
        speakerText.text = a_characterName;
        if (onSpeechBubbleTrigger)
        {
            onSpeechBubbleTrigger.Activate();
        }
    }
}
