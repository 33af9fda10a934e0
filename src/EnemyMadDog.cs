/*
 * A root-motion enemy that only adds an attachment transform.
 */
using UnityEngine;

public class EnemyMadDog : EnemyRootMotion
{
        public Transform vomitAttachmentPoint;
}
