/*
 * Adds numberOfCoins to the saved money through SaveControl each time giveTokensKey is pressed.
 */
using UnityEngine;

public class DebugGiveCoins : MonoBehaviour {

    public KeyCode giveTokensKey = KeyCode.C;
    public int numberOfCoins = 5000;

    // Update is called once per frame
    void Update () {
        if(Input.GetKeyDown(giveTokensKey))
        {
            SaveControl.instance.AddMoney(numberOfCoins);
        }
    }
}
