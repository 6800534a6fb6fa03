/// <summary>
/// Lists the kinds of task a mission can ask for, with None first.
/// </summary>
public enum TaskType {
	None,
	Eat,
	KillPeacefulAnimal,
	KillPredator,
	KillBoss
}
