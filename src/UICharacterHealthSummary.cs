/*
 * Maps a character's health fraction to a colour and status word, then pushes them to the health
 * bar and the status text.
 */
using UnityEngine;

public class UICharacterHealthSummary : MonoBehaviour
{
    public UnityEngine.UI.Text playerName;
    public UnityEngine.UI.Text playerHealthStatus;
    public UIMissionCompleteHealthBar healthBar;
    public UIButtonSimple restoreButton;

    public Color colHealthy;
    public Color colInjured;
    public Color colDire;

    public void SetContent(CharacterInfo info)
    {
        // Thresholds are checked in order, so later ones override: 30 of 100 gives 0.3, which is
        // Injured; 20 of 100 gives 0.2, which becomes Critical.
        float normHealth = (float)info.currentHealth / (float)info.maxHealth;
        string status = "Healthy";
        Color col = colHealthy;
        if (normHealth <= 0.75f)
        {
            col = colInjured;
            status = "Injured";
        }
        if (normHealth <= 0.25f)
        {
            col = colDire;
            status = "Critical";
        }
        healthBar.SetHealth(Mathf.Clamp01(normHealth), col);
        playerHealthStatus.text = status;
        playerHealthStatus.color = col;
    }
} // class
