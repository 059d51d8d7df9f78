using UnityEngine;
using System.Collections;
using IxlaVel.Gaming.Engine;

/// <summary>
/// A player's turn indicator in multiplayer: the turn mark, the time left of the turn,
/// a ticking sound in the last seconds and the player's picture.
/// BoardBehaviour.TurnMine is this player's, TurnUser2nd the opponent's.
/// </summary>
public class PowerManager : MonoBehaviour {

	private const float TICK_TIME = 5f;

	public GameObject TurnIndicator;
	public TextMesh TimerText;
	public MPUserFind PlayerImage;
	// ticking in the last seconds of the turn
	public AudioSource AudioS;

	// part of the turn's time left: 1 at the start, 0 when over
	[HideInInspector]
	public float HoldValue;

	private bool isTurnOn;
	private bool isPaused;
	private int turnCount;

	/// <summary>
	/// Starts the turn and counts its time down; when the time is up the turn is over.
	/// </summary>
	public IEnumerator TurnOn()
	{
		int turn = ++turnCount;
		isTurnOn = true;
		isPaused = false;
		HoldValue = 1f;
		TurnIndicator.SetActive(true);

		if(Singleton<GUtility>.Me.CurEMode.ChangeTurnOn == MPTurnChnage.OnMove)
		{
			// the turn ends with the move only: no time limit
			TimerText.text = string.Empty;
			yield break;
		}

		float duration = Singleton<GUtility>.Me.CurEMode.TurnDuration;
		float timeLeft = duration;
		TimerText.text = Mathf.CeilToInt(timeLeft).ToString();

		while(timeLeft > 0f)
		{
			yield return null;
			if(!isTurnOn || turn != turnCount)
			{
				yield break;
			}
			if(isPaused)
			{
				continue;
			}

			timeLeft -= Time.deltaTime;
			HoldValue = Mathf.Clamp01(timeLeft / duration);
			TimerText.text = Mathf.CeilToInt(Mathf.Max(timeLeft, 0f)).ToString();

			if(timeLeft <= TICK_TIME && AudioS != null && !AudioS.isPlaying && !Singleton<GUtility>.Me.PProgress.IsMute)
			{
				AudioS.Play();
			}
		}

		TurnOver(true);
	}

	/// <summary>
	/// Ends the turn's display; isTimeUp: the turn's time ran out, so the turn of the side that
	/// plays on this device (this player, or the bot) goes to the other.
	/// </summary>
	public void TurnOver(bool isTimeUp)
	{
		isTurnOn = false;
		HoldValue = 0f;
		TurnIndicator.SetActive(false);
		TimerText.text = string.Empty;
		if(AudioS != null)
		{
			AudioS.Stop();
		}

		if(!isTimeUp || Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay)
		{
			return;
		}

		BoardBehaviour board = Singleton<BoardBehaviour>.Me;
		bool isMyTurnOver = this == board.TurnMine && board.IsTurn;
		bool isBotTurnOver = Singleton<GUtility>.Me.IsBotPlay && this == board.TurnUser2nd && board.IsBotTurn;
		if(isMyTurnOver || isBotTurnOver)
		{
			board.StartCoroutine(board.ChangeTurn());
		}
	}

	// the turn's time stands still while the board moves cells
	public void TimerPause(bool isPause)
	{
		isPaused = isPause;
	}

	public IEnumerator DownloadPlayerImage(bool isOwn)
	{
		PlayerStates me = Singleton<GUtility>.Me.PlayerState;
		PlayerStates other = me == PlayerStates.InRoomAs1st ? PlayerStates.InRoomAs2nd : PlayerStates.InRoomAs1st;
		PlayerImage.SetBorder(isOwn ? me : other);

		yield return StartCoroutine(PlayerImage.DownloadPlayerImage(isOwn));
	}
}
