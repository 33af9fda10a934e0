using System.Collections.Generic;

/// <summary>
/// Keeps which bulletins were read, in the save.
/// </summary>
public class BulletinControl
{
	static BulletinControl pInstance;
	public static BulletinControl Instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = new BulletinControl();
			}
			return pInstance;
		}
	}

	// A bulletin the save does not hold yet is stored with it.
	public void MarkBulletinRead(Bulletin bulletin)
	{
		bulletin.isRead = true;
		List<Bulletin> saved = SaveControl.instance.LoadBulletinData();
		int index = saved.FindIndex(b => b.bulletinID == bulletin.bulletinID);
		if (index >= 0)
		{
			saved[index].isRead = true;
		}
		else
		{
			saved.Add(bulletin);
		}
		SaveControl.instance.SaveBulletinData(saved);
	}
}
