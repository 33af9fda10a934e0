using UnityEngine;
using UnityEngine.UI;

public class ScrollRawImage : MonoBehaviour
{
    public Vector2 scrollSpeed;   //how fast to scroll  
    RawImage rawImage;            //the RawImage object
  
    void Awake()
    {
        rawImage = GetComponent<RawImage>();
    }

    void Update()
    {
        if (rawImage.enabled)
        {
            Rect r = rawImage.uvRect;
            //leave rect at same width/height but change the x and y values by velocity * time  
            r.x = Mathf.Repeat(r.x + Time.deltaTime * scrollSpeed.x, 1);
            r.y = Mathf.Repeat(r.y + Time.deltaTime * scrollSpeed.y, 1);
            //set to rawImage  
            rawImage.uvRect = r;
        }
    }
}
