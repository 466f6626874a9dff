/*
 * Keeps the Hindu-digit preference. Awake loads it from PlayerPrefs into a static flag that
 * GUI.HinduDigits reads whenever it formats a number. The button click flips the flag, saves it
 * and re-selects Arabic. The toggle is visible only while the language code is "ar", and a
 * language-change subscription made in Start and dropped in OnDestroy refreshes the check mark and
 * visibility.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Displays a check image on the button if hindu numerals are enabled.
/// </summary>
public class HinduNumeralsButton : MonoBehaviour
{
    public Button hinduButton;
    public Image checkImage;
    public TextMeshProUGUI text;
    const string hinduNumeralsText = "أرقام هندية";

    public static bool hinduNumerals;
    private const string hinduNumeralsKey = "hindu_numerals";

    private void Awake()
    {
        // Loaded in Awake so the flag is set before any Start runs, including GUI.Start, which
        // formats the first counters.
        hinduNumerals = GetHinduNumeralsValue();
    }

    void Start()
    {
        if (SmartLocalization.LanguageManager.HasInstance)
        {
            SmartLocalization.LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
        }

        text.text = hinduNumeralsText;
        SetupButton();
    }

    void OnChangeLanguage(SmartLocalization.LanguageManager languageManager)
    {
        SetupButton();
    }

    private void SetHinduNumeralsValue(bool value)
    {
        PlayerPrefs.SetInt(hinduNumeralsKey, value ? 1 : 0);
    }

    private bool GetHinduNumeralsValue()
    {
        return PlayerPrefs.GetInt(hinduNumeralsKey, 0) == 1;
    }

    void SetupHindu()
    {
        SetHinduNumeralsValue(hinduNumerals);
        StatsManager.languageManager.ChangeLanguage("ar");
    }

    void SetupButton()
    {
        checkImage.enabled = hinduNumerals;
        hinduButton.gameObject.SetActive(StatsManager.languageCode.Equals("ar"));
    }

    public void HinduButtonClick()
    {
        hinduNumerals = !hinduNumerals;
        SetupHindu();
    }

    void OnDestroy()
    {
        if (SmartLocalization.LanguageManager.HasInstance)
        {
            SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }
}
