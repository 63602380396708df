/// <summary>
/// Two kinds of state; with no explicit values, Menu is 0 and Game 1.
/// </summary>
public enum StateEnum
{
	Menu,
	Game
}
