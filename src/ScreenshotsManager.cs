/*
 * Debug-key tool for capturing screenshots per language: S switches to English and captures one
 * screenshot per language until the cycle returns to English, and N just advances the language.
 * Two other coroutines capture a single shot after a 0.1 s delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using TMPro;

public class ScreenshotsManager : MonoBehaviour
{
    public GameObject background;
    public TextMeshProUGUI titleText;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            StatsManager.languageManager.ChangeLanguage("en");
            StartCoroutine(ShootScreenshots());
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            StatsManager.Instance.NextLanguage();
        }
    }

    IEnumerator ShootScreenshots()
    {
        yield return null;

        while (true)
        {
            // Names the file by language code and the current time to the second.
            string filename = StatsManager.languageCode + System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + ".png";
            // The background is shown only when the title has text.
            background.SetActive(!string.IsNullOrEmpty(titleText.text));
            // Waits until the current frame has rendered before capturing.
            yield return new WaitForEndOfFrame();
            string filePath = "/Users/caldevio/Desktop/iPhoneX/" + StatsManager.languageCode + "/";

            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }


            ScreenCapture.CaptureScreenshot(filePath + filename);

            Debug.Log(StatsManager.languageManager.CurrentlyLoadedCulture.languageCode);

            // Switching language and waiting a frame lets the next pass render in the new
            // language; the loop ends once the language code is en again.
            StatsManager.Instance.NextLanguage();

            yield return null;

            if (StatsManager.languageCode == "en")
            {
                yield break;
            }
        }
       
    }

    IEnumerator MakeScreenshot()
    {
        yield return new WaitForSeconds(.1f);

        // This variant advances the language before capturing and saves into a folder named by
        // StatsManager's SCREENSHOTFILENAME.
        StatsManager.Instance.NextLanguage();

        string filename = "screenshot_" + System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + ".png";

        // Background visibility follows the title text, as in ShootScreenshots.
        if (titleText.text != string.Empty)
        {
            background.SetActive(true);
        }
        else
        {
            background.SetActive(false);
        }

        string filePath = "/Users/user/Desktop/ScreenyNew/" + StatsManager.Instance.SCREENSHOTFILENAME + "/";

        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }
               

        ScreenCapture.CaptureScreenshot(filePath + filename);

        Debug.Log(StatsManager.languageManager.CurrentlyLoadedCulture.languageCode);
    }

    IEnumerator MakeCleanScreenshot()
    {
        yield return new WaitForSeconds(.1f);

        string filename = "screenshot_" + System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + ".png";

        // Captures only when the title has text, leaving the background as it is.
        if (titleText.text != string.Empty)
        {
            string filePath = "/Users/user/Desktop/ScreenyNew/";

            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }


            ScreenCapture.CaptureScreenshot(filePath + filename);
        }
    }
}
