/*
 * Displays one weapon slot in a weapon list. SetContent fills it from the weapon prefab named in a
 * WeaponInfo, Select toggles its highlight colour and tick, and Clear empties it. A click on an
 * unselected slot is passed to UIWeaponInfo.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class UIWeapon : MonoBehaviour, IPointerClickHandler
{
	bool isSelected;

	public Image background;
	public Image weapon;

	public Sprite weaponSprite;
	public string weaponName;
	public string weaponDescription;
	public float weaponRange;
	public int weaponDamage;
	public int weaponMaxDamage;

	public WeaponInfo weaponInfo;

	public GameObject selectedWeaponTick;

	public Color colBackgroundSelected;
	public Color colBackgroundPassive;

	public void Select(bool selected)
	{
		isSelected = selected;
		if (selected) {
			background.color = colBackgroundSelected;
			selectedWeaponTick.SetActive (true);
		} else {
			background.color = colBackgroundPassive;
			selectedWeaponTick.SetActive (false);
		}
    }

	void IPointerClickHandler.OnPointerClick (PointerEventData eventData)
	{
		// Clicks on the slot that is already selected are ignored.
		if (!isSelected) {
			UIWeaponInfo.instance.UIWeaponClicked (this);
		}
	}

	public void SetContent(WeaponInfo info)
	{
		// On null info, or when the prefab fails to load, the slot keeps whatever it showed
		// before.
		if (info == null) {
			Debug.Log ("Couldn't find info for weapon. This is a big problem.");
			return;
		}

		Weapon currWeapon = null;

		// could be a base weapon not stored in the resources folder
		if (!string.IsNullOrEmpty(info.weaponName)) {
			// The prefab is only read, not instantiated; the stats are copied from its Weapon
			// component.
			GameObject goWeapon = Resources.Load ("Prefabs/WeaponObjects/" + info.weaponName) as GameObject; // load from resources
			if (goWeapon == null) {
				Debug.LogError ("could not load weapon : " + info.weaponName);
				return;
			}

			currWeapon = goWeapon.GetComponent<Weapon> ();
		}

		// An empty weaponName, or a prefab without a Weapon component, also leaves the slot
		// unchanged.
		if (currWeapon == null) {
			return;
		}

		weapon.gameObject.SetActive (true);
		background.gameObject.SetActive (true);

		weaponName = currWeapon.GetLocalizedName ();
		weaponDescription = currWeapon.GetWeaponDescription ();
		weaponSprite = currWeapon.weaponSprite;
		weaponRange = currWeapon.weaponRange;
		weaponDamage = currWeapon.baseAttackStength;
		weaponInfo = info;

		weaponMaxDamage = currWeapon.maxDamage;
		weapon.sprite = weaponSprite;
	}

	public void Clear ()
	{
		weaponInfo = null;
		weapon.sprite = null;
		weapon.gameObject.SetActive (false);
		this.Select (false);
		background.gameObject.SetActive (false);
	}
}
