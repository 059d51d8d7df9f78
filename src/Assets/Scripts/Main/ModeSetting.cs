using System;
using System.Collections.Generic;
using UnityEngine;

// The settings of one game mode (GUtility.CurEMode), read from Resources/ModeSettings.
[System.Serializable]
public class ModeSetting
{
	public GameModes ModeName;
	public bool IsMultiplyer;

	// board and camera
	public int Column;
	public int Row;
	public float CamSize;
	public Vector3 CamPosi;
	public Color BGColor;
	public Color CmnMenuBGColor;
	// colours and sizes of a cell by its value
	public List<ColorInfo> CellColors = new List<ColorInfo>();

	// tile generation
	public int FirstGenNumber;
	public List<TileGSystem> TileGenSystem = new List<TileGSystem>();
	public List<GenrateableValue> ValueGen = new List<GenrateableValue>();
	// coins awarded when a cell reaches a value
	public List<BonusSetting> Bonuses = new List<BonusSetting>();

	// undo and the remove-tiles power
	public int MaxUndoStep;
	public int UndoCost;
	public int PowerCost;
	public int PowerClear;
	public List<int> TileToClear = new List<int>();

	// tutorial
	public List<TutorialStep> TutorialValues = new List<TutorialStep>();

	// multiplayer
	public int TurnDuration;
	public int PauseGameOverAfter;
	public bool IsDifferantColor;
	public bool IsModeActive;
	public bool IsTimerWorkOnPreocess;
	public MPTurnChnage ChangeTurnOn;
	public CellAccess MPCellToAccess;
	public CellAccess MPCellToMearge;
	public NewCellSpawn MPNewCell;
}
