/*
 * Holds only an icon image and a quantity label, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReclaimedGemIcon : MonoBehaviour {

	public Image icon;
	public Text quantityLabel;
}
