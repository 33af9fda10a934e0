/*
 * Tile effector that damages a character standing on its parent tile while it is switched on, both
 * when the character enters the tile and when its turn begins there. Activate and Deactivate set
 * the flag and the trigger effect together.
 */
using System.Collections;
using UnityEngine;

public class FieldElementEffectorElectrocute : FieldElementEffector
{

    private bool isActive;
    public int damageApplied= 30;
    public TriggerStandard triggerFX;
    public TriggerStandard damageFX;

    public override IEnumerator ObjectAddedToParent(FieldElementObject fieldElementObject)
    {
        //if a character is added to a tile that has this effector active, they receive damage.  
        if (fieldElementObject is Character)
        {
            yield return StartCoroutine(DamageCharacterOnMe());
        }
    }

    public void Activate()
    {
        isActive = true;
        triggerFX.Activate();
    }

    public void Deactivate()
    {
        isActive = false;
        triggerFX.Deactivate();
    }

    public override IEnumerator CharacterOnMeTurnBegins(Character character)
    {
        // The damage runs on its own coroutine; the caller waits a fixed one second instead of
        // waiting for the damage to finish.
        StartCoroutine(DamageCharacterOnMe());
        yield return new WaitForSeconds(1);
    }

    public IEnumerator DamageCharacterOnMe()
    {
        if (isActive)
        {
            FieldElementObject elementObject = parentElement.GetObject();
            if (elementObject && elementObject is Character)
            {
                Character characterOnMe = elementObject as Character;
                yield return
                    StartCoroutine(characterOnMe.characterStateControl.ReceiveDamage(this, transform.position,
                        damageApplied, "", false, true, true, true));
                // The hit effect plays only after ReceiveDamage has finished.
                damageFX.Activate();
            }
        }
    }
}
