/*
 * Image slot that loads a Resources Sprite from the path at imageIndex in a bulletin's image list.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBulletinImage : UIBulletinElement
{
    public int imageIndex = 0;

    Image myImage;

    void Awake()
    {
        myImage = gameObject.GetComponent<Image>();
    }

    public override void SetContent(string content)
    {
        myImage.sprite = Resources.Load<Sprite>(content);
        
    }



}
