// The screen the game is on, as told to the plugins (PluginManager.SetGameState).
public enum PMGameState
{
    main_menu,
    gameplay,
    store
}
