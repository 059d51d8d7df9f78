using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One step of the tutorial: the cells it places, the message (a translation key), the cell the
/// player must tap (TargetPos; (-1,-1) or (0,0): none) and what the hand does there.
/// </summary>
[Serializable]
public class TutorialStep
{
	public Vector2 TargetPos = new Vector2(-1f, -1f);
	// the hand moves from the last step's cell to this one
	public bool IsHandMove;
	public bool IsHandPump;
	// every other cell is dimmed
	public bool IsFadeCells;
	public List<TutorialCell> Cells = new List<TutorialCell>();
	public string Message = string.Empty;
}
