/*
 * Repeats a button's click while it is held, with the delay between repeats shrinking from 0.3 s
 * toward 0.075 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Both components are required: Button supplies the click to repeat and UISelectableExtension
/// drives the press, hold and release callbacks.
/// </summary>
[RequireComponent(typeof(UISelectableExtension)), RequireComponent(typeof(Button))]
public class OnButtonHold : MonoBehaviour
{
    private float lastUpgrade;
    private Button button;

    private float startUpgradeInterval = .3f;
    private float minUpgradeInterval = .075f;
    private float currentUpgradeInterval = .3f;

    private void Awake()
    {
        button = GetComponent<Button>();
    }

    public void OnHold()
    {
        if(Time.time >= lastUpgrade + currentUpgradeInterval)
        {
            // Each repeat cuts the interval by 0.075 s, so repeats come after 0.3, 0.225, 0.15,
            // then every 0.075 s.
            currentUpgradeInterval -= minUpgradeInterval;
            currentUpgradeInterval = Mathf.Max(currentUpgradeInterval, minUpgradeInterval);
            button.onClick.Invoke();
            lastUpgrade = Time.time;
        }
    }

    public void OnPress()
    {
        // Restarts the timer so the first repeat comes 0.3 s after pressing.
        lastUpgrade = Time.time;
    }

    public void OnRelease()
    {
        currentUpgradeInterval = startUpgradeInterval;
    }

}
