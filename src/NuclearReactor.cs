/// <summary>
/// Building subclass that SceneBuilder puts on NuclearReactor_Tile; adds no members.
/// </summary>
public class NuclearReactor : Building
{
}
