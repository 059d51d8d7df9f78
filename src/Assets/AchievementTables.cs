/*
 * Holds one achievement's definition: a target value, a preference key, per-platform identifiers,
 * a message and an analytics name, plus runtime achieved state. AType and Mode are marked
 * XmlIgnore, so XmlSerializer skips them. Copy duplicates the definition fields but leaves
 * IsAchieved and AchievedTime at their defaults.
 */
using System.Xml.Serialization;
using System;
using UnityEngine;

[System.Serializable]
public class Achievement: ICopy<Achievement>
{
    [XmlIgnore]
	public AchievementType AType;
    [XmlIgnore]
    public GameModes Mode;

	[Space(10)]
	public int AchiValue;
	public string PrefKey;
	[Space(10)]
	public string IOSID;
	public string GPGID;
	public int SwarmID;
	[Space(10)]
	public string Message;
	public string AnalyticValue;
	
    [UnityEngine.HideInInspector]
    public bool IsAchieved;
    [UnityEngine.HideInInspector]
    public DateTime AchievedTime;
	
    public Achievement(){}
    
    public Achievement(int id, string ios, int swarmID, string gpid, string analyticName, string message, string prefKey = "")
	{
		IOSID = ios;
		SwarmID = swarmID;
		GPGID = gpid;
		Message = message;
		AnalyticValue = analyticName;
		// A null or empty prefKey falls back to the iOS identifier, so PrefKey is empty only when
		// IOSID is as well.
		PrefKey = (string.IsNullOrEmpty(prefKey) ? IOSID : prefKey);
	}
    
    public Achievement Copy() {
		return new Achievement() {
			AType = AType,
			Mode = Mode,
			AchiValue = AchiValue,
			IOSID = IOSID,
			SwarmID = SwarmID,
			GPGID = GPGID,
			Message = Message,
			AnalyticValue = AnalyticValue,
			PrefKey = PrefKey
		};
	}
}
