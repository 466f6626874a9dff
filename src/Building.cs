using UnityEngine;

/// <summary>
/// A placed building: its type (the index into BuildingSystem's lists), its tile and its lifetime.
/// Each prefab carries its own type and full lifetime.
/// </summary>
public class Building : MonoBehaviour
{
    public double lifetime;
    public int buildingType;
    public int x;
    public int y;

    public void SetUp(double lifetime, int buildingType, int x, int y)
    {
        this.lifetime = lifetime;
        this.buildingType = buildingType;
        this.x = x;
        this.y = y;
    }
}
