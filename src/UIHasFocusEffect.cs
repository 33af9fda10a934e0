/*
 * Shows or hides an Image to mark focus, starting hidden; Toggle flips a stored flag and applies
 * it.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class UIHasFocusEffect : MonoBehaviour
{
    public Image image;
    bool hasFocus = false;
	void Start () {
        Focus(false);
    }

    public void Toggle ()
    {
        hasFocus = !hasFocus;
        Focus(hasFocus);

    }

    public void Focus (bool on)
    {
        image.enabled = on;
    }
}
