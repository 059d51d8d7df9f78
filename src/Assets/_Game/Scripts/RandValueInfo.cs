/*
 * Serializable record of an index, fill value, status and font key, printable as text and
 * JSON-encodable through Prime31.
 */
using System;
using UnityEngine;
using Prime31;

[Serializable]
public class RandValueInfo
{
    public int Index;
    public int Fill;
    public int Status;
    public string BFontKey;

    public RandValueInfo(){ }

    public override string ToString()
    {
        // The text labels Fill as Value and Status as Tile Type.
        return string.Format("Inedx: {0}, Value: {1}, Tile Type: {2}, Bitmap Font Key: {3}", Index, Fill, Status, BFontKey);
    }

    public string ToJson()
    {
        return Json.encode(this);
    }
}
