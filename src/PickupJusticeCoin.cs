/*
 * A justice coin pickup that spins and faces the camera like the heart pickup. When a Servitor or
 * Prime player collects it, the coin flies to the nearest other active player, who is credited.
 * When a different player collects it, that player is credited directly. Crediting means running
 * the base pickup, showing the collected text and calling JusticeCoinCollected.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

public class PickupJusticeCoin : Pickup
{
    public Renderer evidenceRenderer;
    public Vector3 rotationOffset;
    public Vector3 rotationSpeed;

    private float height;

    protected override void Awake()
    {
        height = evidenceRenderer.bounds.size.y;

        base.Awake();
    }

    public override float PickupHeight()
    {
        return height;
    }

    public override void Spawn(FieldElement fieldElement, Vector3 fromPosition, float delay = 0, bool doFX = true)
    {
        height = evidenceRenderer.bounds.size.y;

        FaceCamera();
        base.Spawn(fieldElement, fromPosition, delay, doFX);

        StartCoroutine(RotateMe());
    }

    IEnumerator RotateMe()
    {
        while (isActive)
        {
            renderRoot.Rotate(rotationSpeed * Time.deltaTime);
            yield return null;
        }
    }

    public override void PickedUp(CharacterStateControl characterStateControl)
    {

        // handle pickup when servitor picking up coin
        if (characterStateControl is PlayerStateControl)
        {
            PlayerStateControl playerStateControl = characterStateControl as PlayerStateControl;
            // Only these two player types pass the coin on; every other collector takes the normal
            // path below.
            if (playerStateControl.playerType == PlayerType.Servitor || playerStateControl.playerType == PlayerType.Prime)
            {
                Debug.Log("Justice coin picked up by Servitor");

                PlayerStateControl nearestPlayer = null;
                // Starts at positive infinity so the first other player found always becomes the
                // nearest. Distances are measured between field-element locators.
                float dist = float.PositiveInfinity;
                var players = MasterControl.instance.GetActivePlayerControllers();
                for (int i = 0; i < players.Count; i++)
                {
                    // The collecting player is skipped so the coin always goes to someone else.
                    if (players[i] != playerStateControl)
                    {
                        var _dist = Vector3.Distance(playerStateControl.characterFieldElement.GetLocator().position, players[i].characterFieldElement.GetLocator().position);

                        if (_dist < dist)
                        {
                            dist = _dist;
                            nearestPlayer = players[i];
                        }
                    }
                }

                if (nearestPlayer != null)
                {
                    // Crediting waits until the flight coroutine finishes, so nothing is credited
                    // in this frame.
                    StartCoroutine(PassToPlayerRoutine(nearestPlayer));
                }
                else
                {
                    Debug.Log("Servitor picked up J-coin but couldnt find another player to pass it to.");
                    // With no other active player, only base.PickedUp runs on the collector; the
                    // text and JusticeCoinCollected are not called on this path.
                    base.PickedUp(characterStateControl);
                }
                return;
            }
        }


        base.PickedUp(characterStateControl);

        string justiceCollectedText = ScriptLocalization.Pickup.JusticeCoinCollected;
        characterStateControl.characterModelRef.DisplayUIInfo(justiceCollectedText);

        characterStateControl.JusticeCoinCollected();
    }

    void FaceCamera()
    {
        Vector3 eulerRotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position).eulerAngles;
        eulerRotation.x = 0;
        eulerRotation.z = 0;

        eulerRotation += rotationOffset;

        transform.rotation = Quaternion.Euler(eulerRotation);
    }

    IEnumerator PassToPlayerRoutine(PlayerStateControl target)
    {
        Vector3 startPosition = transform.position;
        // The target point is read once, so the coin flies to where the target stood at the start.
        Vector3 endPosition = target.characterModelRef.preferredAttackTransform.position;
        // Takes 0.6 s: after 0.3 s, t is 0.5 and the coin is at the middle of an arc of height 2.
        float duration = .6f;
        var timer = 0f;
        var t = 0f;

        // One WaitForEndOfFrame instance is reused for every frame of the flight.
        var waitFrame = new WaitForEndOfFrame();

        while (t < 1)
        {
            timer += Time.deltaTime;
            t = Mathf.Clamp01(timer / duration);

            var pos = Utilities.SampleParabola(startPosition, endPosition, 2, t);

            transform.position = pos;

            yield return waitFrame;
        }



        // The base pickup runs with the receiving player, not the one who touched the coin.
        base.PickedUp(target);

        string justiceCollectedText = ScriptLocalization.Pickup.JusticeCoinCollected;
        target.characterModelRef.DisplayUIInfo(justiceCollectedText);
        target.JusticeCoinCollected();
        yield return null;
    }
}
