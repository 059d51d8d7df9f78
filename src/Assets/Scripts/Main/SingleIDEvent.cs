using System;

// A notice carrying one id: an in-app product id, or the popup button clicked ("OK", "Yes", "No").
public delegate void SingleIDEvent(string id);
