/*
 * Level render adding one public trigger field and no behaviour of its own.
 */
using UnityEngine;

public class LevelRenderJusticeEngineBoss : LevelRender
{
    public TriggerStandard revealInteriorTrigger;
}
