/*
 * On Start, this component only logs an error that names the GameObject it sits on.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LocalizationHelper : MonoBehaviour
{
	public string stringID;

	public bool allCaps;

	private Text t;

	private void Start()
	{
		Debug.LogError("LocalizationHelper.Start(): This component has been deprecated and should not be used. This is being used by: " + base.gameObject.name);
	}
}
