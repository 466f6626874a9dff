/// <summary>
/// Building subclass that SceneBuilder puts on Tokamak_Tile; adds no members.
/// </summary>
public class Tokamak : Building
{
}
