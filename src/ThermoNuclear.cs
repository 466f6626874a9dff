/// <summary>
/// Building subclass that SceneBuilder puts on ThermoNuclearReactor_Tile; adds no members.
/// </summary>
public class ThermoNuclear : Building
{
}
