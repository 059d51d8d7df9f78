using System;

// The connection changed: connected and ready to enter a room (JoiningRoom), or Disconnected.
public delegate void PlayerStateChangeEventHandler(PlayerStates newState);
