/*
 * On click, loads levelName through the level-load transition when one exists, otherwise directly
 * through SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIButtonOpenScene : UIButtonSimpleAnim
{
	public string levelName;

	protected override void ButtonClicked()
	{
		base.ButtonClicked();
		if (UITransitionLevelLoad.instance)
		{
			UITransitionLevelLoad.instance.Activate(this.levelName);
		}
		else
		{
			SceneManager.LoadScene(this.levelName);
		}
	}
}
