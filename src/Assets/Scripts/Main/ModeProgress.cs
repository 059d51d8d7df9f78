using System;
using System.Collections.Generic;

// The player's progress in one game mode (GUtility.CurPMode).
[System.Serializable]
public class ModeProgress
{
	public GameModes ModeName;

	// the saved board of the running game ("" when none) and its undo steps
	public string BoardData = string.Empty;
	public List<UndoData> Undos = new List<UndoData>();

	public int Score;
	public int BestScore;
	public int CoinAwarded;
	public int LastPowerCost;
	public int LastUndoCost;
	public bool IsPowerHelpShown;

	// multiplayer record
	public int MatchWon;
	public int MatchLost;
}
