/*
 * Holds one private ID string and defines no behaviour.
 */
using UnityEngine;

public class OneSignalInit : MonoBehaviour
{
	private string ONE_SIGNAL_ID = "YOUR_ONESIGNAL_APP_ID";
}
