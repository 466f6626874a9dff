/*
 * Checks how switching to Arabic changes the UI and how the screenshot key covers each language.
 * The N key cycles the language between "en" and "ar". Arabic right-aligns the contact text and
 * shows the Hindu numerals button. That button's state is saved in PlayerPrefs and in a static
 * flag. The S key writes one screenshot per language into a folder named after the language code.
 */
using System.IO;
using System.Linq;
using SmartLocalization;
using TMPro;
using UnityEngine;
using Xunit;
using GUI = Reactor.GUI;

namespace Reactor.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ArabicRefreshesTheTextsAlignsRightAndOffersHinduNumerals()
        {
            Game.New();
            // The `as` cast yields null if the scene has no HinduNumeralsButton, and the later
            // asserts then throw.
            var hindu = Object.FindObjectOfType(typeof(HinduNumeralsButton)) as HinduNumeralsButton;
            Game.Run("click GUI.ContactButton");
            var contactText = GUI.Instance.contactPanel.GetComponentInChildren<TextMeshProUGUI>();
            Assert.Equal(TextAlignmentOptions.MidlineLeft, contactText.alignment);
            Assert.False(hindu.hinduButton.gameObject.activeSelf);

            // N is pressed while the contact panel is closed, then the panel is reopened so its
            // text shows the new alignment.
            Game.Run("click GUI.ContactCloseButton", "wait 1.1", "key N", "click GUI.ContactButton");
            Assert.Equal("ar", StatsManager.languageCode);
            Assert.Equal("مكافأة المكانة X4", GUI.Instance.moreButtonPrestidgeText.text);
            Assert.Equal(TextAlignmentOptions.MidlineRight, contactText.alignment);
            Assert.True(hindu.hinduButton.gameObject.activeSelf);

            Game.Run("click HinduNumeralsButton.HinduButtonClick");
            Assert.True(hindu.checkImage.enabled);
            Assert.Equal(1, PlayerPrefs.GetInt("hindu_numerals"));
            Assert.Equal("ar", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
            Assert.Equal("١٠٠.٠٠", GUI.Instance.moneyText.text);
            // After the restart the flag is still on, yet money prints in Latin digits; a further
            // click leaves it that way.
            Game.Restart();
            Assert.True(HinduNumeralsButton.hinduNumerals);
            Assert.Equal("100.00", GUI.Instance.moneyText.text);
            Game.Run("click HinduNumeralsButton.HinduButtonClick");
            Assert.Equal("100.00", GUI.Instance.moneyText.text);
        }

        [Fact]
        public void SShootsOneScreenshotPerLanguageAndNSwitchesLanguage()
        {
            Game.New();
            // S is pressed after N, yet the first shot is "en" and the language ends as "en".
            Game.Run("key N", "key S", "frames 6");
            // "screenshot " is 11 characters, so Substring(11) leaves only the file path.
            string[] shots = Engine.Log.Where(line => line.StartsWith("screenshot ")).Select(line => line.Substring(11)).ToArray();
            Assert.Equal(2, shots.Length);
            Assert.Equal("en", Path.GetFileName(Path.GetDirectoryName(shots[0])));
            Assert.Equal("ar", Path.GetFileName(Path.GetDirectoryName(shots[1])));
            Assert.All(shots, shot => Assert.True(File.Exists(shot)));
            Assert.Equal("en", StatsManager.languageCode);
            // Deleting the files keeps later runs from finding old screenshots.
            foreach (string shot in shots)
                File.Delete(shot);

            Game.Run("key N");
            Assert.Equal("ar", StatsManager.languageCode);
            Game.Run("key N");
            Assert.Equal("en", StatsManager.languageCode);
        }
    }
}
