/// <summary>
/// Multiplayer: when the turn goes to the other player: after a move, when the turn's time is up, or both.
/// </summary>
public enum MPTurnChnage
{
	OnMove,
	OnTime,
	OnTimeNMove
}
