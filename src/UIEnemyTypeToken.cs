/*
 * Sets a token's image from a character race or from a special type string. SetEnemyType maps
 * CYBER, HUMAN and OUTSIDER to their own sprites, and every other race to the obstacle sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEnemyTypeToken : MonoBehaviour {

    public Image TokenImage;
    public Sprite OrganicSprite;
    public Sprite CyberSprite;
    public Sprite MutantSprite;
    public Sprite ObstacleSprite;
    public Sprite freezingSprite;
    public Sprite sniperSprite;

    public void SetEnemyType(CharacterRace type) {
        if (type == CharacterRace.CYBER) {
            TokenImage.sprite = CyberSprite;
        }
        else if (type == CharacterRace.HUMAN) {
            TokenImage.sprite = OrganicSprite;
        }
        else if (type == CharacterRace.OUTSIDER) {
            TokenImage.sprite = MutantSprite;
        }
        else {
            TokenImage.sprite = ObstacleSprite;
        }
    }

    /// <summary>
    /// Only the exact strings "freezing" and "sniper" change the sprite. Null, empty or any other
    /// value leaves the current sprite, so calling this after SetEnemyType replaces the race sprite
    /// only for those two.
    /// </summary>
    public void SetSpecialType(string t) {
        if (!string.IsNullOrEmpty(t)) {
            if (t == "freezing") {
                TokenImage.sprite = freezingSprite;
            }
            else if (t == "sniper") {
                TokenImage.sprite = sniperSprite;
            }
        }
    }
}
