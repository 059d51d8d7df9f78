using System;

// A screen opened or closed: (screen name, "Open" or "Closed").
public delegate void ScreenChangeEventHandler(string screenName, string status);
