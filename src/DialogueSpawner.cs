/*
 * Spawns the dialogue UI prefab under this object when no DialogueController2 instance is
 * registered yet. It stretches the prefab to fill its parent and maps the keyboard cancel input to
 * the controller's skip button.
 */
using UnityEngine;

public class DialogueSpawner : MonoBehaviour
{
    public string dialogueResourcePath = "Prefabs/UIObjects/UIDialogue";

    private void Awake()
    {

        // Checked before loading, so nothing is spawned while an instance is already registered.
        if (DialogueController2.instance != null)
        {
            Debug.Log("dialogue controller already found. not spawning a new one.");
            return;
        }

        if (string.IsNullOrEmpty(dialogueResourcePath) == false)
        {
            GameObject obj = Resources.Load(dialogueResourcePath) as GameObject;
            if (obj)
            {
                DialogueController2 convoController = Instantiate(obj, transform).GetComponent<DialogueController2>();
                convoController.transform.localPosition = Vector3.zero;

                RectTransform rectTrans = convoController.GetComponent<RectTransform>();
                // Zero offsets make the rect fill its parent's anchor area.
                rectTrans.offsetMin = Vector2.zero;
                rectTrans.offsetMax = Vector2.zero;

                convoController.gameObject.SetActive(true);


                KeyboardInputManager inputManager = FindObjectOfType<KeyboardInputManager>();
                if (inputManager)
                {
                    // Needs a KeyboardInputManager in the scene; without one, the skip button gets
                    // no key mapping.
                    inputManager.AddToMapping(KeyboardInputManager.KeyboardInputType.Cancel, convoController.skipButton, true);
                }
            }
            else
            {
                Debug.LogError("DialogueSpawner could not find a resource at : " + dialogueResourcePath);
            }
        }
    }
}
