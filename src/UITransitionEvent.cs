/*
 * An empty UITransition subclass that adds no behaviour of its own.
 */
using UnityEngine;
using DarkTonic.MasterAudio;



public class UITransitionEvent : UITransition {
	
}
