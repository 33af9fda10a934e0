/*
 * Text slot that flows long content through a chain of overflow Text boxes. SetContent starts a
 * coroutine that sets the text, forces a layout and waits 0.1 s. It then reads how many characters
 * were visible and hands the rest to the next box, repeating until the text fits or the boxes run
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBulletinText : UIBulletinElement
{
    public bool useBodyText;
    public bool useTitle;
    public Text[] overflows;
    public bool debug = false;

    Text myText;

    private void Awake()
    {
        myText = gameObject.GetComponent<Text>();

    }

    /// <summary>
    /// In the editor, draws green lines from this text through each overflow box in order to show
    /// the chain.
    /// </summary>
    void OnDrawGizmos()
    {
        if (overflows != null && overflows.Length > 0)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, overflows[0].transform.position);
            for (int i = 1; i < overflows.Length; i++)
            {
                Gizmos.DrawLine(overflows[i - 1].transform.position, overflows[i].transform.position);
            }

        }
    }

    public override void SetContent(string content)
    {
        StartCoroutine(Populate(content));
    }

    IEnumerator Populate(string content)
    {
        myText.text = content;
        // Forcing the canvas update and waiting lets the text generator report the visible
        // character count for the new text.
        Canvas.ForceUpdateCanvases();
        yield return new WaitForSeconds(0.1f);
        int numChars = myText.cachedTextGenerator.characterCountVisible;
        // Example: 500 characters with 300 visible sends characters 300 onward to overflows[0].
        bool doingOverflow = numChars < content.Length && overflows.Length > 0;
        string remainder = content.Substring(numChars);
        int currentOverflowIndex = 0;

        while (doingOverflow)
        {
            Text overflowBox = overflows[currentOverflowIndex];
            overflowBox.text = remainder;
            Canvas.ForceUpdateCanvases();
            yield return new WaitForSeconds(0.1f);
            numChars = overflowBox.cachedTextGenerator.characterCountVisible;


            remainder = remainder.Substring(overflowBox.cachedTextGenerator.characterCountVisible);

            // The last box keeps whatever remainder it was given, even if it cannot show all of
            // it.
            if (remainder.Length > 0 && currentOverflowIndex + 1 < overflows.Length)
                currentOverflowIndex++;
            else
                doingOverflow = false;
        }

        yield return null;

    }
}
