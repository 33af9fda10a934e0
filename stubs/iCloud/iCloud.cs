// Stand-in of Stan's Assets iOS Native iCloud API (iCloudManager, iCloudData): there is no cloud, so a request gets empty data and nothing is stored.
using System;
using System.Collections.Generic;

public class iCloudData
{
	readonly string key, value;

	public iCloudData(string key, string value) { this.key = key; this.value = value; }

	public string Key { get { return key; } }
	public string StringValue { get { return value; } }
	public bool IsEmpty { get { return string.IsNullOrEmpty(value); } }
}

public class iCloudManager
{
	static iCloudManager instance;

	public static event Action<iCloudData> OnCloudDataReceivedAction;
	public static event Action<List<iCloudData>> OnStoreDidChangeExternally;

	public static iCloudManager Instance
	{
		get
		{
			if (instance == null) instance = new iCloudManager();
			return instance;
		}
	}

	// The answer comes at once and holds no value for the key.
	public void RequestDataForKey(string key)
	{
		Action<iCloudData> handler = OnCloudDataReceivedAction;
		if (handler != null) handler(new iCloudData(key, null));
	}

	public void SetString(string key, string val) { }
}
