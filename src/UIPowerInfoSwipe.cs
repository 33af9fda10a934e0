/*
 * Shows a named-effect banner over a character: it sets the scale, text and screen position, plays
 * a sound and then runs the inherited activation. The instance is set when enabled and cleared
 * when disabled, so the accessor only searches when no enabled copy has registered.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class UIPowerInfoSwipe : TriggerStandard 
{
	static UIPowerInfoSwipe pInstance = null;
	
    public Transform scaleNode;
    public string sfx = "AnimeBlade";

	public Text nameOfEffectText;

    Vector3 characterOffset = new Vector3(0, 0.1f, 0);
	
	public static UIPowerInfoSwipe instance{
		get{
			if(pInstance == null){
				pInstance = (UIPowerInfoSwipe) FindObjectOfType(typeof(UIPowerInfoSwipe));
			}
			
			return pInstance;
		}
	}
	
	private void OnEnable()
	{
		pInstance = this;
	}
	
	private void OnDisable()
	{
		pInstance = null;
	}
	
	protected override void Awake()
	{
		base.Awake();
	}
	
    public void ActivateOnCharacter(Character character, string nameOfEffect, bool setSmallSize = false)
    {
        if (setSmallSize)
        {
            // The small size is 60% of full scale; any other call resets it to full.
            scaleNode.localScale = Vector3.one * 0.6f;
        }
        else
        {
            scaleNode.localScale = Vector3.one;
        }

		nameOfEffectText.text = nameOfEffect;
		
        SetPositionFromWorldPosition(character.transform.position + characterOffset);
        MasterAudio.PlaySoundAndForget(sfx);
        Activate();
	}
	
	void SetPositionFromWorldPosition(Vector3 worldPosition)
	{
	    // Projects the world point through the main camera to viewport coordinates, then back out
	    // through the UI camera at the UI root's depth, so a character at screen centre maps to
	    // viewport (0.5, 0.5) and the banner lands at the centre of the UI view.
	    Camera uiCam = UIMaster.instance.uiCamera;
	    Camera cam = Camera.main;

	    Vector3 screenPos = default(Vector3);
	    screenPos.z = UIMaster.instance.rootTransform.localPosition.z;

	    Vector3 vpos = cam.WorldToViewportPoint(worldPosition);
	    screenPos.x = vpos.x;
	    screenPos.y = vpos.y;

	    Vector3 pos = uiCam.ViewportToWorldPoint(screenPos);
	    transform.position = pos;
	}
}
