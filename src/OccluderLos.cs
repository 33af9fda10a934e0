/*
 * An empty component base with no members, derived by OccluderBox and OccluderCylinder.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class OccluderLos : MonoBehaviour
{
}
