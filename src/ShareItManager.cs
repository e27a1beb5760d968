/*
 * Captures the whole screen and writes it as a PNG, named by the current local time, into the
 * app's persistent data folder. The instance registers itself as static and persists across scene
 * loads.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShareItManager : MonoBehaviour
{
    // Instance Init
    public static ShareItManager instance;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public void ShareImage()
    {
        StartCoroutine(Share_Image());
    }

    public IEnumerator Share_Image()
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered frame.
        yield return new WaitForEndOfFrame();

        //Create Screenshot
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        // Save screenshot as .png
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);
    }
}
