using UnityEngine;

public class WindTurbine : Building
{
    public GameObject lifeBar;
    private double fullLifetime;

    private void Awake()
    {
        fullLifetime = lifetime;
    }

    /// <summary>
    /// Shows the lifetime left over the full lifetime, the bar shrinking to the left as
    /// MountainsTile's does.
    /// </summary>
    public void UpdateLifeBar()
    {
        float lerp = (float)(lifetime / fullLifetime);
        lifeBar.transform.localPosition = Vector2.Lerp(new Vector2(-12.5f, -12.8f), new Vector2(0, -12.8f), lerp);
        lifeBar.transform.localScale = Vector2.Lerp(new Vector2(0, 1f), new Vector2(1, 1f), lerp);
    }
}
