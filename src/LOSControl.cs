/*
 * An empty component with no fields or methods of its own.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class LOSControl : MonoBehaviour
{
}
