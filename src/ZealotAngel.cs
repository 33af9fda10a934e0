/*
 * Inherits all its behaviour from EnemyRootMotion and adds no members.
 */
using UnityEngine;

public class ZealotAngel : EnemyRootMotion 
{
}
