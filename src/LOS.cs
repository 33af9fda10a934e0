/*
 * An empty abstract component base that LOSFast and LOSFree derive from.
 */
using UnityEngine;
using DarkTonic.MasterAudio;



public abstract class LOS : MonoBehaviour
{
}
