/*
 * Each time the object is enabled, sets its TextMeshPro text to middle-right alignment when the
 * loaded culture reads right to left, or to middle-left otherwise.
 */
using TMPro;
using UnityEngine;
using SmartLocalization;

public class AlignRightWhenArabic : MonoBehaviour
{
        void OnEnable()
        {
            // Returns before touching the text while the stats singleton is absent, so the
            // alignment set in the scene stays as it is.
            if (StatsManager.Instance == null) return;
            if (LanguageManager.Instance.CurrentlyLoadedCulture.isRightToLeft)
                GetComponent<TextMeshProUGUI>().alignment = TextAlignmentOptions.MidlineRight;
            else
                GetComponent<TextMeshProUGUI>().alignment = TextAlignmentOptions.MidlineLeft;
        }
}
