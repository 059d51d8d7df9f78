using System;

public enum GameModes
{
    Classic,
    Challenge,
    MPACAMTT
}
