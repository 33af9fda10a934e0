/*
 * Singleton component whose Update counts loadingGooglePlayTimer down by frame time. When the
 * timer crosses zero it hides the please-wait overlay if that overlay is showing.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

public class UITitleGooglePlayCloudSave : MonoBehaviour
{
	private static UITitleGooglePlayCloudSave pInstance;
	public static UITitleGooglePlayCloudSave instance
	{
		get
		{
			if (pInstance == null)
				pInstance = GameObject.FindObjectOfType<UITitleGooglePlayCloudSave>();
			return pInstance;
		}
	}

	private DateTime cloudSaveTimeStamp;

	private string cloudSaveKey = "TTE_SAVE";
	private string NO_DATA = "-";
	private string tempData;

	private float loadingGooglePlayTimer = 0;
	private const float LOADING_GOOGLE_PLAY_INTERVAL = 3;

	void Update(){
		// While the timer is zero or below, nothing happens.
		if (loadingGooglePlayTimer > 0) {
			loadingGooglePlayTimer -= Time.deltaTime;
			if (loadingGooglePlayTimer <= 0) {
				if (UIPleaseWait.instance.isActiveAndEnabled) {
					UIPleaseWait.instance.Deactivate ();				
				}
			}
		}
	}
}
