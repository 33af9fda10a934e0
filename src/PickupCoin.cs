/*
 * A spinning coin pickup whose value is one of three static amounts chosen by pickupType. On
 * collection it shows the localized GetCoin text over the collecting character, prefixed with "+"
 * and with "#" replaced by that value. At spawn it turns to face the camera around its vertical
 * axis, then spins while active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class PickupCoin : Pickup
{
    public static int coinValueSmall = 1;    // defaulted
    public static int coinValueMed = 5;      // defaulted
    public static int coinValueLarge = 10;   // defaulted

    public Renderer coinRender;
    public Vector3 rotationOffset;
    public Vector3 rotationSpeed;

    float height = 0;

    protected override void Awake()
    {
        // Measured again at Spawn, since renderer bounds follow the current transform.
        height = coinRender.bounds.size.y;
        base.Awake();
    }

    public override float PickupHeight()
    {
        return height;
    }

    public override void Spawn(FieldElement fieldElement, Vector3 fromPosition, float delay = 0, bool doFX = true)
    {
        height = coinRender.bounds.size.y;
        FaceCamera();
        base.Spawn(fieldElement, fromPosition, delay, doFX);

        // Must follow base.Spawn, which stops all coroutines on this object; the spin ends once
        // the pickup is no longer active.
        StartCoroutine(RotateMe());
    }

    IEnumerator RotateMe()
    {
        while(isActive)
        {
            renderRoot.Rotate(rotationSpeed * Time.deltaTime);
            yield return null;
        }
    }

    public override void PickedUp(CharacterStateControl characterStateControl)
    {
        
        base.PickedUp(characterStateControl);
        int coinValue = 0;

        // Other pickup types leave coinValue at 0, which is then shown as "+0".
        if(this.pickupType == PickupControl.PickupType.Coin)
        {
            // E.g. a Coin_Med pickup yields 5 with the default values, so "#" in the text becomes
            // "5".
            coinValue = coinValueSmall;
        }
        else if(this.pickupType == PickupControl.PickupType.Coin_Med)
        {
            coinValue = coinValueMed;
        }
        else if(this.pickupType == PickupControl.PickupType.Coin_Large)
        {
            coinValue = coinValueLarge;
        }
        string message = "+" + ScriptLocalization.UI.GetCoin;
        message = message.Replace("#", coinValue.ToString());

        characterStateControl.characterModelRef.DisplayUIInfo(message);
    }

    void FaceCamera()
    {
        // Only yaw is kept, so the coin stays upright with its forward axis pointing away from the
        // camera, before rotationOffset is added.
        Vector3 finalRotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position).eulerAngles;

        // level them on the x and z axis
        finalRotation.x = 0;
        finalRotation.z = 0;

        // add our original offsetted rotation
        finalRotation += rotationOffset;

        // set final euleralangles
        transform.rotation = Quaternion.Euler(finalRotation);
    }
}
