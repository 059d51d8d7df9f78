using System;

// The player's status on the web service; sent lower-cased.
public enum UserWBStatus
{
	Free,
	Busy,
	Offline
}
