/*
 * Serializable pair that lets the Inspector link a name string to a sprite.
 */
using UnityEngine;

[System.Serializable]
public class SpriteLookup
{
    public string spriteName;
    public Sprite sprite;
}
