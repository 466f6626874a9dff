/// <summary>
/// Building subclass that SceneBuilder puts on SolarPlant_Tile; adds no members.
/// </summary>
public class SolarPanel : Building
{
}
