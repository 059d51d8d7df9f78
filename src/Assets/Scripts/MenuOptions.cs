using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using GarviZoTranslator;
using IxlaVel.Gaming.Engine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The menus around the board: the score, the best score, the tutorial text and the
/// popups the board opens (tutorial end, undo, remove tiles power, power help).
/// Keeps the scores: CurPMode.Score in single-player, BoardBehaviour.MyScore/OpScore in multiplayer.
/// </summary>
public class MenuOptions : Singleton<MenuOptions> {

	// single-player: the game's score and best score
	public TextMesh Score;
	public TextMesh BestScore;

	[Space(5f)]
	// the menu of a single-player game (score, next cells, undo and power) and of a multiplayer game
	public GameObject RegularMenu;
	public GameObject MPMenu;

	[Space(5f)]
	// tutorial: the panel with the text at the bottom
	public GameObject TutorialText;
	public TextMesh GPTutoTextBot;
	public TextTranslator GPTutoTextBotTT;

	[Space(5f)]
	// popups opened by the board
	public GameObject TutorialEndMenu;
	public GameObject UndoConfMenu;
	public GameObject PowerConfMenu;
	public GameObject PowerHelpScreen;

	private void Awake()
	{
		Singleton<MenuOptions>.Me = this;

		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "InRegularMenu");
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "OutAllGPMenu");
	}

	// the menu of the running game comes in
	public void InRegularMenu()
	{
		bool isMP = Singleton<GUtility>.Me.CurEMode.IsMultiplyer;
		RegularMenu.SetActive(!isMP);
		MPMenu.SetActive(isMP);
	}

	// every menu around the board goes out (game over, store)
	public void OutAllGPMenu()
	{
		RegularMenu.SetActive(false);
		MPMenu.SetActive(false);
		TutorialText.SetActive(false);
	}

	public void ShowTutorialText()
	{
		RegularMenu.SetActive(false);
		TutorialText.SetActive(true);
		GPTutoTextBotTT.Refresh();
	}

	public void HideTutorialText()
	{
		TutorialText.SetActive(false);
	}

	/// <summary>
	/// Adds points of a merge: single-player to the game's score; multiplayer to the player
	/// whose move it was (this player on its turn, else the bot).
	/// </summary>
	public void AddInScore(int score, Model.TileStatus status)
	{
		if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			Singleton<GUtility>.Me.Score += score;
			Singleton<GUtility>.Me.CurPMode.Score = Singleton<GUtility>.Me.Score;
			SetScore();
			return;
		}

		bool isMine = Singleton<BoardBehaviour>.Me.IsTurn;
		float total = (isMine ? Singleton<BoardBehaviour>.Me.MyScore : Singleton<BoardBehaviour>.Me.OpScore) + score;
		SetMPScore(total, status, isMine);
	}

	public void SetScore()
	{
		Score.text = Singleton<GUtility>.Me.Score.ToString();
	}

	/// <summary>
	/// Sets a multiplayer score: this player's (sent on to the opponent) or the opponent's
	/// (as received, or the bot's). Reaching MPMaxScore ends the game.
	/// </summary>
	public void SetMPScore(float score, Model.TileStatus status, bool isMine)
	{
		BoardBehaviour board = Singleton<BoardBehaviour>.Me;

		if(isMine)
		{
			board.MyScore = score;
			board.ScoreMine.text = score.ToString();
			Singleton<GUtility>.Me.Score = (int)score;
			Singleton<GUtility>.Me.CurPMode.Score = (int)score;

			if(!Singleton<GUtility>.Me.IsBotPlay)
			{
				Hashtable ht = new Hashtable();
				ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
				ht.Add("score", score.ToString());
				ht.Add("tstat", ((int)status).ToString());
				Singleton<PhotonClient>.Me.SendData(GameEvents.ScoreUpdate, ht);
			}
		}
		else
		{
			board.OpScore = score;
			board.ScoreUser2nd.text = score.ToString();
		}

		if(Singleton<GUtility>.Me.MPMaxScore > 0 && score >= Singleton<GUtility>.Me.MPMaxScore)
		{
			board.StartCoroutine(board.GameOver(true, GameOverReason.HighScore));
		}
	}
}
