using System.Collections.Generic;

/// <summary>
/// A news bulletin: title, body text resource, image resources and named extra texts, with its read flag. Saved as JSON
/// by SaveControl ("BulletinData").
/// </summary>
[System.Serializable]
public class Bulletin
{
	public string bulletinID;
	public string bulletinTitle;
	public string textResourcePath;
	public List<string> imageResourcePaths = new List<string>();
	public Dictionary<string, string> customData = new Dictionary<string, string>();
	public bool isRead;
}
