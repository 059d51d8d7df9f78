using System.Collections.Generic;
using UnityEngine;
using IxlaVel.Gaming.Engine;

// Keeps the achievement table (filled in the scene) and reports each achievement once: the achieved flag is
// remembered under its PrefKey, the report goes to the log and to analytics.
public class AchievementManager : Singleton<AchievementManager>
{
    public List<Achievement> Achievements = new List<Achievement>();

    private void Awake()
    {
        Singleton<AchievementManager>.Me = this;
    }

    // Reports every achievement of that type and mode whose value has been reached.
    public void CheckAchievement(int value, AchievementType type, GameModes mode)
    {
        foreach (Achievement achievement in Achievements)
        {
            if (achievement.AType == type && achievement.Mode == mode && value >= achievement.AchiValue)
                ReportAchievement(achievement);
        }
    }

    // Reports the achievement with that store id (iOS or Google Play).
    public void FindReportAchievement(string id)
    {
        Achievement achievement = Achievements.Find(a => a.IOSID == id || a.GPGID == id);
        if (achievement == null)
        {
            MyDebug.LogWarning("AchievementManager: no achievement " + id);
            return;
        }
        ReportAchievement(achievement);
    }

    private void ReportAchievement(Achievement achievement)
    {
        if (achievement.IsAchieved || PlayerPrefs.GetInt(achievement.PrefKey, 0) == 1)
        {
            achievement.IsAchieved = true;
            return;
        }

        achievement.IsAchieved = true;
        achievement.AchievedTime = System.DateTime.UtcNow;
        PlayerPrefs.SetInt(achievement.PrefKey, 1);
        PlayerPrefs.Save();

        MyDebug.Log("Achievement unlocked: " + achievement.IOSID + " - " + achievement.Message);
        PluginManager.LogEvent(achievement.AnalyticValue);
    }
}
