using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Map panel with a hero's special powers, one label per power slot. The mission briefing hides it
/// while the briefing is open; each time it shows it rereads the slots from the save.
/// </summary>
public class UISelectSpecialPowers : UITransition
{
    public PlayerType player = PlayerType.Rose;
    public Text[] slotNames;

    internal override void Activate()
    {
        Refresh();
        base.Activate();
    }

    // An empty slot, or a power unknown to this hero, shows no name.
    void Refresh()
    {
        SessionSettings.instance.BuildCachedPowerInfo();
        for (int i = 0; i < slotNames.Length; i++)
        {
            SessionSettings.CachedSpecialPowerInformation info = SessionSettings.instance.GetPower(player, SaveControl.instance.GetPlayerSpecialPower(player, i));
            slotNames[i].text = info != null ? info.powerName : "";
        }
    }
}
