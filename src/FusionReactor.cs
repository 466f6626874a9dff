/// <summary>
/// Building subclass that SceneBuilder puts on "FusionReactor_Tile 1"; adds no members.
/// </summary>
public class FusionReactor : Building
{
}
