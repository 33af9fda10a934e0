/*
 * On Awake, replaces the mouse cursor with CursorTexture, using CursorHotSpot as its click point.
 */
using UnityEngine;

public class CursorSetter : MonoBehaviour 
{
	public Texture2D CursorTexture;
	public Vector2 CursorHotSpot;

	// Use this for initialization
	void Awake () 
	{
		Cursor.SetCursor(CursorTexture, CursorHotSpot, CursorMode.Auto);
	}

}
