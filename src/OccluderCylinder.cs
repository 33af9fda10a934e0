/*
 * An empty component subtype of OccluderLos, adding no members.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class OccluderCylinder : OccluderLos
{
}
