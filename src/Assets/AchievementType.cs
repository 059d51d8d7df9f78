using System;

public enum AchievementType
{
    Combination
}
