using System;

// The state of the game (GUtility.GameStatus).
public enum GamePlayState
{
	MainMenu,
	Gameplay,
	Gameover,
	Tutorial
}
