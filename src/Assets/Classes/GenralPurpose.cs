/*
 * Plain serializable data holders with no logic: a generatable value with two thresholds that
 * default to -1, per-cell colours and text sizing, and a bonus value paired with the point it
 * applies at.
 */
using System;
using UnityEngine;

using IxlaVel.Gaming.Engine;

[System.Serializable]
public class GenrateableValue
{
	public int Value;

	public string BFValue;

	public int MinEmptyTileToGen = -1;

	public int MinTileBeforeThis = -1;

	public bool IsGentrate = true;
}

[System.Serializable]
public class ColorInfo
{
	public Color Text = new Color(1f, 1f, 1f, 1f);
	public Color CellShadow = new Color(1f, 1f, 1f, 1f);
	public Color BG = new Color(0f, 0f, 0f, 1f);
	public float E2DSize = 0.01f; 
    public Color TextOutline = new Color(0f, 0f, 0f, 1f);

	public int CellValue;
	public float CharacterSize;
	public Vector3 Pos;
    public bool IsOutline = false;
}

[System.Serializable]
public class BonusSetting{
	public int BonusAt;
	public int BonusValue;
}
