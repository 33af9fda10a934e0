/*
 * An empty subclass that inherits all of its vision behaviour from CharacterVision unchanged.
 */
using UnityEngine;

public class CharacterVisionStatic : CharacterVision {
}
