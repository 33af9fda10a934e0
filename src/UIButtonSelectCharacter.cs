/*
 * Adds nothing to UIButtonSimpleAnim, inheriting all its behaviour.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class UIButtonSelectCharacter : UIButtonSimpleAnim
{
}
