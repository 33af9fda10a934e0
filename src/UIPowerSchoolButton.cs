/*
 * A power-school selection button: a click plays an optional sound, has the UISelectPowers
 * singleton show the current player's powers of this type, moves its selection graphic onto this
 * button and plays a scale tap. SetContent swaps the icon partway through a background colour
 * pulse. Hovering enlarges the button by rollSize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class UIPowerSchoolButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public SpecialPower.SpecialType powerType;
    public Image powerIcon;
    public Image background;
    public string sfxClick;

    /// <summary>
    /// Captured in Awake; every tap, pulse and hover scales or tints relative to these values.
    /// </summary>
    Vector3 originalScale;
    Color originalColour;

    public float rollSize = 1.05f;
    
    public bool interactable = true;
	
	void Awake()
    {
		originalScale = transform.localScale;
		originalColour = background.color;
	}
	
	public void Click()
    {
		// When false, the click does nothing: no sound, no selection change and no tap.
		if(interactable)
        {
			if(!string.IsNullOrEmpty(sfxClick))
				MasterAudio.PlaySound(sfxClick);
        	UISelectPowers.instance.ShowCurrentPlayersPowers(powerType);          
			UISelectPowers.instance.selectedButtonGraphic.transform.position = transform.position;
            Tap(1.25f);
		}
        
        
    }
   
    public void SetContent(Sprite spr)
    {
        Pulse(spr, Color.white);
    }
	
	public void Tap(float scl, float delay = 0)
    {
		StartCoroutine(TapRoutine(scl, delay));
	}
	
	public void Pulse(Sprite newSprite, Color pulseCol)
    {
		// The colour pulse and the tap both wait 0.15 s so they start together, and the icon swaps
		// once the background reaches the pulse colour.
		StartCoroutine(PulseRoutine(newSprite, pulseCol, 0.15f));
		Tap(1.2f,0.15f);
	}
	
	
	public IEnumerator PulseRoutine(Sprite newSprite, Color pulseCol, float delay)
	{
		float pulseTimer = 0;
		float pulseInterval = 0.2f;
		
		while(delay > 0)
		{
			delay -= Time.unscaledDeltaTime;
			yield return null;
		}
		
		float t = 0;
		
		while(t<1f)
		{
			pulseTimer += Time.unscaledDeltaTime;
			t = Mathf.Clamp01(pulseTimer / pulseInterval);
			float a = EaseHelper.GetTweenValue(0f, 1f, t, EaseHelper.EaseType.easeOutCirc);
			background.color = Color.Lerp(originalColour, pulseCol, a);
			yield return null;
		}
		
		if(newSprite != null)
        {
			powerIcon.sprite = newSprite;
		}
		
		t = 0;
		
		while(t<1f)
		{
			pulseTimer += Time.unscaledDeltaTime;
			t = Mathf.Clamp01(pulseTimer / pulseInterval);
			float a = EaseHelper.GetTweenValue(0f, 1f, t, EaseHelper.EaseType.easeOutCirc);
			background.color = Color.Lerp(pulseCol, originalColour, a);
			yield return null;
		}
	}
	
	
	public IEnumerator TapRoutine(float scl, float delay)
	{
		float timer = 0;
		float interval = 0.1f;
		
		while(delay > 0)
		{
			delay -= Time.deltaTime;
			yield return null;
		}
		
		// Rises for 0.1 s of unscaled time, then falls for 0.1 s. For example, with scl 1.25 the
		// scale peaks at 1.25 times the original at 0.1 s and returns at 0.2 s.
		float t = 0;
		while(t<1f)
		{
			timer += Time.unscaledDeltaTime;
			t = Mathf.Clamp01(timer / interval);
			float a = EaseHelper.GetTweenValue(0f, 1f, t, EaseHelper.EaseType.easeOutCirc);
			transform.localScale = Vector3.Lerp(originalScale, originalScale * scl, a);
			yield return null;
		}
		
		t = 0;
		timer = 0;
		while(t<1f)
		{
			timer += Time.unscaledDeltaTime;
			t = Mathf.Clamp01(timer / interval);
			float a = EaseHelper.GetTweenValue(0f, 1f, t, EaseHelper.EaseType.easeOutCirc);
			transform.localScale = Vector3.Lerp(originalScale * scl, originalScale, a);
			yield return null;
		}
	}

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        // Set directly, so a running tap overwrites this scale on its next frame.
        transform.localScale = originalScale * rollSize;
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = originalScale;
    }
}
