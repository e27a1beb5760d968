using UnityEngine;

public class UIDeactiveWindow : MonoBehaviour
{
    /// <summary>
    /// Close big window.
    /// </summary>
    public void DeactiveWindow()
    {
        // Closes the window by calling Deactive with false and -555.
        window.Deactive(false, -555f);
    }
	
    /// <summary>
    /// Window.
    /// </summary>
    public UIWindow window;
}
