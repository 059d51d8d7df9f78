using UnityEngine;
using IxlaVel.Gaming.Engine;

// The end-of-game offer when the board is full in single player: use undo or the remove-tiles power
// (its buttons post "UndoButton" / "PowerUp" to the board) or give up ("SkipPowerUps": the game is over).
public class ScreenPowerUps : Singleton<ScreenPowerUps>
{
    public GameObject Screen;

    public bool ScreenPowerUpActivated;

    private void Awake()
    {
        Singleton<ScreenPowerUps>.Me = this;
        SingletonAuto<NotificationCentre>.Me.AddObserver(this, "SkipPowerUps");
    }

    public void ShowScreen()
    {
        ScreenPowerUpActivated = true;
        Screen.SetActive(true);
    }

    public void HideScreen()
    {
        Screen.SetActive(false);
    }

    // Back from a popup or the store: the offer stands while it is still activated.
    public void ShowScreenIfActivated()
    {
        if (ScreenPowerUpActivated)
            ShowScreen();
    }

    public void DeactivatedScreen()
    {
        ScreenPowerUpActivated = false;
        HideScreen();
    }

    private void SkipPowerUps(ButtonEventArgs args)
    {
        DeactivatedScreen();
        Singleton<BoardBehaviour>.Me.StartCoroutine(Singleton<BoardBehaviour>.Me.GameOver(true, GameOverReason.BoardFill));
    }
}
