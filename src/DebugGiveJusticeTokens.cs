/*
 * When giveTokensKey is pressed, reports a justice coin pickup for the chosen player to
 * SaveControl.
 */
using UnityEngine;

public class DebugGiveJusticeTokens : MonoBehaviour {

    public KeyCode giveTokensKey = KeyCode.J;
    public int numberOfCoins = 5;
    public PlayerType player;

    // Update is called once per frame
    void Update () {
        if(Input.GetKeyDown(giveTokensKey))
        {
            SaveControl.instance.JusticeCoinPickedUp(player, 10);
        }
    }
}
