/*
 * Animates a health bar: SetHealth eases the foreground width toward a fraction of the background
 * width, and FlashBackground fades the background to a colour and back. Update advances both over
 * 0.2 s of scaled time, each with its own timer and flag, so they can run together.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIMissionCompleteHealthBar : MonoBehaviour {

    public Image background;
    public Image foreground;

    float lerpInterval = 0.2f;
    float lerpBGInterval = 0.2f;

    float lerpTimer = 0;
    bool isLerping;

    Vector2 lerpFrom;
    Vector2 lerpTo;

    Color colLerpFrom;
    Color colLerpTo;
    bool isLerpingBGCol;
    float lerpBGTimer = 0;
    Color originalBGColor;

    public void SetHealth(float healthScalar, Color col)
    {
        Vector2 fullSize = background.rectTransform.sizeDelta;
        Vector2 newSize = foreground.rectTransform.sizeDelta;

        isLerping = true;
        lerpTimer = 0;
        // Example: a background 200 wide and a healthScalar of 0.4 give a target width of 80,
        // reached from the current width over lerpInterval. The colour changes at once.
        newSize.x = fullSize.x * healthScalar;

        lerpFrom = foreground.rectTransform.sizeDelta;
        lerpTo = newSize;

        foreground.color = col;
    }

    public void FlashBackground(Color col)
    {
        isLerpingBGCol = true;
        colLerpFrom = background.color;
        colLerpTo = col;
        lerpBGTimer = 0;
    }

    private void Awake()
    {
        originalBGColor = background.color;
    }

    void Update()
    {
        if (isLerping == true)
        {
            lerpTimer += Time.deltaTime;
            float lerpVal = Mathf.Clamp01(lerpTimer / lerpInterval);

            foreground.rectTransform.sizeDelta = Vector2.Lerp(lerpFrom, lerpTo, lerpVal);
            if (lerpVal >= 1f)
            {
                isLerping = false;
            }
        }

        if (isLerpingBGCol == true)
        {
            lerpBGTimer += Time.deltaTime;
            float val = Mathf.Clamp01(lerpBGTimer / lerpBGInterval);
            background.color = Color.Lerp(colLerpFrom, colLerpTo, val);

            if (val >= 1f)
            {
                // The flash runs in two legs: after reaching col it turns back toward
                // originalBGColor. It stops once the leg that targets the original colour ends,
                // which is straight away if col already equals it.
                if (colLerpTo == originalBGColor)
                {
                    isLerpingBGCol = false;
                }
                else
                {
                    colLerpFrom = background.color;
                    colLerpTo = originalBGColor;
                    lerpBGTimer = 0;
                }
            }
        }
    }
}
