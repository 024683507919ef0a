/*
 * Fades an Image toward FadeColor or back toward ResetColor, one Update step per frame, and raises
 * an event when each fade ends. Reset sets the starting look from StartFaded. FadeIn and FadeOut
 * only set flags that Update acts on, and the latest call cancels the other. As a raycast filter,
 * it lets touches pass through while fading out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFader : MonoBehaviour, ICanvasRaycastFilter {

    public int FadeInSpeed = 5;
    public int FadeOutSpeed = 5;
    public Color FadeColor;
    public Color ResetColor;
    public Image FadeImage;

    public bool StartFaded = false;
    public bool BlockTouches = true;

    public bool IgnoreTimeScale = false;

    private bool fadingIn = false;
    private bool fadingOut = false;

    public delegate void FadeCompleted();

    public event FadeCompleted FadeInCompleted;
    public event FadeCompleted FadeOutCompleted;

    // Use this for initialization
    void Start () {
        Reset();
    }
    public void Reset()
    {
        if (StartFaded)
        {
            FadeImage.enabled = true;
            FadeImage.color = FadeColor;
        }
        else
        {
            FadeImage.enabled = false;
            FadeImage.color = ResetColor;
        }
    }

    // Update is called once per frame
    void Update () {
        if (fadingIn) {
            if (IgnoreTimeScale)
            {
                // Lerp covers a fraction of the remaining gap each frame, so the colour only
                // approaches the target and the alpha thresholds end the fade. For example, speed
                // 5 at 0.02 s per frame closes 10% of the gap each frame.
                FadeImage.color = Color.Lerp(FadeImage.color, FadeColor, Time.unscaledDeltaTime * FadeInSpeed);
            }
            else
            {
                FadeImage.color = Color.Lerp(FadeImage.color, FadeColor, Time.deltaTime * FadeInSpeed);
            }

            // Completion is judged on alpha alone, so this fires only if FadeColor's alpha is
            // above 0.995.
            if(FadeImage.color.a > 0.995f) {
                fadingIn = false;
                if (FadeInCompleted != null)
                    FadeInCompleted();
            }

        } else if(fadingOut) {
            if (IgnoreTimeScale)
            {
                FadeImage.color = Color.Lerp(FadeImage.color, ResetColor, Time.unscaledDeltaTime * FadeOutSpeed);
            }
            else
            {
                FadeImage.color = Color.Lerp(FadeImage.color, ResetColor, Time.deltaTime * FadeOutSpeed);
            }
            // Likewise, fade-out finishes only if ResetColor's alpha is below 0.005.
            if (FadeImage.color.a < 0.005f)
            {
                fadingOut = false;
                // The image is hidden once it is transparent. FadeIn re-enables it, but FadeOut
                // does not.
                FadeImage.enabled = false;
                if (FadeOutCompleted != null)
                    FadeOutCompleted();
            }
        }
    }

    public void FadeIn() {
        FadeImage.enabled = true;
        fadingOut = false;
        fadingIn = true;
    }

    public void FadeOut() {
        fadingIn = false;
        fadingOut = true;
    }

    // While fading out, touches pass through the fader image
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return !fadingOut;
    }
}
