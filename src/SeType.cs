/// <summary>
/// ボスのボイスの種類。Indexes each boss controller's SeNames.
/// </summary>
public enum SeType
{
	Appear = 0,
	Down = 1,
	AttackEvent01 = 2,
}
