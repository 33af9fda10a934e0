/*
 * Tutorial popup that puts the given string into its first child Text, cached in Awake, then shows
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITransitionTutorial : UITransition
{
    Text t;

    protected override void Awake()
    {
        base.Awake();

        t  = GetComponentInChildren<Text>();
    }

    public void ShowText(string content)
    {
        t.text = content;
        Activate();
    }
}
