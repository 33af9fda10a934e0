/*
 * A transition sequence that adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHub : UITransitionSequence
{
}
