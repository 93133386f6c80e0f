using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen overlay fade on the object's Image: FadeIn goes to black, FadeOut back to clear.
/// isInTransition stays true until the fade is done.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public float duration = 0.2f;
    public float transition;
    public bool isInTransition;
    bool isShowing;
    Image fadeOverlay;

    void Awake()
    {
        fadeOverlay = GetComponent<Image>();
    }

    void Update()
    {
        if (isInTransition)
        {
            // Same stepping as SceneSwitch: deltaTime/duration toward 1 when showing, toward 0 when
            // hiding, ending once transition steps past either end.
            transition += (isShowing) ? Time.deltaTime * (1 / duration) : -Time.deltaTime * (1 / duration);
            fadeOverlay.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, transition);
            if (transition > 1 || transition < 0)
            {
                isInTransition = false;
            }
        }
    }

    public void FadeIn()
    {
        Fade(true);
    }

    public void FadeOut()
    {
        Fade(false);
    }

    void Fade(bool showing)
    {
        gameObject.SetActive(true);
        isShowing = showing;
        isInTransition = true;
        transition = (isShowing) ? 0 : 1;
    }
}
