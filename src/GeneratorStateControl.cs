/*
 * Destructible barrier that adds nothing to DestructibleBarrierStateControl.
 */
using UnityEngine;

public class GeneratorStateControl : DestructibleBarrierStateControl
{

}
