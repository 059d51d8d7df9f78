using System;

// Index of a mode in the mode settings file and in PlayerProgress.Modes, as sent to GUtility.StartGame;
// the multiplayer record is Modes[3] (WebService reads it there).
public enum GameType
{
	Multiplayer = 3
}
