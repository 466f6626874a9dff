using UnityEngine;

/// <summary>
/// The tutorial; while it runs, the banner stays hidden.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static bool tutorialActive;
}
