/// <summary>
/// Building subclass that SceneBuilder puts on Stellarator_Tile; adds no members.
/// </summary>
public class Stellerator : Building
{
}
