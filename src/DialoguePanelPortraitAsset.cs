/*
 * Marker component on the full-body portrait prefabs that the dialogue panel loads and
 * instantiates.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialoguePanelPortraitAsset : MonoBehaviour
{

}
