/// <summary>
/// Building subclass that SceneBuilder puts on CoalPlant_Tile; adds no members.
/// </summary>
public class CoalBurner : Building
{
}
