/*
 * On giveTokensKey, gives numberOfTokens to each of four player types, then refreshes the perks
 * screen if one is in the scene.
 */
using UnityEngine;

public class DebugGiveTokens : MonoBehaviour {

    public KeyCode giveTokensKey = KeyCode.T;
    public int numberOfTokens = 10;

    // Update is called once per frame
    void Update () {
        if(Input.GetKeyDown(giveTokensKey))
        {
            SaveControl.instance.AddTokensForPlayer(PlayerType.Rose, numberOfTokens);
            SaveControl.instance.AddTokensForPlayer(PlayerType.Wolf, numberOfTokens);
            SaveControl.instance.AddTokensForPlayer(PlayerType.Doc, numberOfTokens);
            SaveControl.instance.AddTokensForPlayer(PlayerType.Seven, numberOfTokens);

            // Without a UITransitionPerks in the scene, the tokens are still added; only the
            // display refresh is skipped.
            UITransitionPerks uiPerks = FindObjectOfType<UITransitionPerks>();
            if(uiPerks)
            {
                uiPerks.RefereshTokensDisplayed();
            }
        }
    }
}
