using System;

// The menu the player is on (GUtility.CurMenu).
public enum Menus
{
	MainMenu,
	MPSelection,
	MPFind,
	MPFBList,
	BetScreen,
	GameOver,
	GamePlay,
	Localizations,
	Settings,
	Store,
	MPGamePlay,
	Tutorial,
	UndoPower,
	RemoveTilePower
}
