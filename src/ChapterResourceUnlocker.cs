/*
 * When the object starts, makes each weapon named in weaponsAvailable purchasable through
 * SaveControl, then writes the save.
 */
using UnityEngine;

public class ChapterResourceUnlocker : MonoBehaviour
{
    [Header("Deprecated -Powers available to buy this chapter")]
    public string[] rosePowersToUnlock;

    public string[] wolfPowersToUnlock;

    public string[] docPowersToUnlock;

    public string[] sevenPowersToUnlock;

    public ShopType[] tempDisableTheseShops;

    [Header("Weapons available to buy this chapter")]
	public string[] weaponsAvailable = new string[0];

	// Use this for initialization
	void Start () 
	{
        for (int i = 0; i < weaponsAvailable.Length; i++)
        {
			SaveControl.instance.MakeWeaponAvailable(weaponsAvailable[i]);			
		}
        // The save is written once after the loop, and it is still written when the array is
        // empty.
        SaveControl.instance.Save();
	}
}
