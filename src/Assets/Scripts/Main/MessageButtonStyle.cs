using System;

// The buttons of the custom popup: OK alone, or Yes and No.
public enum MessageButtonStyle
{
	OK,
	YesNo
}
