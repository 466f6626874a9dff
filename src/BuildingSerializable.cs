using System;

/// <summary>
/// One building as the save keeps it: its tile, type and remaining lifetime.
/// </summary>
[Serializable]
public class BuildingSerializable
{
    public double lifetime;
    public int buildingType;
    public int x;
    public int y;
}
