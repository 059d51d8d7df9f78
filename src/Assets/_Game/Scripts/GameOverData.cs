/*
 * Serializable pair of a game-over reason and a status string.
 */
using System;

[Serializable]
public class GameOverData
{
    public GameOverReason Reason;
    public string Status;

    public GameOverData()
    {
    }
}
