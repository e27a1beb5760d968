// A UI window: Deactive closes it; a fadeWindow darkens the shared backdrop (backFade) while it is open.
using UnityEngine;

public class UIWindow : MonoBehaviour {

    const float NO_VALUE = -555f;
    const float FADE_ALPHA = 0.7f;

    static SpriteRenderer fade;

    // The shared dark backdrop behind windows (UIManager darkens it fully before a scene reload);
    // the scene sets it.
    public static SpriteRenderer backFade {
        get { return fade; }
        set { fade = value; }
    }

    public bool fadeWindow;

    void OnEnable() {
        if (fadeWindow) {
            SetFadeAlpha(backFade, FADE_ALPHA);
        }
    }

    void OnDisable() {
        if (fadeWindow && fade != null) {
            SetFadeAlpha(fade, 0f);
        }
    }

    // Closes the window at once. clearFade: also clear the backdrop; fadeZ: the backdrop's depth
    // afterwards (-555: left as it is).
    public void Deactive(bool clearFade, float fadeZ = NO_VALUE) {
        gameObject.SetActive(false);
        if (fade == null) {
            return;
        }
        if (clearFade) {
            SetFadeAlpha(fade, 0f);
        }
        if (fadeZ != NO_VALUE) {
            Vector3 p = fade.transform.position;
            fade.transform.position = new Vector3(p.x, p.y, fadeZ);
        }
    }

    static void SetFadeAlpha(SpriteRenderer renderer, float alpha) {
        Color c = renderer.color;
        renderer.color = new Color(c.r, c.g, c.b, alpha);
    }
}
