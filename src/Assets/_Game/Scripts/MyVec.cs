/*
 * Serializable pair of integers X and Y that prints as "X: 1, Y: 2" and encodes to JSON with
 * Prime31.
 */
using System;
using UnityEngine;
using Prime31;

[Serializable]
public class MyVec
{
    public int X;
    public int Y;

    public MyVec(){ }

    public override string ToString() {
        return string.Format("X: {0}, Y: {1}", X, Y);
    }

    public string ToJson()
    {
        return Json.encode(this);
    }
}
