/*
 * Serializable record of a value and status at an X/Y position together with RandCellIndex,
 * printed in short form or encoded to JSON with Prime31.
 */
using System;
using UnityEngine;
using Prime31;

[Serializable]
public class ValueFillAt
{
    public int X;
    public int Y;
    public int RandCellIndex;
    public int Value;
    public int Status;

    public ValueFillAt(){ }

    public override string ToString()
    {
        return string.Format("X: {0}, Y: {1}, RCI: {2}, Val: {3}, Stat: {4}", X, Y, RandCellIndex, Value, Status);
    }
    public string ToJson()
    {
        return Json.encode(this);
    }
}
