using System;
using System.Collections.Generic;

// Root of Resources/ModeSettings: the modes, indexed by the number the start buttons send to
// GUtility.StartGame (0 Classic, 1 Challenge), and the bot tuning for multiplayer (BotTypes[0]).
// Modes[3] is the multiplayer mode (GameType.Multiplayer; WebService reads PProgress.Modes[3] as its record).
[System.Serializable]
public class ModeSettings
{
	public List<ModeSetting> Modes = new List<ModeSetting>();
	public List<BotType> BotTypes = new List<BotType>();
}
