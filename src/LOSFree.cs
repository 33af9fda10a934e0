/*
 * An empty concrete subtype of the abstract LOS component, adding no members.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class LOSFree : LOS
{
}
