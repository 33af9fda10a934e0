/*
 * Drives a heal/revive button pair in which at most one button is visible at a time, each with two
 * text states. ShowHeal, ShowRevive and Hide choose which button shows. The ShowDefault methods
 * restore the fixed caption, and the ShowConfirmation methods swap in a second object that
 * displays a cost. Each state change enables one child object and disables its counterpart before
 * writing the text. ShowTick independently toggles a tick marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHealReviveButton : MonoBehaviour
{
    public UIButtonRectAnim healButton;
    public UIButtonRectAnim reviveButton;
    public GameObject healLabel;
    public GameObject reviveLabel;
    public GameObject healConfirm;
    public GameObject reviveConfirm;
    public GameObject tick;

    /// <summary>
    /// Heal and revive are mutually exclusive; showing one always hides the other.
    /// </summary>
    public void ShowHeal()
    {
        healButton.gameObject.SetActive(true);
        reviveButton.gameObject.SetActive(false);
    }

    public void ShowRevive()
    {
        healButton.gameObject.SetActive(false);
        reviveButton.gameObject.SetActive(true);
    }

    public void Hide()
    {
        healButton.gameObject.SetActive(false);
        reviveButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches back from the cost view to the plain caption; if the label has no Text child, the
    /// caption is silently left unchanged.
    /// </summary>
    public void ShowDefaultHealText()
    {
        healLabel.gameObject.SetActive(true);
        healConfirm.gameObject.SetActive(false);

        Text text = healLabel.GetComponentInChildren<Text>();
        if(text)
        {
            text.text = "HEAL";        
        }
    }

    public void ShowDefaultReviveText()
    {
        reviveLabel.gameObject.SetActive(true);
        reviveConfirm.gameObject.SetActive(false);

        Text text = reviveLabel.GetComponentInChildren<Text>();
        if(text)
        {
            text.text = "REVIVE";        
        }
    }

    /// <summary>
    /// Replaces the caption with the cost as a bare number, e.g. 25 becomes "25"; unlike the
    /// default-text methods, a missing Text child is logged as a warning.
    /// </summary>
    public void ShowConfirmationHealText(int cost)
    {
        healLabel.gameObject.SetActive(false);
        healConfirm.gameObject.SetActive(true);

        Text text = healConfirm.GetComponentInChildren<Text>();
        if(text)
        {
           text.text = cost.ToString();
        }else
        {
            Debug.LogWarning("No Text element found!");
        }
    }

    public void ShowConfirmationReviveText(int cost)
    {
        reviveLabel.gameObject.SetActive(false);
        reviveConfirm.gameObject.SetActive(true);

        Text text = reviveConfirm.GetComponentInChildren<Text>();
        if(text)
        {
            text.text = cost.ToString();
            
        }
        else
        {
            Debug.LogWarning("No Text element found!");
        }
    }

    public void ShowTick(bool on)
    {
        tick.gameObject.SetActive(on);
    }
}
