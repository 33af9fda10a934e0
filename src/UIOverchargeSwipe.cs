/*
 * Plays a trigger animation with a sound over a field element and keeps it pinned there each frame
 * while the trigger stays activated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// UIM, Animation that appears when attacking with a character that has no overcharge energy
/// </summary>
public class UIOverchargeSwipe : TriggerStandard
{
	#region Singleton
    private static UIOverchargeSwipe pInstance;
    public static UIOverchargeSwipe instance
    {
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIOverchargeSwipe>();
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
	#endregion

    public string sfx = "AnimeBlade";

    /// <summary>
    /// The default offset lifts the anchor one world unit above the element's locator before
    /// projection.
    /// </summary>
    [SerializeField]
    Vector3 offset = new Vector3(0f, 1f, 0f);

    public bool debugDisable;

    FieldElement targetFieldElement;

    public void ActivateOnFieldElement(FieldElement fieldElement)
    {
        SetPositionFromWorldPosition(fieldElement.GetLocator().position + offset);
        MasterAudio.PlaySoundAndForget(sfx);
        base.Activate();
        targetFieldElement = fieldElement;
        // Assigning targetFieldElement before starting KeepInPlace lets a later activation on
        // another element end the earlier follow loop, whose captured target no longer matches.
        StartCoroutine(KeepInPlace());
    }

    // stay in the same place while active
    IEnumerator KeepInPlace()
    {
        FieldElement localTarget = targetFieldElement;

        while(isActivated == true && localTarget && localTarget == targetFieldElement)
        {
            SetPositionFromWorldPosition(localTarget.GetLocator().position + offset);
            yield return null;
        }
    }

    void SetPositionFromWorldPosition(Vector3 worldPosition)
    {
        Camera uiCamera = UIMaster.instance.uiCamera;
        Camera mainCamera = Camera.main;

        // Projects through the main camera's viewport and back out of the UI camera at the UI
        // root's z depth, so the overlay tracks the element's on-screen position each frame.
        Vector3 targetViewPosition = new Vector3(0f, 0f, UIMaster.instance.rootTransform.localPosition.z);
        Vector3 viewPoint = mainCamera.WorldToViewportPoint(worldPosition);
        targetViewPosition.x = viewPoint.x;
        targetViewPosition.y = viewPoint.y;

        transform.position = uiCamera.ViewportToWorldPoint(targetViewPosition);
    }

}
