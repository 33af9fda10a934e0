/*
 * Declares an enemy controller that adds nothing to EnemyStateControl.
 */
using UnityEngine;

public class JackalEnforcerStateControl : EnemyStateControl
{
}
