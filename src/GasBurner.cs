/// <summary>
/// Building subclass that SceneBuilder puts on GasPlant_Tile; adds no members.
/// </summary>
public class GasBurner : Building
{
}
