/*
 * Shows one gem colour's shard count and animates it when the saved count changes. UpdateQuantity
 * compares SaveControl's value with the last one shown. If they differ, the text counts from the
 * old value to the new one over about a second while its colour and scale ease back to the values
 * cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIGemCraftingQuantity : MonoBehaviour
{
    public Gem.GemColour gemColor;

    public Image shardImage;
    public Text shardQuantity;
    public Color textColorLost = Color.red;
    public Color textColorGained = Color.green;

    private int currentQuantity;
    private Vector3 baseTextScale;
    private Color baseTextColor;

    void Awake()
    {
        baseTextColor = shardQuantity.color;
        baseTextScale = shardQuantity.transform.localScale;
    }

    /// <summary>
    /// Stops any running animation and snaps the text back to its base look first. currentQuantity
    /// starts at 0, so the first call counts up from 0.
    /// </summary>
    public void UpdateQuantity()
    {
        StopAllCoroutines();
        shardQuantity.text = currentQuantity.ToString();
        shardQuantity.color = baseTextColor;
        shardQuantity.transform.localScale = baseTextScale;

        int newQuantity = SaveControl.instance.GetGemShards(gemColor);
        if (newQuantity != currentQuantity)
        {
            int oldQuantity = currentQuantity;
            currentQuantity = newQuantity;
            StartCoroutine(LerpQuantity(oldQuantity, newQuantity));
        }
    }

    private IEnumerator LerpQuantity(int fromQuantity, int newQuantity)
    {
        Color colorFrom = textColorGained;

        // A drop, such as 10 to 4, starts red, and a gain starts green.
        if (fromQuantity > newQuantity)
        {
            colorFrom = textColorLost;
        }

        Vector3 sizeFrom = baseTextScale * 2.0f;
        float timer = 0;
        float speed = 1;

        while (timer < 1f)
        {
            timer = Mathf.Clamp01(timer + (Time.deltaTime * speed));
            shardQuantity.text = Mathf.RoundToInt(Mathf.Lerp(fromQuantity, newQuantity, timer)).ToString();
            shardQuantity.color = Color.Lerp(colorFrom, baseTextColor, timer);
            shardQuantity.transform.localScale = Vector3.Lerp(sizeFrom, baseTextScale, timer);
            yield return null;
        }

        shardQuantity.text = currentQuantity.ToString();
    }
}
