using System;

// Why a game ended; sent over the network as a byte, so the first three values are fixed.
public enum GameOverReason
{
    None = 0,
    BoardFill = 1,
    UserLeave = 2,
    YouLeave,
    ConnectionError,
    ConnectionTimeout,
    ServerTimeout,
    HighScore
}
