/*
 * Shows a progress value as a bar width and a percentage text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgress : MonoBehaviour {

    public RectTransform progressRect;
    public Text progressValue;
    private Vector2 baseProgressSize;

    void Awake()
    {
        // The size set in the editor is taken as 100%; SetProgress scales the width from it.
        baseProgressSize = progressRect.sizeDelta;
        SetValueText(100);
    }

    public void SetProgress(float value)
    {
        // A value of 0.5 halves the base width and shows "50%"; values above 1 make the bar wider
        // than the base.
        progressRect.sizeDelta = new Vector2(baseProgressSize.x * value, baseProgressSize.y);
        SetValueText((int)(value * 100));
    }

    private void SetValueText(int value)
    {
        progressValue.text = string.Format("{0}%", value);
    }
}
