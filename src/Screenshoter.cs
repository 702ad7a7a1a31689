/*
 * A cheat-only capture tool: F5 saves a PNG of the screen without this canvas into the Screenshots
 * folder under StreamingAssets, and F6 toggles the canvas. A capture hides the canvas and waits
 * for the end of the frame so the frame is drawn without it. It then reads the pixels and puts the
 * canvas back as it was.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Screenshoter : MonoBehaviour
{
    private Canvas canvas;
    private void OnEnable()
    {
        if (!Belmera.Common.Cheats.Enabled)
        {
            base.enabled = false;
            return;
        }

        canvas = GetComponent<Canvas>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F5))
        {
            TakePicture();
        }

        if(Input.GetKeyDown(KeyCode.F6))
        {
            SwitchUI();
        }
    }

    private void SwitchUI()
    {
        canvas.enabled = !canvas.enabled;
    }

    private void TakePicture()
    {
        StartCoroutine(CaptureScreenshot());
    }

    IEnumerator CaptureScreenshot()
    {
        bool canvasEnabled = canvas.enabled;
        canvas.enabled = false;

        yield return new WaitForEndOfFrame();

        // The file name is the scene name plus the resolution, so a new capture of the same scene
        // at the same size overwrites the previous one.
        string screenshotPath = Application.streamingAssetsPath + $"/Screenshots/{SceneManager.GetActiveScene().name}_{Screen.width}x{Screen.height}.png";

        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();
        byte[] bytes = screenTexture.EncodeToPNG();
        Destroy(screenTexture);

        try
        {
            File.WriteAllBytes(screenshotPath, bytes);
        }
        finally
        {
            // The canvas goes back as it was, even when the file could not be written.
            canvas.enabled = canvasEnabled;
        }
    }
}
