/*
 * Runs one hexagon-grid game scene. It builds a grid of tile prefabs bound to a Model.Game and
 * spawns batches of random values into free cells. A chosen value moves along a PathFind route to
 * a free cell, and four or more joined equal values merge into one cell worth four times the
 * value. Single-player boards are saved as comma-separated values after each turn; these saves
 * feed a bounded undo list and coin-priced undo and clear-tiles powers. Multiplayer mirrors
 * clicks, spawns, merges, turns, pauses and game over through Photon events, and a bot ranks every
 * start-destination pair and plays through OnTileSelected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using System;
using System.Linq;
using System.Text;
using PathFind;
using GarviZoTranslator;
using ExitGames.Client.Photon;
using IxlaVel.Gaming.Engine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// This script should be attached to GameObject to set up game scene. Requeriments:
/// <ul>
///  <li> A Hexagon prefab with a TileBehaviour script (in child).</li>
/// </ul> 
/// </summary>
public class BoardBehaviour : Singleton<BoardBehaviour> {

	//Public fieleds
	[NonSerialized]
		public const float SPACING = 1.1f;

	[NonSerialized]
		public const int MATCH = 4;

	/// <summary>
	/// Indices into the sorted merge, non-merge and blocked move lists, and into GUtility.BotTypes.
	/// With all four at 0, the bot takes the top-ranked entry of each list and uses the first bot
	/// profile.
	/// </summary>
	private const int COMB_SELCTION = 0;
	private const int NCOMB_SELCTION = 0;
	private const int BM_SELCTION = 0;
	private const int AI_INDEX = 0;

	/// <summary>
	/// Current selection. It is empty when nothing is picked, holds one piece after a filled start
	/// cell is chosen, and holds two once a free destination is added. OnTileSelected replaces it
	/// with a new list when it already holds two. ShowBlockEffect reads its first and last entries
	/// as the blocked start and destination.
	/// </summary>
	[NonSerialized]
	public List<Model.GamePiece> GamePieces = new List<Model.GamePiece>();
	/// <summary>
	/// True while a move, a block animation or a restart is running. OnTileSelected ignores clicks
	/// and CheckIsTakeBotMove refuses bot moves while it is set. UseUndo and UserPower show a wait
	/// message instead of opening their menus.
	/// </summary>
	[NonSerialized]
	public	bool IsMoving = false;
	/// <summary>
	/// True while the bot owns the turn in bot play. ChangeTurn sets it to the inverse of IsTurn
	/// after toggling, and GameOver clears it so that StartAI and TakeMove stop at their next
	/// check.
	/// </summary>
	[HideInInspector]
		public bool IsBotTurn;

	public Camera GPCam;
	public Camera HUDCam;
	[Space(5f)]	
	public Renderer GPBGTint;
	[Space(5f)]	
	// cam shaking obj
	public ShakeObject[] ShakeCams;
	// messgae for block
	public GameObject	BlockMsgTopParGObj;
	public GameObject	BlockMsgBottomParGObj;
	public TextMesh		BlockMsgBottom;
	public TextTranslator		BlockMsgBottomTT;
	
	[Space(5f)]	
	//Game Board
	// prefab for tiels
		public GameObject Tile;
		//the transform of the parent
		public Transform Parrent;
		//Material for cell
		public Material CellMaterial;
	// var shows next vals
		public exSpriteFont NextVals;
	
//Cell Cell Related Objs
	[Space(10f)]	
		// cells shown in tutorial end
		public SpriteRenderer TutEndCellBG;
	public SpriteRenderer TutEndCellShadow;
	// texts shown in tuto end
	// start
	public TextMesh TutoEndTitle;
	public TextMesh TutoEndMsg;
	// tt
	[Space(5f)]	
	public TextTranslator TutoEndTitleTT;
	public TextTranslator TutoEndMsgTT;
	
	// popup help
	[Space(10f)]
	public SpriteRenderer PHBG;
	public SpriteRenderer PHBGShadow;
	public SpriteRenderer PHOkBtnBG;
	public SpriteRenderer PHOkBtnBGShadow;
	// texts shown in PH
		// start
		public TextMesh PowerHelpTitle;
		public TextMesh PowerHelpMsg;
		public TextMesh PowerHelpOKBtn;
		// tt
		[Space(5f)]	
		public TextTranslator PowerHelpTitleTT;
		public TextTranslator  PowerHelpMsgTT;
		public TextTranslator PowerHelpOKBtnTT;
		
		// undo popup
		[Space(10f)]
		public SpriteRenderer PUndoBG;
	public SpriteRenderer PUndoBGShadow;
	public SpriteRenderer PUndoYesBtnBG;
	public SpriteRenderer PUndoYesBtnBGShadow;
	public SpriteRenderer PUndoNoBtnBG;
	public SpriteRenderer PUndoNoBtnBGShadow;
	// texts shown in PH
		// start
		[Space(5f)]	
		public TextMesh UndoCost;
		public SpriteRenderer UndoCostCoinImage;
		public TextMesh UndoPowerCoinB;
		// start
		[Space(5f)]	
		public TextMesh PowerUndoTitle;
		public TextMesh PowerUndoMsg;
		public	TextMesh PowerUndoYesBtn;
		public	TextMesh PowerUndoNoBtn;
		// tt
		[Space(5f)]	
		public TextTranslator PowerUndoTitleTT;
		public TextTranslator  PowerUndoMsgTT;
		public TextTranslator PowerUndoYesBtnTT;
		public TextTranslator PowerUndoNoBtnTT;
		
		// remove tile power
		[Space(10f)]
		public SpriteRenderer PRTBG;
	public SpriteRenderer PRTBGShadow;
	public SpriteRenderer PRTYesBtnBG;
	public SpriteRenderer PRTYesBtnBGShadow;
	public SpriteRenderer PRTNoBtnBG;
	public SpriteRenderer PRTNoBtnBGShadow;
	// texts shown in PH
		// start
		[Space(5f)]	
		public TextMesh PowerCost;
		public SpriteRenderer PowerCostCoinImage;
		public TextMesh RemovePowerCoinB;
	// start
	[Space(5f)]	
	public TextMesh PowerRemoveTitle;
	public TextMesh PowerRemoveMsg;
	public	TextMesh PowerRemoveYesBtn;
	public	TextMesh PowerRemoveNoBtn;
	// tt
	[Space(5f)]	
	public TextTranslator PowerRemoveTitleTT;
	public TextTranslator  PowerRemoveMsgTT;
	public TextTranslator PowerRemoveYesBtnTT;
	public TextTranslator PowerRemoveNoBtnTT;

	[Space(5f)]	
	public GameObject TutHand;
	//Visual elements should be changed
	public Button UndoButtonObj;
	public GameObject PowerIcon;
	public ParticleSystem HexRipple;
	[Space(5f)]	

	public	AudioClip	FallSound;
		public	AudioClip	NumberMoveSound;
		
		//Gameover sound
		public	AudioClip	ClassicGameOverSound;
		public	AudioClip	ExtremeGameOverSound;
	
	
	/*multiplayer fields*/
	
	[Space(20f)]	
	public bool IsTurn = false;
	public  GameObject 		MPSettingButton;
	
	//User 1Change: Mine	
	[Space(5f)]
	public PowerManager 	TurnMine;
	public GameObject 		TurnMineParent;
	//User2Change: Other User
	public PowerManager 	TurnUser2nd;
	public GameObject 		TurnUser2ndParent;
	
	[Space(5f)]	
	public TextMesh 		ScoreMine;
	public TextMesh 		ScoreUser2nd;
	public TextMesh 		NameMine;
	public TextMesh 		NameUser2nd;
	
	[Space(5f)] 
	public GameObject 		MPEffectScore;
	
	//temp msg showing code
	[Space(10f)] 
	public GameObject		MPStausWindow;
	public TextMesh			MPStatusText;
	public TextMesh			MPReasonText;
	
	[Space(5f)] 
		public TextTranslator MPStatusTextTT;
		public TextTranslator MPReasonTextTT;
	
	[Space(5f)] 
	public GameObject		MPMessages;
	public Renderer			MPMessageBGRnd;
	public SpriteRenderer	MPMessgeBG;
	public SpriteRenderer	MPMessgeBGShadow;
	public TextMesh			MPMesCenter;
	
		public TextTranslator	MPMesCenterTT;
	//
	[HideInInspector]
		public float			OpScore;
		[HideInInspector]
		public float			MyScore;
	
		public AudioClip		GameLostSound;
		public AudioClip		GameWinSound;
	
		public AudioClip RoundStart;
		public AudioClip RoundEnd;

	//Private fields
	//Permanent Variable : saved data
		#region Classic Game of Hexagon
		private GameObject[,] _gameBoard;
	/// <summary>
	/// Model behind the tile objects. CreateBoard creates it at width×height, and ClearGame sets
	/// both it and _gameBoard to null. Any code that reads AvailableTiles, FilledTiles or GameBoard
	/// therefore runs only between CreateBoard and the next ClearGame.
	/// </summary>
	private Model.Game _game;
	private float shakeAmount = 0f;
	private float shakeTime = 0f;
	private float downSpeed = 0f;
	/// <summary>
	/// Last generated value. GetRand rejects a candidate equal to it, so two values generated in a
	/// row always differ, across batch boundaries too.
	/// </summary>
	private int lastGen;
	/// <summary>
	/// Index into CurEMode.TutorialValues. ReStartGame sets it to -1 so that the first TutorialStep
	/// call moves it to 0.
	/// </summary>
	private int tutCurStep;
	/// <summary>
	/// Tutorial steps after which a tile click advances the tutorial directly from OnTileSelected;
	/// the other steps advance through AnimateMove, DrawPath or timed Invoke calls.
	/// </summary>
	private List<int> tutNextStepOnEnd = new List<int>{0, 3 , 5, 8, 10, 12, 13};
		/// <summary>
		/// Batch size of the last GetRand call. After a merge or a tile clear, it is compared with
		/// GenMatch so that a stale pending batch of the wrong size is regenerated.
		/// </summary>
		private int lastGenNoCount;
		/// <summary>
		/// Counts GetRand calls that reached the end. The power help popup appears only after more
		/// than one batch has been generated.
		/// </summary>
		private int firstRand;
		/// <summary>
		/// Pending values waiting to be placed. FillGrid and FillAt consume them from index 0,
		/// PrintNextCells shows them, and SetUndo copies them into each undo entry.
		/// </summary>
		private List<RandValueInfo> nextCells = new List<RandValueInfo>();
		private TileBehaviour destinationTile;
		/// <summary>
		/// World positions of the route from DrawPath. AnimateMove reverses the list in place
		/// before tweening along it.
		/// </summary>
		private List<Vector3> numberMovePath = new List<Vector3>();
		private TileBehaviour startTile;
		private int endTimer;
		private int delayTimer;
		/// <summary>
		/// Split form of the last board string read by FillData, one entry per cell in column-major
		/// order.
		/// </summary>
		private string[] savedDataArray;
		private int width;
		private int height;
		/// <summary>
		/// Counts generated values whose MinEmptyTileToGen is 0 or less. A gated value may be
		/// generated only once this count reaches its MinTileBeforeThis, and choosing it resets the
		/// count to 0.
		/// </summary>
		private float ratio16_32Count = 0f;
		/// <summary>
		/// Scene audio source. It plays move, fall, turn and game-over clips, and Update mutes it
		/// from the saved mute flag every frame.
		/// </summary>
		private AudioSource aSource;
		/// <summary>
		/// Status of the start cell, captured before the start cell is cleared so that the
		/// destination can take it over when the move lands.
		/// </summary>
		private Model.TileStatus sTileStatus;
		private string tutMessage = string.Empty;
		private string lastTutMessage = string.Empty;
		/// <summary>
		/// Time of the last accepted click on the local turn. OnTileSelected drops isMPEvent clicks
		/// that arrive within 0.1 s of it.
		/// </summary>
		private DateTime lastdrawtime = DateTime.Now;
		/// <summary>
		/// Visited-tile keys (Tile.ToString) for the flood search in
		/// CellJointCountCombinationCheck. It is seeded with the searched tile so that the tile
		/// does not count as its own neighbour.
		/// </summary>
		private List<string> vistedCJCCC;
		private UndoData ud;
		/// <summary>
		/// Set when the opponent's StartGame event arrives. NoUserStart does nothing once it is
		/// true.
		/// </summary>
		private	bool isUserFind = false;
		/// <summary>
		/// Set by FillGrid when more values are pending than there are free cells. In that mode
		/// each placed value is merge-checked at once, so merges can free room for the rest of the
		/// batch. While it is set, FillGrid calls return immediately.
		/// </summary>
		private bool isNoEnoughEmptyCell = false;
		private Vector3 tilePos;
		/// <summary>
		/// Merge result shared by MeargeScore and the bot's IdentifyMeargeScore; each writes it
		/// before reading it.
		/// </summary>
		private int combi;
		#endregion
		
		#region Multiplayer Game

		/// <summary>
		/// Tutorial hand positions in grid coordinates. A component of -1 marks "no cell", and
		/// TutorialStep copies the current point into the last point before reading the next
		/// target.
		/// </summary>
		private Vector3 lstPoint = new Vector2(-1f,-1f);
		private Vector3 curPoint = new Vector2(-1f,-1f);
		/// <summary>
		/// True until the first turn hand-off of a multiplayer game. GetRand skips its 2 s pause
		/// while it holds, and the first "ack" turn event clears it and shows the settings button.
		/// </summary>
		private bool firstAck=true;
		/// <summary>
		/// Lets the next GetRand continue on a full board once after a power is bought from the
		/// end-of-game screen, instead of ending the game. GetRand clears it when it proceeds.
		/// </summary>
		private bool gameReturnAfterPowerUpsScreen;
		/// <summary>
		/// Time the app went to the background. OnApplicationPause compares the gap to
		/// PauseGameOverAfter when the app resumes.
		/// </summary>
		private DateTime pauseStart;
		private DateTime pauseEnd;
		/// <summary>
		/// True while the opponent has paused. ChangeTurnStatus then skips the "your turn" popup.
		/// </summary>
		public bool IsPausedByMP;
		private bool isAppPaused;
		/// <summary>
		/// Counts RandomGenrate events received. The first batch is stored but not printed.
		/// </summary>
		private int rndGen;
		private MyVec tmpVect;
		private Model.TileStatus mpTileStatus;
		private string rndCellInfo;
		private string strMatch;
		private string fillAtJsonString;
		/// <summary>
		/// Scratch JSON and tile holders reused by PhotonDataReveiedEListner while decoding events.
		/// </summary>
		private JsonArray tmpJA;
		private TileBehaviour tempTB;
		private List<TileBehaviour> meargingCellsTB;
		private ValueFillAt rndFillAt;
		private JsonObject tmpJO;
		private List<RandValueInfo> rndCells;
		private RandValueInfo tempRVI;
		private string mMsg;
		private string sMsg;
		/// <summary>
		/// Seconds left before a paused opponent forfeits. CheckPauseMsg counts it down once per
		/// second for the on-screen message.
		/// </summary>
		private int pauserTimer;

		#endregion

		// retrive const values
		public int GenMatch
		{
			// Walks CurEMode.TileGenSystem in order and returns the GenNumber of the first entry
			// whose ECell is at least the free-cell count. With entries (ECell 10, Gen 2) and
			// (ECell 40, Gen 3) and 25 free cells, the first entry fails and 3 is returned. The
			// first matching entry wins, so list order decides the threshold, and 0 is returned
			// when none matches.
			get
			{
				int minToGenarte = 0;
				
				int ecell = _game.AvailableTiles.ToList().Count;
				
				int totalCount = Singleton<GUtility>.Me.CurEMode.TileGenSystem.Count;
				for (int i = 0; i < totalCount; i++)
				{
					TileGSystem ts = Singleton<GUtility>.Me.CurEMode.TileGenSystem[i];
					if (ecell <= ts.ECell)
					{
						minToGenarte = ts.GenNumber;
						break;
					}
				}
				return minToGenarte;
			}
		}

		/// <summary>
		/// True while the tutorial has dimmed every cell but its target. The next TutorialStep
		/// restores full opacity before deciding whether to dim again.
		/// </summary>
		private bool isCellDull = false;
		/// <summary>
		/// Set when a tutorial message is shown. Update hides the message on the next touch-up
		/// while touches are enabled.
		/// </summary>
		private	bool	isTutorialPopup=false;
		private Vector2 tutTargetPos;
		/// <summary>
		/// Scratch colour reused by every fade routine to change only the alpha of a renderer or
		/// text.
		/// </summary>
		private Color ttFadeTempColor;

  //initialize board
  #region initialize board

  private void Awake() {
		// The singleton is registered before any listener is attached, so handlers that reach the
		// board through Singleton<BoardBehaviour>.Me find this instance.
		Singleton<BoardBehaviour>.Me = this;
			
			// Tile clicks arrive through the messenger as (tile, isMPEvent). OnDestroy removes the
			// listener again.
			Messenger<TileBehaviour, bool>.AddListener("Tile selected", OnTileSelected);
			
			// Each observed name matches a method below that takes ButtonEventArgs
			// (CompleteTutorial, UserPower, PowerUp, PowerHelp, UseUndo, UndoButton, NoUndo).
			SingletonAuto<NotificationCentre>.Me.AddObserver(this, "CompleteTutorial");
			SingletonAuto<NotificationCentre>.Me.AddObserver(this, "UserPower");
			SingletonAuto<NotificationCentre>.Me.AddObserver(this, "PowerUp");
			SingletonAuto<NotificationCentre>.Me.AddObserver(this, "PowerHelp");
			SingletonAuto<NotificationCentre>.Me.AddObserver(this, "UseUndo");
			SingletonAuto<NotificationCentre>.Me.AddObserver(this, "UndoButton");
			SingletonAuto<NotificationCentre>.Me.AddObserver(this, "NoUndo");
			// Remote game events feed PhotonDataReveiedEListner. OnDestroy unsubscribes so a
			// destroyed board no longer handles them.
			Singleton<PhotonClient>.Me.Manager.DataReceviedEvent += PhotonDataReveiedEListner;
			// Columns become x and rows become y everywhere in this class, including the
			// saved-board order and _gameBoard[x, y].
			width = Singleton<GUtility>.Me.CurEMode.Column;
			height = Singleton<GUtility>.Me.CurEMode.Row;
			
			// Camera size and position come from the current mode, so boards of different sizes
			// fill the screen.
			GPCam.orthographicSize = Singleton<GUtility>.Me.CurEMode.CamSize;
			GPCam.transform.parent.localPosition = Singleton<GUtility>.Me.CurEMode.CamPosi;
		

	}

	private IEnumerator Start() {
		
		aSource = gameObject.GetComponent<AudioSource> ( );
		//Let A!.Start() method is called first, set a delay
		yield return new WaitForSeconds(0);
			// The hard-reset flag is the multiplayer flag: multiplayer games always start from an
			// empty save and an empty undo list, while single-player games may resume a saved
			// board.
			StartCoroutine(ReStartGame(Singleton<GUtility>.Me.CurEMode.IsMultiplyer));
			
			// Clears the pending menu target and join type so that a later game over returns to
			// the menu without stale routing.
			Singleton<GUtility>.Me.GoToMenu = String.Empty;
			Singleton<GUtility>.Me.JoinType = MPJoinType.None;
			ZENVINIAHandler.HideAllScreens();
			MyDebug.Log("Hide Banner");
	} 

#endregion

  //call for each frame update
  #region update method
  private void Update(){
		
			// Re-applied every frame so that toggling mute elsewhere takes effect immediately on
			// this source.
			aSource.mute = Singleton<GUtility>.Me.PProgress.IsMute;

			// Tutorial popups close on any touch-up unless PMDisableTouches is set.
			if(Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
			{

				if(!Singleton<GUtility>.Me.PMDisableTouches)
				{
					if(isTutorialPopup && SingletonAuto<IxlaVelInput>.Me.IsTouchUp)
					{
						MyDebug.Log("Touch up on Totorial popup");
						isTutorialPopup = false;
						HideOtherMessages();
					}
				}
			}
	}

  #endregion

  #region Pause App

  /// <summary>
  /// Records the pause start and the paused flag before the bot check, so bot games still apply the
  /// resume timeout in OnApplicationPause. Only games against a person send the PauseGame event to
  /// the opponent.
  /// </summary>
  private IEnumerator SendPauseInfo()
  {
    MyDebug.Log("BBhvr::SendPauseInfo: Send pause info");
    pauseStart = DateTime.Now;
    isAppPaused = true;
    if (Singleton<GUtility>.Me.IsBotPlay)
    {
      yield break;
    }
	Hashtable ht = new Hashtable();
	ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
	
	MyDebug.Log("BBhvr::SendPauseInfo: Photon Calling");
	
	Singleton<PhotonClient>.Me.SendData(GameEvents.PauseGame, ht);	

    yield return StartCoroutine(GameEngine.Wait(0.1f));
  }

  /// <summary>
  /// Multiplayer only, and ignored after game over. A first pause notifies the opponent. A second
  /// pause while already paused forfeits. On resume, a gap longer than PauseGameOverAfter forfeits;
  /// for example with a limit of 30 s, 45 s away ends the game as YouLeave. A shorter gap sends
  /// UnPauseGame.
  /// </summary>
  private void OnApplicationPause(bool isPauseApp)
  {
    MyDebug.Log("BBhvr::OnAppPause: " + isPauseApp);
    if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
    {
      if (Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover))
      {
        return;
      }

      if (isPauseApp && !isAppPaused)
      {
        StartCoroutine(SendPauseInfo());
      }

      else if (isPauseApp && isAppPaused)
      {
        StartCoroutine(GameOver(true, GameOverReason.YouLeave));
      }

      else if (!isPauseApp && isAppPaused)
      {
        pauseEnd = DateTime.Now;
        isAppPaused = false;
        if ((pauseEnd - pauseStart).TotalSeconds > Singleton<GUtility>.Me.CurEMode.PauseGameOverAfter)
        {
          StartCoroutine(GameOver(true, GameOverReason.YouLeave));
        }
        else
        {
          if (Singleton<GUtility>.Me.IsBotPlay)
          {
            return;
          }
          Hashtable ht = new Hashtable();
          ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);

          Singleton<PhotonClient>.Me.SendData(GameEvents.UnPauseGame, ht);
        }
      }
    }
    
		MyDebug.Log("Current Layer: " + GameEngine.CurrentLayer);
  }

  /// <summary>
  /// Quitting during multiplayer reports the local player as leaving. GameOver returns at once if
  /// the game already ended.
  /// </summary>
  private void OnApplicationQuit()
  {
    MyDebug.Log("BBhvr::OnAppQuit: ");
    if (Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
    {
      StartCoroutine(GameOver(true, GameOverReason.YouLeave));
    }
  }

  #endregion

  // Events box operation 
  #region enable and disable

  private void OnEnable()
  {
    // Calles other exnteal plug in also, attach observe for it
    Singleton<GUtility>.Me.ScreenChangeEvent += ScreenChangeEListner;
    // Each subscription here is paired with a removal in OnDisable, so a disabled board receives
    // no screen, purchase or popup callbacks.
    Singleton<GUtility>.Me.InAppSucessEvent += InAppSucessfullEListner;
    Singleton<GUtility>.Me.CustomPoupupClickedEvent += ValvitixPopUpClicked;
  }

  private void OnDisable()
  {
    Singleton<GUtility>.Me.ScreenChangeEvent -= ScreenChangeEListner;
    Singleton<GUtility>.Me.InAppSucessEvent -= InAppSucessfullEListner;
    Singleton<GUtility>.Me.CustomPoupupClickedEvent -= ValvitixPopUpClicked;
  }

  // Events box operation 
  private void OnDestroy()
  {
    // Undoes the two subscriptions made in Awake.
    Messenger<TileBehaviour, bool>.RemoveListener("Tile selected", OnTileSelected);
    Singleton<PhotonClient>.Me.Manager.DataReceviedEvent -= PhotonDataReveiedEListner;
  }
	
	#endregion
	
	#region Valvitix Plug in Handles

	/// <summary>
	/// After any purchase, the pending alert is cleared. If the product id contains "coins" in any
	/// letter case and the store was opened from the undo or remove-tile power, the coin check runs
	/// again after 0.5 s.
	/// </summary>
	private void InAppSucessfullEListner(string inAppID)
	{
		Singleton<GUtility>.Me.Alert = AlertType.None;
		MyDebug.LogWarning("INAPP SUCESS");
		MyDebug.Log("Alert Change " + Singleton<GUtility>.Me.Alert + " InApp Scuess: "  + inAppID);
		if(inAppID.ToLower().Contains("coins"))
		{
			if(Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.UndoPower) || Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.RemoveTilePower))
			{
				StartCoroutine(CheckEnoughCoin4Power());
			}
		}
	}
	
	/// <summary>
	/// Stops running tweens on each cell layer, including children, so that they do not fight the
	/// new fade, then fades text, background, cell and border to alpha 0 over 0.15 s.
	/// </summary>
	public void FadeOutCells() 
	{
		//Checked for double take on drection change
		for(int x= 0; x < width; x++)
		{
			for(int y = 0; y < height; y++)
				
			{
				if(_gameBoard != null && _gameBoard[x, y]!= null)
				{
					TileBehaviour tb = GetTileBehaviour(x, y);
					
					if(tb == null)
					{
						continue;
					}
					
					iTween.Stop(tb.TextM.gameObject, true);
					iTween.Stop(tb.emptyCell.gameObject, true);
					iTween.Stop(tb.cell.gameObject, true);
					iTween.Stop(tb.shadowCellBorder.gameObject, true);
					
					iTween.ColorTo(tb.TextM.gameObject, iTween.Hash("a", 0, "time", 0.15, "easeType", iTween.EaseType.linear));
					iTween.ColorTo(tb.emptyCell.gameObject, iTween.Hash("a", 0, "time", 0.15, "easeType", iTween.EaseType.linear));
					iTween.ColorTo(tb.cell.gameObject, iTween.Hash("a", 0, "time", 0.15, "easeType", iTween.EaseType.linear));
					iTween.ColorTo(tb.shadowCellBorder.gameObject, iTween.Hash("a", 0, "time", 0.15, "easeType", iTween.EaseType.linear));
					
				}
			}
		}
	}
	
	/// <summary>
	/// The empty-cell background always fades back in. The value layers fade in only for cells
	/// holding a value above 0, so empty cells keep hidden text.
	/// </summary>
	public void FadeInCells() 
	{
		//Checked for double take on drection change
		for(int x= 0; x < width; x++)
		{
			for(int y = 0; y < height; y++)
				
			{
				if(_gameBoard != null && _gameBoard[x, y]!= null)
				{
					TileBehaviour tb = GetTileBehaviour(x, y);
					
					if(tb == null)
					{
						continue;
					}
					
					iTween.Stop(tb.emptyCell.gameObject, true);
					iTween.Stop(tb.TextM.gameObject, true);
					iTween.Stop(tb.cell.gameObject, true);
					iTween.Stop(tb.shadowCellBorder.gameObject, true);
					
					iTween.ColorTo(tb.emptyCell.gameObject, iTween.Hash("a", 1, "time", 0.15, "easeType", iTween.EaseType.linear));

					if(tb.CurrentValue <= 0)
					{
						continue;
					}
					iTween.ColorTo(tb.TextM.gameObject, iTween.Hash("a", 1, "time", 0.15, "easeType", iTween.EaseType.linear));
					iTween.ColorTo(tb.cell.gameObject, iTween.Hash("a", 1, "time", 0.15, "easeType", iTween.EaseType.linear));
					iTween.ColorTo(tb.shadowCellBorder.gameObject, iTween.Hash("a", 1, "time", 0.15, "easeType", iTween.EaseType.linear));
					
				}
			}
		}
	}
	
	/// <summary>
	/// After 0.1 s, dims every cell background except the target at (tx, ty) to alpha 0.3, so the
	/// tutorial target stands out.
	/// </summary>
	public IEnumerator SetCellDullForTutorial(int tx, int ty)
	{
		yield return StartCoroutine(GameEngine.Wait(0.1f));
		for(int x= 0; x < width; x++)
		{
			for(int y = 0; y < height; y++)
				
			{
				if(_gameBoard != null && _gameBoard[x, y]!= null)
				{
					if(tx == x && ty == y)
					{
						continue;
					}
					TileBehaviour tb = GetTileBehaviour(x, y);
					
					if(tb == null)
					{
						continue;
					}
										
					iTween.ColorTo(tb.emptyCell.gameObject, iTween.Hash("a", 0.3f, "time", 0.25f, "easeType", iTween.EaseType.linear));
										
				}
			}
		}
	}
	
	/// <summary>
	/// Brings every cell background back to full alpha over 0.1 s, undoing SetCellDullForTutorial.
	/// </summary>
	public void SetCellFullAfterTutorial()
	{
		for(int x= 0; x < width; x++)
		{
			for(int y = 0; y < height; y++)
				
			{
				if(_gameBoard != null && _gameBoard[x, y]!= null)
				{
					TileBehaviour tb = GetTileBehaviour(x, y);
					
					if(tb == null)
					{
						continue;
					}
					
					
					iTween.ColorTo(tb.emptyCell.gameObject, iTween.Hash("a", 1f, "time", 0.1f, "easeType", iTween.EaseType.linear));
					
				}
			}
		}
	}
	
	/// <summary>
	/// The price checked here is the stored last cost doubled, the same amount TakeUndoStep and
	/// ClearFewTiles charge. For example, LastUndoCost 25 needs 50 coins. With enough coins the
	/// alert type becomes Continue4Power and a Yes/No popup appears, whose answer
	/// ExecuteAlertResponse routes to ExecuteContinue4Power.
	/// </summary>
	private IEnumerator CheckEnoughCoin4Power()
	{
		yield return new WaitForSeconds(0.5f);
		
		int powerCost = 0;
		if(Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.UndoPower))
		{
			powerCost = Singleton<GUtility>.Me.CurPMode.LastUndoCost*2 ;
		}
		else if(Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.RemoveTilePower))
		{
			powerCost = Singleton<GUtility>.Me.CurPMode.LastPowerCost * 2;
		}
		
		
		if(Singleton<GUtility>.Me.PProgress.Coins < powerCost)
		{
			MyDebug.Log(GameEngine.CurrentLayer);
			Singleton<GUtility>.Me.ShowCustMessage("oops", "notEnoughCoinsForPower");
		}
		else
		{
			
		  Singleton<GUtility>.Me.Alert = AlertType.Continue4Power;
		  MyDebug.Log("Alert Change " + Singleton<GUtility>.Me.Alert + " Check Enoungh Coin");

			if(Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.UndoPower))
			{
        Singleton<GUtility>.Me.ShowCustMessage("moveAhead", "enoughCoinsUndoPower",
          string.Empty, MessageButtonStyle.YesNo);
			}
			else if(Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.RemoveTilePower))
			{
				Singleton<GUtility>.Me.ShowCustMessage("moveAhead", "enoughCoinsTilesPower",
        string.Empty, MessageButtonStyle.YesNo);
			}
		}
	}
	
	/// <summary>
	/// Closing the store forgets which power opened it. Opening the store from a power clears the
	/// pending alert so that store popups are not read as power answers.
	/// </summary>
	private void ScreenChangeEListner(string screenName, string status)
	{
		//using old key becase i wanted to only create storecolseflag
		if(screenName.Equals("Store") && status.Equals("Closed"))
		{
			if(Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.UndoPower)
				|| Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.RemoveTilePower))
			{
				Singleton<GUtility>.Me.StoreVia = StoreOrigan.None;
			}
		}
		
		if(screenName.Equals("Store") && status.Equals("Open"))
		{
			if(Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.UndoPower)
				|| Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.RemoveTilePower))
			{
				Singleton<GUtility>.Me.Alert = AlertType.None;
				MyDebug.Log("Alert Change " + Singleton<GUtility>.Me.Alert + " Screen Chnage Status: "  + status + " screenName: " + screenName);
			}
			
		}
	}

  /// <summary>
  /// Popup answers are handled in a coroutine because the Continue4Power path waits between its
  /// steps.
  /// </summary>
  private void ValvitixPopUpClicked(string text)
   {
    StartCoroutine(ExecuteAlertResponse(text));
   }

  private IEnumerator ExecuteAlertResponse(string button)
  {
    MyDebug.Log("Native Button Clicked: " + button + " - AlertType: " + Singleton<GUtility>.Me.Alert);
    // Dispatches on the alert type set before the popup was shown. Only the two handled cases
    // reset Alert afterwards; the default case returns early and leaves Alert unchanged.
    switch (Singleton<GUtility>.Me.Alert)
    {
      case AlertType.NotEnoughCoin:
				GameEngine.CurrentLayer = "Game Play";
				// Yes opens the store. No forgets the store origin, so a later purchase does not
				// trigger a power.
				if(button.Equals("Yes"))
				{
					SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this,
              "OpenStore", new ButtonEventArgs()));
				}
				else
				{
					Singleton<GUtility>.Me.StoreVia = StoreOrigan.None;
				}

        break;
      case AlertType.Continue4Power:
        // Lets the next GetRand continue on a full board instead of ending the game, because the
        // power is about to free cells. The store is closed 0.04 s after the power starts.
        gameReturnAfterPowerUpsScreen = true;
				StartCoroutine(ExecuteContinue4Power(button));
				yield return StartCoroutine(GameEngine.Wait(0.04f));
				SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this,
          "CloseStore", new ButtonEventArgs()));
				break;
      default:
				// Unhandled alerts only restore the input layer that was active before the popup.
				if(!string.IsNullOrEmpty(Singleton<GUtility>.Me.ShowMsgLastLayer))
				{
					GameEngine.CurrentLayer = Singleton<GUtility>.Me.ShowMsgLastLayer;
				}
        yield break;

    }
    Singleton<GUtility>.Me.Alert = AlertType.None;
    MyDebug.Log("Alert Change " + Singleton<GUtility>.Me.Alert + ", Aleart Click end");

  }

  private IEnumerator ExecuteContinue4Power(string button)
  {
    // Both branches hide the end-of-game power screen, wait 0.6 s, and then spend coins through
    // TakeUndoStep or ClearFewTiles. ClearFewTiles uses clearableTiles from the earlier UserPower
    // call.
    if (button.Equals("Yes") && Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.UndoPower))
    {
			StartGameAfterEndScreenPowerUp();
      yield return StartCoroutine(GameEngine.Wait(0.6f));
      MyDebug.Log("Using Undo Power when returning from store");
      TakeUndoStep();
    }
    else if (button.Equals("Yes") && Singleton<GUtility>.Me.StoreVia.Equals(StoreOrigan.RemoveTilePower))
    {

			StartGameAfterEndScreenPowerUp();
      yield return StartCoroutine(GameEngine.Wait(0.6f));
      MyDebug.Log("Using Remove Tile Power when returning from store");
      ClearFewTiles();
    }
  }
	
	#endregion

	// multyplayer functions
	private void NoUserStart()
	{
		// Invoked 10 s after a multiplayer restart against a person. If no StartGame event has set
		// isUserFind and the game is not over, it shows the unable-to-join message and reports a
		// connection timeout.
		if(isUserFind || Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover))
		{
			return;
		}
    Singleton<GUtility>.Me.ShowCustMessage("unableToJoin", "friendUnableToJoin");
			Singleton<PhotonClient>.Me.Manager.SendTimoutEvent(GameOverReason.ConnectionTimeout);
		}
#region Board : Fill Data

  // fill the last saved data
  private bool FillLastBoardState()
  {
			// data saves accordning to gmae boards type
			string savedData = Singleton<GUtility>.Me.CurPMode.BoardData;
			// Reads the board string saved for the current mode. It returns false when none is
			// saved, which tells ReStartGame to start a new game.
			return FillData(savedData);
	}
	
	/// <summary>
	/// Fills cells column by column (x outer, y inner), the same order GenData2Save writes. Entries
	/// that are missing or do not parse become 0, and a cell is Free at 0 and Filled otherwise.
	/// With width 2, height 2 and "4,0,8", the result is (0,0)=4, (0,1)=0, (1,0)=8, (1,1)=0.
	/// </summary>
	private bool FillData(string savedData)
	{
			// data splited with comma and make array from it
			savedDataArray = savedData.Split(new char[]
				{
					','
				});
			
			//Data counter
			int data2Fill = savedData == string.Empty ? -1 : savedDataArray.Length;
			
			// j walks the split entries in step with the cell loops.
			int j = 0, val = 0;
			
			// An empty string yields -1 and leaves the board untouched. Split on an empty string
			// still returns one entry, which is why the emptiness check comes first.
			if(data2Fill >= 0)
			{
				for(int x = 0; x < width; x++)
				{
					for(int y = 0; y < height; y++)
					{
						TileBehaviour tb = GetTileBehaviour(x, y);
						
						
						if(data2Fill <= j)
						{
							val = 0;
						}
						else
						{
							int.TryParse(savedDataArray[j], out val);
						}

            // Values are set without animation, so restoring or undoing snaps the board into
            // place.
            tb.SetText(val, false);
						tb.Tile.Status = val == 0 ? Model.TileStatus.Free : Model.TileStatus.Filled ;
						j++;
					}
				}
			}
			
			// True when the board was rebuilt from data, even if the data was all zeros.
			return data2Fill >= 0;
	}
	#region Board : Save Data
	public void GenData2Save()
	{
			// Multiplayer boards are never persisted or added to the undo list.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				return;
			}
			List<string> data2Save = new List<string>();
			
			for(int x = 0; x < width; x++)
			{
				for(int y = 0; y < height; y++)
				{
					TileBehaviour tb = GetTileBehaviour(x, y);
          data2Save.Add(tb.CurrentValue.ToString());
				}
			}
			
			// Produces one comma-separated value per cell in FillData's order; an empty cell
			// writes "0".
			string savedData = string.Join(",", data2Save.ToArray());
			//Save last data state to
			SaveData(savedData);
	}
	
	private void SaveData(string data2Save)
	{
			// Tutorial boards are neither saved nor added to the undo list.
			if(Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
			{
				return;
			}
			
			//Used for checking
			string lastB = string.Empty;
			// Undos[0] always holds the most recent saved board.
			if(Singleton<GUtility>.Me.CurPMode.Undos.Count > 0)
			{
				lastB = Singleton<GUtility>.Me.CurPMode.Undos[0].LastBoard;
			}
			
			// A board identical to the newest undo entry is not pushed again. This keeps the
			// re-save after TakeUndoStep from duplicating the state it just restored.
			if(!lastB.Equals(data2Save))
			{
				SetUndo(data2Save);
			}
			
			//Updat BoardData
			Singleton<GUtility>.Me.CurPMode.BoardData = data2Save;
			//Save to local storage
			Singleton<GUtility>.Me.SavePProgres();
	}
	
	/// <summary>
	/// Pushes the board, the current score and a copy of the pending values at the front of the
	/// list. The list is then trimmed to MaxUndoStep + 1 entries; for example, MaxUndoStep 3 keeps
	/// 4 entries, since entry 0 is the present board and 3 steps can be undone.
	/// </summary>
	private void SetUndo(string boardData)
	{
		ud = new UndoData();
			ud.LastBoard = boardData;
			ud.LastScore = Singleton<GUtility>.Me.Score;
			ud.LastNext.Clear();
			ud.LastNext.AddRange(nextCells.ToArray());
			Singleton<GUtility>.Me.CurPMode.Undos.Insert(0,ud);

			int maxUndo = Singleton<GUtility>.Me.CurEMode.MaxUndoStep + 1;
			if(Singleton<GUtility>.Me.CurPMode.Undos.Count > maxUndo)
			{
				for(int i = Singleton<GUtility>.Me.CurPMode.Undos.Count - 1; i > maxUndo -1; i--)
				{
					Singleton<GUtility>.Me.CurPMode.Undos.RemoveAt(i);
				}
			}
			// Undo needs at least two entries: the present board plus one earlier board to return
			// to.
			UndoButtonObj.SetDisable(Singleton<GUtility>.Me.CurPMode.Undos.Count < 2);
	}
	
	private void ClearUndo()
	{
		// Called after merges and tile clears, so undo cannot cross a score change.
		Singleton<GUtility>.Me.CurPMode.Undos.Clear();
		UndoButtonObj.SetDisable(Singleton<GUtility>.Me.CurPMode.Undos.Count < 2);
		}

		#endregion

		//Game calls
	
		
		private List<TileBehaviour> clearableTiles;
		
		//On Game Over reset variables
		public IEnumerator GameOver(bool sendPhotnEvent = true, GameOverReason reason = GameOverReason.None)
		{
			// Several paths can reach game over (board fill, remote event, pause timer, quit,
			// pause timeout), so a second call returns at once.
			if(Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover))
			{
				yield break;
			}
			
			// Stops the bot, locks input and the back button, ends recording, and marks the game
			// over before any waiting starts.
			IsBotTurn = false;
			if(!Singleton<GUtility>.Me.IsCustPopupOn)
			{
				GameEngine.CurrentLayer = "Wait";
			}
			BackButtonManager.Instance.Lock();
			Singleton<GUtility>.Me.StopReplyKitRecording();
			Singleton<GUtility>.Me.UpdateReplyKitIndicator();
			Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameover;
			//change to return to menu
			Singleton<GUtility>.Me.GoToMenu = String.Empty;
			Singleton<GUtility>.Me.JoinType = MPJoinType.None;
			string tmpreason = String.Empty;
			string tmpstatus = String.Empty;
			float soundWait = 0f;
			
			OffSelectedTile();
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				PluginManager.LogEvent("multiplayer_mode_end");
				HideOtherMessages();
				HideFirstMessage();
				StartCoroutine(HideTempMsg());
				TurnUser2nd.TurnOver(false);
				TurnMine.TurnOver(false);
				// The reason sent to the opponent is phrased from their side. YouLeave is sent as
				// UserLeave, None and BoardFill both become BoardFill, and every other reason is
				// passed on as is.
				int tmpReason;
				if(reason == GameOverReason.None || reason == GameOverReason.BoardFill)
				{
					tmpReason = (int)GameOverReason.BoardFill;
				}
				else if(reason == GameOverReason.YouLeave)
				{
					tmpReason = (int)GameOverReason.UserLeave;
				}
				else
				{
					tmpReason = (int)reason;
				}

				// Games against a bot send nothing. A game over that was itself triggered by a
				// remote event passes false here, so it does not echo back.
				if(sendPhotnEvent && !Singleton<GUtility>.Me.IsBotPlay)
				{
					Hashtable ht = new Hashtable();
			 	
			 			ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
						ht.Add("reason", tmpReason);
				
					Singleton<PhotonClient>.Me.SendData(GameEvents.GameOver, ht);
				}


				
				// Maps the local reason to status and reason text keys. BoardFill compares scores;
				// for example, MyScore 120 against OpScore 90 gives YouWin. For HighScore,
				// whichever side reached MPMaxScore decides the result; if neither did, both keys
				// stay empty.
				switch (reason)
				{
					case GameOverReason.YouLeave :
						tmpreason = "youLeftGame";
						tmpstatus = "YouLose";
						break;
					case GameOverReason.UserLeave :
						tmpreason = "opponentLeft";
						tmpstatus = "YouWin";
						break;
					case GameOverReason.ConnectionError :
						tmpreason = "oppnentCantPlay";
						tmpstatus = "YouWin";
						break;
					case GameOverReason.ConnectionTimeout:
					case GameOverReason.ServerTimeout:
						tmpreason = "youDisconnected";
						tmpstatus = "YouLose";
						break;
					case GameOverReason.BoardFill:
						MyDebug.Log("MS: " +  MyScore + " OS: " + OpScore);
						if(MyScore > OpScore)
						{
							tmpstatus = "YouWin";
						}
						else if(MyScore < OpScore)
						{
							tmpstatus = "YouLose";
						}
						else
						{
							tmpstatus = "Draw";
						}
						break;
					case GameOverReason.HighScore:
						if(MyScore >= Singleton<GUtility>.Me.MPMaxScore)
						{
							tmpreason = "youScoreMaximum";
							tmpstatus = "YouWin";
						}
						else if(OpScore >= Singleton<GUtility>.Me.MPMaxScore)
						{
							tmpreason = "oppnentScoreMaximum";
							tmpstatus = "YouLose";
						}
						break;
				}

				// The sound follows the status key: "YouWin" plays the win clip, "YouLose" the
				// lost clip, and "Draw" or an empty key the classic game-over clip.
				if(tmpstatus.ToLower().Contains("win"))
				{
					aSource.clip = GameWinSound;
				}
				else if(tmpstatus.ToLower().Contains("lose"))
				{
					aSource.clip = GameLostSound;
				}
				else
				{
					aSource.clip =  ClassicGameOverSound;
				}
				aSource.Play();
				

				
				
				yield return StartCoroutine(ShowTempMsg(tmpstatus, tmpreason, 1.5f));
				yield return StartCoroutine(GameEngine.Wait(0.1f));
			}
			else
			{
				// In single player, the game-over clip and the analytics event depend on the mode.
				// Modes other than Classic and Challenge replay whatever clip was last assigned.
				if(Singleton<GUtility>.Me.CurEMode.ModeName.Equals(GameModes.Classic))
				{	
					PluginManager.LogEvent("normal_mode_end");
					//game Over sound
					aSource.clip =  ClassicGameOverSound;
				}
				else if(Singleton<GUtility>.Me.CurEMode.ModeName.Equals(GameModes.Challenge))
				{
					PluginManager.LogEvent("extreme_mode_end");
					aSource.clip =  ExtremeGameOverSound;
				}
				
				aSource.Play();
			}
	
			if(aSource.isPlaying)
			{
				soundWait =  aSource.clip.length - aSource.time + 0.1f;;
			}
			else
			{
				soundWait = 0f;
			}
			yield return StartCoroutine(GameEngine.Wait(0.8f));

			//Power and Undo state reset
			Singleton<GUtility>.Me.CurPMode.LastPowerCost = Singleton<GUtility>.Me.CurEMode.PowerCost/2;
			Singleton<GUtility>.Me.CurPMode.LastUndoCost = Singleton<GUtility>.Me.CurEMode.UndoCost/2;
			Singleton<GUtility>.Me.CurPMode.Undos = new List<UndoData>();
			UndoButtonObj.SetDisable(Singleton<GUtility>.Me.CurPMode.Undos.Count < 2);
			
			
			//Point reset
			Singleton<GUtility>.Me.CoinEarned = Singleton<GUtility>.Me.CurPMode.CoinAwarded;
			Singleton<GUtility>.Me.Score = Singleton<GUtility>.Me.CurPMode.Score;
			Singleton<GUtility>.Me.CurPMode.CoinAwarded = 0;
			Singleton<GUtility>.Me.CurPMode.Score = 0;
			
			yield return StartCoroutine(GameEngine.Wait(0.1f));
			Singleton<MenuOptions>.Me.OutAllGPMenu();
			
			//start fill animation
			
			yield return StartCoroutine(ShakeAndFall());
			
			// Saves an empty board after the fall animation, so the next start is a new game, and
			// then destroys the tiles.
			Singleton<GUtility>.Me.FadeInFakeTint(0.05f);
			
			SaveData(string.Empty);
			ClearGame();
			
			// The reason and status keys travel with the notification, so the game-over screen
			// shows the same result as the temporary message.
			SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this,
        "ShowGameOver", new GameOverData() {Reason = reason, Status = tmpstatus}));
	}
	
	public IEnumerator ShakeAndFall()
	{
		
		float fallWidth = width % 2 == 1 ? width + 1: width;
		fallWidth/=2;
		aSource.clip = FallSound;
		aSource.Play();
		
		
		if(_gameBoard != null)
		{
			// Rows collapse one after another, 0.1 s apart. Each tile first stretches briefly,
			// then shrinks to zero scale after 0.14 s, so a board 8 rows high takes about 0.8 s
			// plus the final 0.5 s wait.
			for(int row = 0; row < height; row++)
			{
				for(int column = 0; column < width; column++)
				{
					if(_gameBoard[column, row] != null)
					{

						iTween.ScaleTo(_gameBoard[column, row], 
								iTween.Hash( "isLocal", true,  "x", 1.05f, "y", SPACING, "time",0.1f));
						iTween.ScaleTo(_gameBoard[column, row], 
						iTween.Hash( "isLocal", true, "x", 0f, "y", 0f, "time",0.6f, "delay", 0.14f));
						
					}
				}
				
				// The wait is per row, so rows fall in a wave while the fall sound plays.
				yield return StartCoroutine(GameEngine.Wait(0.1f));
			}
		}
		
		yield return StartCoroutine(GameEngine.Wait(0.5f));		
		aSource.Stop();
	}
	
	/// <summary>
	/// Bounds check used on coordinates that arrive from remote events before any cell is looked
	/// up.
	/// </summary>
	private bool IsOnBoard(int x, int y)
	{
		return _gameBoard != null && x >= 0 && x < width && y >= 0 && y < height;
	}
	
	/// <summary>
	/// Each tile prefab keeps its TileBehaviour on a child object. The call has no guard, so
	/// callers need a built board and in-range coordinates.
	/// </summary>
	private TileBehaviour GetTileBehaviour(int x, int y)
	{
		return _gameBoard[x, y].GetComponentInChildren<TileBehaviour>();
	}

		#endregion
		
		#region For new propsect
		private IEnumerator TotorialTextRefresh()
		{
		// Every popup uses this pattern: show it at full scale with alpha 0 so the translator can
		// lay out the localized text, wait a frame, shrink it to zero, restore the alphas, and
		// tween it back up to full size.
		Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(new List<GameObject>{Singleton<MenuOptions>.Me.TutorialEndMenu});
			ttFadeTempColor = TutEndCellBG.color;
			ttFadeTempColor.a = 0f;
			TutEndCellBG.color = ttFadeTempColor;
				
			ttFadeTempColor = TutEndCellShadow.color;
			ttFadeTempColor.a = 0f;
			TutEndCellShadow.color = ttFadeTempColor;
				
			ttFadeTempColor = TutoEndTitle.color;
			ttFadeTempColor.a = 0f;
			TutoEndTitle.color = ttFadeTempColor;
				
			ttFadeTempColor = TutoEndMsg.color;
			ttFadeTempColor.a = 0f;
			TutoEndMsg.color = ttFadeTempColor;

			Singleton<MenuOptions>.Me.TutorialEndMenu.SetActive(true);
			
			TutoEndTitleTT.Refresh();
			TutoEndMsgTT.Refresh();

			// One frame lets the refreshed translated text settle before the menu is shrunk and
			// tweened in.
			yield return new WaitForEndOfFrame();
		Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(new List<GameObject>{Singleton<MenuOptions>.Me.TutorialEndMenu});
			ttFadeTempColor = TutEndCellBG.color;
			ttFadeTempColor.a = 1f;
			TutEndCellBG.color = ttFadeTempColor;

			ttFadeTempColor = TutEndCellShadow.color;
			ttFadeTempColor.a = 1f;
			TutEndCellShadow.color = ttFadeTempColor;

			ttFadeTempColor = TutoEndTitle.color;
			ttFadeTempColor.a = 1f;
			TutoEndTitle.color = ttFadeTempColor;

			ttFadeTempColor = TutoEndMsg.color;
			ttFadeTempColor.a = 1f;
			TutoEndMsg.color = ttFadeTempColor;

			iTween.ScaleTo(Singleton<MenuOptions>.Me.TutorialEndMenu, 
         iTween.Hash("x", 1, "y", 1, "time" , 0.5f));
		}

		public bool TutorialStep()
		{
			// Cancels any pending timed step first, so a step triggered by a click and one
			// triggered by a timer cannot both advance the counter.
			CancelInvoke("TutorialStep");
			
			if(!Singleton<GUtility>.Me.PProgress.IsTutorial && !Singleton<GUtility>.Me.IsTutorailFromOption)
			{
				return false;
			}
			tutCurStep++;
			// Past the last scripted step, the tutorial flags are cleared, the end panel is shown,
			// and the tutorial completes by itself after 2 s.
			if(Singleton<GUtility>.Me.CurEMode.TutorialValues.Count <= tutCurStep)
			{
				Singleton<GUtility>.Me.PProgress.IsTutorial = false;
				Singleton<GUtility>.Me.IsTutorailFromOption = false;
				StartCoroutine("TotorialTextRefresh");
				Invoke ("AutoCompleteTutorial", 2f);
				return false;
			}
			
			// Clears pending values, so the tutorial places only its scripted cells and never
			// spawns random values.
			nextCells = new List<RandValueInfo>();
			
			lstPoint = curPoint;
			tutTargetPos = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].TargetPos;
			bool isHandMove = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].IsHandMove;
			bool isHandPump = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].IsHandPump;
			bool isFadeCells = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].IsFadeCells;
			
			MyDebug.Log(string.Format("TutStep: {0}, HM: {1}, HP: {2}, FC: {3}",tutCurStep, isHandMove, isHandPump, isFadeCells));
			// Scripted cells for this step are filled with the given values, with animation.
			if(Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].Cells.Count > 0)
			{
				
				foreach (TutorialCell tc in Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].Cells)
				{
					Model.Tile nTile = _game.GameBoard[tc.X, tc.Y];
					TileBehaviour tb = GetTileBehaviour(nTile.X, nTile.Y);
					tb.Tile.Status = Model.TileStatus.Filled;
					tb.SetText(tc.Value, true);
				}

			}
			
			// A message is shown only when it differs from the previous step's, so repeated text
			// does not flash again.
			tutMessage = Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].Message;
			if (!String.IsNullOrEmpty (tutMessage)) {
				if(!tutMessage.Equals(lastTutMessage)){
					StartCoroutine (ShowOtherMessage (false, 2f, tutMessage));
					isTutorialPopup = true;
				}
			}
			lastTutMessage = tutMessage;		

			Singleton<MenuOptions>.Me.GPTutoTextBot.text = string.Empty;
			
			
			// Step 15 sets the input layer to "Start New Game" and moves on after 1 s without a
			// click.
			if(tutCurStep == 15)
			{
				GameEngine.CurrentLayer = "Start New Game";
				Invoke ("TutorialStep", 1f);
			}
			
			// Restores cell opacity dimmed by the previous step before this step decides whether
			// to dim again.
			if(isCellDull)
			{
				isCellDull = false;
				SetCellFullAfterTutorial();
			}
			curPoint = tutTargetPos;
			iTween.Stop(TutHand);
			if(isFadeCells)
			{
				isCellDull = true;
				StartCoroutine(SetCellDullForTutorial((int)tutTargetPos.x, (int)tutTargetPos.y));
			}
			// A target of (0,0) or one with a -1 component counts as "no target", and the hand is
			// hidden.
			if(tutTargetPos != Vector2.zero && !tutTargetPos.x.Equals(-1f) && !tutTargetPos.y.Equals(-1f))
			{
				TutHand.transform.position = _gameBoard [(int)tutTargetPos.x, (int)tutTargetPos.y].transform.position - new Vector3 (0f, 0f, 1f);
				TutHand.SetActive (true);
			}
			else
			{
				iTween.Stop(TutHand);
				TutHand.SetActive(false);
			}
			
			// The hand slides from the previous target to the new one only when both are real
			// cells and the step asks for hand movement. It starts its pulse through
			// HandReachDesination when the move completes.
			if(!curPoint.x.Equals(-1f) && !curPoint.y.Equals(-1f) && !lstPoint.x.Equals(-1f) && !lstPoint.y.Equals(-1f) &&  isHandMove)
			{
				TutHand.transform.position = _gameBoard [(int)lstPoint.x, (int)lstPoint.y].transform.position - new Vector3(0f, 0f, 1f);
				Vector3 dPos = _gameBoard[(int)curPoint.x, (int)curPoint.y].transform.position;
				TutHand.transform.localScale = new Vector3(1f, 1f, 1f);
				iTween.MoveTo(TutHand 
					, iTween.Hash("x", dPos.x, "y", dPos.y, "speed", 4f, "isLocal", true, "ignoretimescale", true, 
					              "easeType", iTween.EaseType.linear , "oncomplete", "HandReachDesination", 
					              "oncompletetarget", gameObject));
			}			
			else if(!isHandMove)
			{
				iTween.Stop(TutHand);
			}
			
			if(isHandPump)
			{
				StartCoroutine(HandReachDesination());
			}
			
			// Step 0 shows the tutorial text. Steps 2 and 7 advance by timer after 2 s rather than
			// on a click.
			if(tutCurStep == 0)
			{
				Singleton<MenuOptions>.Me.ShowTutorialText();
			}
			else if(tutCurStep == 7)
			{
				Invoke("TutorialStep", 2f);
			}
			else if(tutCurStep == 2)
			{
				Invoke("TutorialStep", 2f);
			}
			
			return true;
		}
		
		/// <summary>
		/// Resets the hand scale, then after one frame starts an endless pulse between full and 0.8
		/// scale that ignores time scale.
		/// </summary>
		public IEnumerator HandReachDesination()
		{
			TutHand.transform.localScale = new Vector3(1f, 1f, 1f);
			yield return new WaitForEndOfFrame();
			
			iTween.ScaleTo(TutHand, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.5f, "isLocal", true, "ignoretimescale", true, 
			                                    "looptype", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
		}
		
		/// <summary>
		/// Clears both tutorial flags, hides the text, saves progress, and reloads the main menu
		/// scene.
		/// </summary>
		public void CompleteTutorial(ButtonEventArgs args)
		{
			Singleton<GUtility>.Me.PProgress.IsTutorial = false;
			Singleton<GUtility>.Me.IsTutorailFromOption = false;
			Singleton<MenuOptions>.Me.HideTutorialText();
			Singleton<GUtility>.Me.SavePProgres();
			Application.LoadLevel("MainMenu");
		}
		#endregion
		
		#region Multiplayer Methods
		
		
		public void AutoCompleteTutorial()
		{
			CompleteTutorial(new ButtonEventArgs());
		}
		
		
		/// <summary>
		/// The second player calls this every 3 s until the first player's StartGame reply cancels
		/// the repetition.
		/// </summary>
		public void InvokeStartGameMP()
		{
			if(!Singleton<GUtility>.Me.IsBotPlay)
			{
				Hashtable ht = new Hashtable();
			 	
			 	ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
				Singleton<PhotonClient>.Me.SendData(GameEvents.StartGame, ht);
			}
		}

		public IEnumerator StartGame(ButtonEventArgs args)
		{
			// The short delay lets the calling button's animation finish before the board is torn
			// down.
			yield return StartCoroutine(GameEngine.Wait(0.24f));
			StartCoroutine(ReStartGame());
		}
		
		public IEnumerator ReStartGame(bool isHardReset = false)
		{
			// Restart order: reset the power screen and recording, lock input and timers,
			// optionally wipe the save, rebuild the board, then branch into multiplayer, tutorial,
			// resumed or new single-player setup. Input is unlocked at the end.
			Singleton<ScreenPowerUps>.Me.DeactivatedScreen();
			gameReturnAfterPowerUpsScreen = false;
			//Report To Plugin that game is started play
			PluginManager.SetGameState(PMGameState.gameplay);
			if(!Singleton<GUtility>.Me.PProgress.IsTutorial && !Singleton<GUtility>.Me.IsTutorailFromOption)
			{
				//Start Replay Kit recording
				Singleton<GUtility>.Me.StartReplyKitRecording();
			}

			Singleton<GUtility>.Me.FadeOutFakeTint(0.01f);
			//lock move
			IsMoving = true;
			IsBotTurn = false;
			//Pause all the timer
			TimerPause(true);
			GameEngine.CurrentLayer = "Wait";
			//Reset Saved data
			if(isHardReset)
			{
				//Save Empty Data
				SaveData(string.Empty);
				// A hard reset also empties the undo list, so undo cannot restore a board from a
				// finished game.
				ClearUndo();
			}
			
			//Set background color of game acording to the mode
			GPCam.backgroundColor = Singleton<GUtility>.Me.CurEMode.BGColor;
			GPBGTint.material.color = Singleton<GUtility>.Me.CurEMode.BGColor;
			
			// The old tiles are destroyed before new ones are created, since CreateBoard replaces
			// _gameBoard and _game.
			ClearGame();
			CreateBoard();
			
			Singleton<MenuOptions>.Me.BestScore.text = 
				Singleton<GUtility>.Me.CurPMode.BestScore > 0 ? string.Format("{0}", Singleton<GUtility>.Me.CurPMode.BestScore) :
					string.Empty;

			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				
				// Both scores start at zero, and both turn indicators are switched off until the
				// first turn is assigned.
				OpScore = 0;
				MyScore = 0;
				Singleton<GUtility>.Me.Score = 0;
				TurnMine.TurnOver(false);
				TurnUser2nd.TurnOver(false);
				//set name
				NameMine.text = Singleton<GUtility>.Me.PProgress.MyFBInfo.Name.Length > 5 ? GameEngine.Left(Singleton<GUtility>.Me.PProgress.MyFBInfo.Name, 5) + "..." :  Singleton<GUtility>.Me.PProgress.MyFBInfo.Name;
				NameUser2nd.text = Singleton<PhotonClient>.Me.APlayerName.Length > 5 ? GameEngine.Left(Singleton<PhotonClient>.Me.APlayerName, 5) + "..." :  Singleton<PhotonClient>.Me.APlayerName;
				
				//set name and other user score
				if(Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st)
				{
					// The first player takes player colour 1 and the second player colour 2,
					// applied to both the name and score labels.
					NameMine.color = ScoreMine.color = Singleton<GUtility>.Me.PColors[1];
					NameUser2nd.color = ScoreUser2nd.color = Singleton<GUtility>.Me.PColors[2];
				}
				else
				{
					NameMine.color = ScoreMine.color = Singleton<GUtility>.Me.PColors[2];
					NameUser2nd.color = ScoreUser2nd.color =  Singleton<GUtility>.Me.PColors[1];
				}
				
				ScoreMine.text = "0";
				ScoreUser2nd.text = "0";
				Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
				Singleton<BGSound>.Me.AudioPlayBG(3);
				
				// The second player waits 3 s, then keeps announcing StartGame every 3 s. The
				// first player sends StartGame back from the event handler and starts the game
				// there.
				if(Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs2nd )
				{
					StartCoroutine(TurnMine.DownloadPlayerImage(true));
					StartCoroutine(TurnUser2nd.DownloadPlayerImage(false));
					
					StartCoroutine(ShowCellColorInfo("blue"));
					StartCoroutine(ShowFirstMessage(-1));
					yield return StartCoroutine(GameEngine.Wait(3));
					if(!Singleton<GUtility>.Me.IsBotPlay)
					{
						InvokeRepeating("InvokeStartGameMP",0,3);
					}
					

					Singleton<MenuOptions>.Me.InRegularMenu();
				}
				else if(Singleton<GUtility>.Me.IsBotPlay)
				{
					yield return StartCoroutine(GameEngine.Wait(3));
					
					StartCoroutine(StartAs1stPlayer());
				}
				
				// With a real opponent, the game ends as a timeout if no StartGame arrives within
				// 10 s.
				if(!Singleton<GUtility>.Me.IsBotPlay)
				{
					isUserFind = false;
					Invoke("NoUserStart", 10f);
				}
				Singleton<GUtility>.Me.CurMenu = Menus.MPGamePlay;

				PluginManager.LogEvent("multiplayer_mode_start");
			}
			else
			{
				if(Singleton<GUtility>.Me.CurEMode.ModeName == GameModes.Classic)
				{
					// Range(0,10) followed by %2 gives 0 or 1, so Classic games play one of
					// background clips 0 and 1. Challenge uses 2 and multiplayer uses 3.
					int rndSound = UnityEngine.Random.Range(0,10);
          //Not to play last sound
          rndSound %= 2;
          Singleton<BGSound>.Me.AudioPlayBG(rndSound);
					PluginManager.LogEvent("normal_mode_start");
				}
				else if(Singleton<GUtility>.Me.CurEMode.ModeName == GameModes.Challenge)
				{
					Singleton<BGSound>.Me.AudioPlayBG(2);
					PluginManager.LogEvent("extreme_mode_start");
				}
				
				// The tutorial runs only in Classic mode. TutorialStep moves the counter from -1
				// to step 0.
				if((Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
					&& Singleton<GUtility>.Me.CurPMode.ModeName.Equals(GameModes.Classic))
				{
					Singleton<GUtility>.Me.CurMenu = Menus.Tutorial;
					Singleton<GUtility>.Me.GameStatus = GamePlayState.Tutorial;
					tutCurStep = -1;
					TutorialStep();
				}
				else
				{
					// A saved board resumes with its saved score. Otherwise a new game starts,
					// which counts toward the 50- and 250-game achievements.
					bool isDataFiled = FillLastBoardState();
					Singleton<GUtility>.Me.Score = 0;
					//if there is no data do fill calls
					if(!isDataFiled)
					{
						ClearUndo();
						Singleton<GUtility>.Me.PProgress.GamePlayed++;
						
						if(Singleton<GUtility>.Me.PProgress.GamePlayed >= 250)
						{
							Singleton<AchievementManager>.Me.FindReportAchievement("CellTrap_Achievement_HexMaster");
						}
						if(Singleton<GUtility>.Me.PProgress.GamePlayed >= 50)
						{
							Singleton<AchievementManager>.Me.FindReportAchievement("CellTrap_Achievement_Addicted");
						}
						MyDebug.Log("Reset and start with new data");
						// A new game places FirstGenNumber values at once; FillGrid(0) also draws
						// the next batch before checking merges.
						yield return StartCoroutine(GetRand(Singleton<GUtility>.Me.CurEMode.FirstGenNumber, false));
						yield return StartCoroutine(FillGrid(0));
					}
					else
					{
						MyDebug.Log("data filed and start with old one");
						if(Singleton<GUtility>.Me.CurPMode.Score > 0)
						{
							Singleton<GUtility>.Me.Score = Singleton<GUtility>.Me.CurPMode.Score;
						}
						// A resumed board has no pending batch, so one is drawn at the size
						// GenMatch gives for the current free cells.
						yield return StartCoroutine(GetRand(GenMatch));
					}
					MyDebug.Log("Seting score");
					Singleton<MenuOptions>.Me.SetScore();
					// Power and undo prices are raised to at least half the base price, so the
					// doubled charge never falls below the base.
					if(Singleton<GUtility>.Me.CurPMode.LastPowerCost < Singleton<GUtility>.Me.CurEMode.PowerCost/2)
					{
						Singleton<GUtility>.Me.CurPMode.LastPowerCost = Singleton<GUtility>.Me.CurEMode.PowerCost/2;
					}
					if(Singleton<GUtility>.Me.CurPMode.LastUndoCost < Singleton<GUtility>.Me.CurEMode.UndoCost/2)
					{
						Singleton<GUtility>.Me.CurPMode.LastUndoCost = Singleton<GUtility>.Me.CurEMode.UndoCost/2;
					}		
					Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
					
					Singleton<MenuOptions>.Me.InRegularMenu();
					Singleton<GUtility>.Me.CurMenu = Menus.GamePlay;
				}
			}

			// Unlocks input and timers only after every setup branch is done, then persists
			// progress.
			UndoButtonObj.SetDisable(Singleton<GUtility>.Me.CurPMode.Undos.Count < 2);
			IsMoving = false;
			TimerPause(false);
			GameEngine.CurrentLayer = "Game Play";
			Singleton<GUtility>.Me.SavePProgres();
			Singleton<GUtility>.Me.UpdateReplyKitTick();
			Singleton<GUtility>.Me.UpdateReplyKitIndicator();

			// Shows an interstitial at game start in single player when the remote parameter reads
			// "true" in any letter case.
			string data = Singleton<GUtility>.Me.GetValvitixRemoteParameter("GAME_AD_ON_START_GAMEPLAY");
			if(!string.IsNullOrEmpty(data))
			{
				if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
				{
					if(data.ToUpper() == "TRUE")
					{
						Singleton<GUtility>.Me.ShowInterstitial();
					}
				}
			}

			yield return new WaitForSeconds(0.5f);

			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer == false && Singleton<GUtility>.Me.IsValvitixBannerGamePlayOn())
			{
				PluginManager.ShowBannerWithVariant("GAME",BannerPosition.bottom_center);
				MyDebug.Log("Show Banner Variant: GAME");
			}
			else
			{
				MyDebug.Log("Banner is not On from PM");
			}
		}
		
		private void ClearGame()
		{
		// Resets the input layer, destroys every tile object, and drops the model and all
		// selection, path and pending state, so CreateBoard starts from nothing.
		GameEngine.CurrentLayer = "Base";
			if(_gameBoard != null)
			{
				for(int x = 0; x < width; x++)
				{
					for(int y = 0; y < height; y++)
					{
						if(_gameBoard[x, y] != null)
						{
							Destroy(_gameBoard[x, y]);
							_gameBoard[x, y] = null;
						}
					}
				}
			}
			isNoEnoughEmptyCell = false;
			OffSelectedTile();
			//redundant saftality
			_game = null;
			_gameBoard = null;
			
			GamePieces = new List<Model.GamePiece>();
			
			nextCells = new List<RandValueInfo>();
			
			numberMovePath = new List<Vector3>();
			
			startTile = null;
			destinationTile = null;
		}
		
		private void CreateBoard()
		{
			// Board width/height from game complexity
			OffSelectedTile();
			// The model is created first, because each tile object binds to its model tile inside
			// the loop.
			_game = new Model.Game(width, height);
			//Initialize all the tile
			_gameBoard = new GameObject[width, height];
			
			for(int x = 0; x < width; x++)
			{
				for(int y = 0; y < height; y++)
				{
					// Each instance is named with its grid coordinates, parented under Parrent,
					// and placed by GetWorldCoordinates with z 0.
					GameObject tile = (GameObject)Instantiate(Tile);
					tile.SetActive (true);
					tile.name = string.Format("Hexagon [{0},{1}]", x, y);
					_gameBoard[x, y] = tile;
				
					Transform tileTransform = tile.transform;
					tileTransform.parent = Parrent;
					tileTransform.localPosition = GetWorldCoordinates(x, y,0);
					
					
					//Initial value for tile of game
					Transform cylinder = tileTransform.Find("Cylinder");

					// The TileBehaviour sits on the "Cylinder" child of the prefab. Each one is
					// bound to its model tile and starts free with value 0.
					TileBehaviour tb = cylinder.GetComponent<TileBehaviour>();
					
					tb.Tile = _game.GameBoard[x, y];
					tb.Tile.Status = Model.TileStatus.Free;
					
          tb.SetText(0, false);
				}
			}
		}
		
		private IEnumerator GetRand(int noToGet, bool isPrint = true)
		{
			List<int> pidfounded = new List<int>();
			
			// In multiplayer only the turn owner generates values, or either side in bot play. The
			// other side receives them through the RandomGenrate event.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && !IsTurn && !Singleton<GUtility>.Me.IsBotPlay)
			{
				MyDebug.Log("Not turn Get Rand out");
				yield break;
			}	
			// With no free cell, single player may offer the end-of-game power screen; otherwise
			// the game ends as BoardFill. After a power bought from that screen, the
			// gameReturnAfterPowerUpsScreen flag lets this call proceed once.
			int avTilesCount = _game.AvailableTiles.ToList().Count;
			if(avTilesCount <= 0 && !gameReturnAfterPowerUpsScreen)
			{
				if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer 
				   && !Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover) 
				   && Singleton<GUtility>.Me.IsEndScreenPowerUpPopupAllow())
				{
					Singleton<ScreenPowerUps>.Me.ShowScreen();
					yield break;
				}
				StartCoroutine(GameOver(true, GameOverReason.BoardFill));
				yield break;
			}
			gameReturnAfterPowerUpsScreen = false;
			
			// The preview fades out for 0.2 s before its text is replaced.
			if(isPrint)
			{
			  iTween.ColorTo(NextVals.gameObject, iTween.Hash("a", 0, "time", 0.2f));
        yield return StartCoroutine(GameEngine.Wait(0.2f));

			}
			
			// At 10 free cells or fewer the power icon pumps and ripples. The iTween component
			// check keeps an icon that is already pumping from restarting.
			if(avTilesCount <= 10 && PowerIcon.GetComponent<iTween>() == null)
			{
        Singleton<GUtility>.Me.StartPumpObject(PowerIcon);
				StartHexRipples(PowerIcon);
			}
			
			else if(avTilesCount > 10)
			{
        Singleton<GUtility>.Me.StopPumpObject(PowerIcon);
				StopHexRipples();
			}
			
			// The power help popup appears once per mode, and only after more than one batch has
			// been generated.
			if(avTilesCount <= 10 && !Singleton<GUtility>.Me.CurPMode.IsPowerHelpShown && firstRand > 1)
			{
				StartCoroutine(ShowPowerHelp());
			}
			
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				// When cells belong to players, ownership for the batch is drawn first. Range(5,7)
				// yields 5 or 6, and draws continue until one side reaches half the batch, with
				// the rest going to the other side. For a batch of 4 (half 2), the draws Player1,
				// Player1 stop the loop and the remaining two go to Player2.
				if(Singleton<GUtility>.Me.CurEMode.MPCellToAccess == CellAccess.OwnCell 
					|| Singleton<GUtility>.Me.CurEMode.IsDifferantColor)
				{
				int pid = noToGet/2;
				int	pid1set = 0;
				int pid2set = 0;
				MyDebug.LogWarning("each player cell is: " + pid);
					while(true)
					{
						int ctype = UnityEngine.Random.Range(5, 7);
						if(ctype == (int)Model.TileStatus.Player1)
						{
			 				pid1set++;
			 			}
			 			else
			 			{
							pid2set++;
			 			}
			 			pidfounded.Add(ctype);
			 			
						if(pid1set >= pid || pid2set >= pid)
						{
							break;
						}
					}

					int ctype2 = pid1set >= pid ? (int)Model.TileStatus.Player2 : (int)Model.TileStatus.Player1;
					int rmaincells = noToGet - pidfounded.Count;
					for(int i = 0; i < rmaincells; i++)
					{
			 			pidfounded.Add(ctype2);
					}
				}
			}
			
			nextCells = new List<RandValueInfo>();
			lastGenNoCount = noToGet;
			NextVals.text = String.Empty;
	
			// For each value, random ValueGen entries are retried until one passes. The loop ends
			// only when some generating entry both differs from lastGen and passes the gating
			// test.
			for (int i = 0; i < noToGet; i++)
			{
				while (true)
				{
					int rndIndex = UnityEngine.Random.Range(0, Singleton<GUtility>.Me.CurEMode.ValueGen.Count);
					if (!Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].IsGentrate)
					{
						continue;
					}
					int rndValue = Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].Value;
					
					//Pervent same near two number generation
					if(rndValue == lastGen)
					{
						continue;
					}
					
					// Ungated entries (MinEmptyTileToGen 0 or less) always pass and bump the
					// counter.
					if(Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen <= 0)
					{
						ratio16_32Count++;
					}
					else
					{
						// A gated entry passes only when free cells are at most MinEmptyTileToGen
						// and the counter has reached MinTileBeforeThis. For example, with limits
						// 20 and 5, 15 free cells and a count of 5, it passes and the count
						// resets; with 25 free cells it is skipped.
						if((Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen > 0
							&& Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen < _game.AvailableTiles.Count())
				   			|| (Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen > 0
				    		&& ratio16_32Count < Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinTileBeforeThis))
						{
							continue;
						}
						else if(Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinEmptyTileToGen > 0
							&& ratio16_32Count >= Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].MinTileBeforeThis)
						{
							ratio16_32Count = 0;
						}
					}
					
					lastGen = rndValue;
					
					
					int status;
					if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
					{
						if(Singleton<GUtility>.Me.CurEMode.MPCellToAccess == CellAccess.OwnCell
					   		|| Singleton<GUtility>.Me.CurEMode.IsDifferantColor)
						{
							// Ownership comes from the pre-drawn list. Player2 values take their
							// display key from the entry half the list further on; for example,
							// with 12 entries index 3 becomes 9, while Fill keeps the originally
							// drawn value.
							status = pidfounded[i];
							
							if(status == (int)Model.TileStatus.Player2)
							{
								rndIndex += Singleton<GUtility>.Me.CurEMode.ValueGen.Count/2; 
							}
						}
						else
						{
							status = (int)Model.TileStatus.Filled;
						}
					}
					else
					{
						status = (int)Model.TileStatus.Filled;
					}
					

					nextCells.Add(new RandValueInfo{Fill = rndValue, Status = status, 
            Index = rndIndex, BFontKey = Singleton<GUtility>.Me.CurEMode.ValueGen[rndIndex].BFValue});
					break;
				}
			}

			// Resume and first-fill calls pass false and skip the preview and its fade-in.
			if(isPrint)
			{
				PrintNextCells(nextCells);
        iTween.ColorTo(NextVals.gameObject, iTween.Hash("a", 1, "time", 0.2f));
			}

			// In multiplayer a 2 s pause follows the draw when the mover's HoldValue is at most 1;
			// the local side skips it before the first turn hand-off.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				if(IsTurn && Singleton<BoardBehaviour>.Me.TurnMine.HoldValue <= 1 && !firstAck)
				{
					yield return StartCoroutine(GameEngine.Wait(2f));
				}
				else if(Singleton<GUtility>.Me.IsBotPlay && IsBotTurn && Singleton<BoardBehaviour>.Me.TurnUser2nd.HoldValue <= 1)
				{
					yield return StartCoroutine(GameEngine.Wait(2f));
				}
			}
			
			firstRand++;
			
			// The full batch is sent as JSON, so the other side's preview and FillAt use the same
			// values and ownership.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && !Singleton<GUtility>.Me.IsBotPlay)
			{
				Hashtable ht = new Hashtable();
			 
			 	ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
				ht.Add("numbers", Json.encode(nextCells));
				Singleton<PhotonClient>.Me.SendData(GameEvents.RandomGenrate, ht);
			}
		}
		
		/// <summary>
		/// Builds the preview from each pending entry's BFValue glyph string, looked up through the
		/// stored index.
		/// </summary>
		private void PrintNextCells(List<RandValueInfo> cells)
		{
			NextVals.text = string.Empty;
			
			foreach(RandValueInfo cell in cells)
			{
				NextVals.text += Singleton<GUtility>.Me.CurEMode.ValueGen[cell.Index].BFValue;
			}
		}
		
		private IEnumerator FillGrid(float waitTime)
		{	
			// While a fill that is short of cells is still running, any further FillGrid call
			// returns immediately.
			if(isNoEnoughEmptyCell)
			{
				yield break;
			}

			  List<TileBehaviour> justFiledTBs = new List<TileBehaviour>();
			int rndValCount = nextCells.Count;
			int avTilesCount = _game.AvailableTiles.ToList().Count;
			// If pending values outnumber free cells, each placement is merge-checked right away,
			// so merges can free cells for the rest. For example, with 3 pending and 2 free, the
			// third value finds a cell only if one of the first two merged.
			if(rndValCount > avTilesCount)
			{
				isNoEnoughEmptyCell = true;
			}
			else
			{
				isNoEnoughEmptyCell = false;
			}

			for(int curRCell = 0; curRCell < rndValCount; curRCell++)
			{
				// A null open tile means the board is full mid-batch. Single player may offer the
				// power screen; otherwise the game ends as BoardFill.
				Model.Tile eT = _game.GetRandOpenTile;
				if(eT == null)
				{
					if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer 
				   && !Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover) 
				   && Singleton<GUtility>.Me.IsEndScreenPowerUpPopupAllow())
					{
						Singleton<ScreenPowerUps>.Me.ShowScreen();
						yield break;
					}
				  StartCoroutine(GameOver(true, GameOverReason.BoardFill));
				  yield break;
				}
				TileBehaviour tb = GetTileBehaviour(eT.X, eT.Y);
				
				// Every placement takes the front pending entry's status and value, then removes
				// that entry.
				tb.Tile.Status = (Model.TileStatus)nextCells[0].Status;
        tb.SetText(nextCells[0].Fill, true);

				// Each placement is sent with its coordinates and batch index, so the other side
				// places the same value in the same cell through FillAt.
				if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && !Singleton<GUtility>.Me.IsBotPlay)
				{
					ValueFillAt vfa = new ValueFillAt
					{
						X = eT.X,
						Y = eT.Y,
						RandCellIndex = curRCell,
						Value = nextCells[0].Fill
					};
					
				    Hashtable ht = new Hashtable();
			 	
			 	ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
				    ht.Add("pos", Json.encode(vfa));
				
					Singleton<PhotonClient>.Me.SendData(GameEvents.RandomPlace, ht);
				}
			
				nextCells.RemoveAt(0);
				// With enough cells, placements are collected and merge-checked after the whole
				// batch; otherwise the check runs right after each one.
				if(!isNoEnoughEmptyCell)
				{
					justFiledTBs.Add(tb);
				}
				else if(tb.CurrentValue > 0)
				{
					yield return StartCoroutine(CellJointCountCombinationCheck(tb, true, true));
					if(curRCell < rndValCount - 1)
					{
						yield return StartCoroutine(GameEngine.Wait(waitTime));
					}
				}
				
				// Single player spaces placements by waitTime; multiplayer places them back to
				// back.
				if(curRCell < rndValCount - 1 && !Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
				{
					yield return StartCoroutine(GameEngine.Wait(waitTime));
				}
		  }
		  
		  if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
      {
				if(IsTurn && Singleton<BoardBehaviour>.Me.TurnMine.HoldValue <= 1 && waitTime > 0)
				{
					yield return StartCoroutine(GameEngine.Wait(0.5f));
				}
					else if(Singleton<GUtility>.Me.IsBotPlay && IsBotTurn && Singleton<BoardBehaviour>.Me.TurnUser2nd.HoldValue <= 1 && waitTime > 0)
				{
					yield return StartCoroutine(GameEngine.Wait(0.5f));
      	}
		  }

			// The first fill of a game (waitTime 0) draws the next batch before the merge checks;
			// turn fills draw it after them, at the size GenMatch gives for the board the merges
			// leave.
			if(waitTime <= 0)
			{
				yield return StartCoroutine(GetRand(GenMatch));
			}

			// Auto merge checks run per placed cell, 12% of waitTime apart. They do not trigger
			// spawning or saving themselves.
			for(int ic = 0; ic < justFiledTBs.Count; ic++)
			{
				if(justFiledTBs[ic].CurrentValue > 0)
				{
					yield return StartCoroutine(CellJointCountCombinationCheck(justFiledTBs[ic], true, true));

					if(ic < justFiledTBs.Count - 1)
					{
						yield return StartCoroutine(GameEngine.Wait(waitTime*0.12f));
					}
				}
			}
			// Clears the short-of-cells flag so the next FillGrid can run; the board is saved once
			// every check has finished.
			isNoEnoughEmptyCell = false;

			if(waitTime > 0)
			{
				yield return StartCoroutine(GetRand(GenMatch));
			}

		  //Save data onto local sotrage
		  GenData2Save();
		}
		
		
		private void DrawPath(IEnumerable path, bool isMPEvent )
		{
			// A null path means the destination cannot be reached. The move is rejected with a
			// sound, camera shake, the block message and the block animation. In the tutorial, the
			// next step follows at once.
			if (path == null)
			{
				Singleton<SFX>.Me.AudioPlaySFX(4);
				
				ShakeCams.ToList().ForEach(o => o.Shake());
        StartCoroutine(ShowBlockMessage());
        StartCoroutine(ShowBlockEffect());
				
				if(Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
				{
				    Invoke ("TutorialStep", 0f);
				}
				return;
			}

			// The destination cell loops its colour toward the start cell's colour while the value
			// travels.
			iTween.ColorTo(destinationTile.cell.gameObject, iTween.Hash("color", startTile.cell.color,
				"time", 0.35f, "easeType", iTween.EaseType.easeOutBounce, "loopType", iTween.LoopType.loop));
			
			numberMovePath = new List<Vector3>();
			
			IEnumerator iEnumerator = path.GetEnumerator();
			while (iEnumerator.MoveNext())
			{
				Model.Tile tile = (Model.Tile)iEnumerator.Current;
				
				CreatePathArray(tile);
			}

			// The duration argument is the point count; AnimateMove turns it into seconds.
			StartCoroutine(AnimateMove(numberMovePath.Count, numberMovePath, isMPEvent));
		}

    private IEnumerator ShowBlockMessage()
    {
		// The message is centred on the mode's camera position at z -5 so it draws in front of the
		// board.
		Vector3 vc = Singleton<GUtility>.Me.CurEMode.CamPosi;
		BlockMsgBottomParGObj.transform.localPosition = 
			new Vector3(vc.x, vc.y, -5);
			ttFadeTempColor = BlockMsgBottom.color;
				ttFadeTempColor.a = 0f;
					BlockMsgBottom.color = ttFadeTempColor;
      BlockMsgTopParGObj.SetActive(true);
      BlockMsgBottomParGObj.SetActive(true);

      // Waits a frame before refreshing the translation and another before fading the text in, so
      // the localized text is laid out while invisible. It stays 2 s in the tutorial and 1 s
      // otherwise.
      yield return new WaitForEndOfFrame();
      BlockMsgBottomTT.Refresh();

      yield return new WaitForEndOfFrame();
      Singleton<GUtility>.Me.Fade(BlockMsgBottom.gameObject, 1f, 0.1f);
      if (Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
      {
        yield return StartCoroutine(GameEngine.Wait(2f));
      }
      else
      {
        yield return StartCoroutine(GameEngine.Wait(1f));
      }
      BlockMsgTopParGObj.SetActive(false);
      BlockMsgBottomParGObj.SetActive(false);
    }
		
		private void CreatePathArray(Model.SpacialObject tile)
		{
			// A null tile in the route gets the same block sound and shake and adds no point.
			if (tile == null)
			{
				Singleton<SFX>.Me.AudioPlaySFX(4);
				ShakeCams.ToList().ForEach(o => o.Shake());
				
				return;
			}

			// z 1 becomes -1 in GetWorldCoordinates, so the moving copy travels in front of the
			// tiles.
			numberMovePath.Add(GetWorldCoordinates(tile.Location.X, tile.Location.Y, 1));
		}
		
		private IEnumerator AnimateMove(float noMoveDuration, List<Vector3> path, bool isMPEvent)
		{
			// Locks input and pauses turn timers until the value lands and any merge chain
			// finishes.
			IsMoving = true;
			
			//let animation move when timer is working
			TimerPause(true);

			// 0.09 s per route point; for example, a 6-point route takes 0.54 s.
			noMoveDuration *= 0.09f;
			
			// A floating copy carries the value along the route while the start cell is cleared
			// immediately.
			GameObject tmpAniObj = GetMoveObj(startTile);

			int val = 0;
			int.TryParse(startTile.TextM.text, out val);
			
			// The start's value and status are read before the start cell is cleared, then given
			// to the destination when the copy lands.
			sTileStatus = startTile.Tile.Status;
			startTile.SetText(0, false);
			
			// Reversed in place, so the copy travels the route points in the opposite order to how
			// DrawPath collected them.
			path.Reverse();
			
			aSource.clip = NumberMoveSound;
			aSource.Play();
			iTween.MoveTo(tmpAniObj , iTween.Hash("path", path.ToArray(), "time", noMoveDuration, "easeType", iTween.EaseType.linear));
			
			yield return StartCoroutine(GameEngine.Wait(noMoveDuration));
			
			destinationTile.Tile.Status = sTileStatus;
			destinationTile.SetText(val, false);
		
			
			PrefabsFactory.Destroy(tmpAniObj, 0.01f);
			
			//Do following calls accordingly
            if((!Singleton<GUtility>.Me.PProgress.IsTutorial && !Singleton<GUtility>.Me.IsTutorailFromOption) || tutCurStep > 1)
			{
				// Merges are checked only for isMPEvent moves, and during the tutorial only after
				// step 1. Clicks replayed from ClickOnTile pass false, so the receiving side only
				// animates the move and waits for the mover's TileMerge event.
				if(isMPEvent)
				{
					yield return StartCoroutine(CellJointCountCombinationCheck(destinationTile, isMPEvent));
				}
			}
			
			TimerPause(false);
			
			IsMoving = false;
		
			// In turn-on-move modes, the local player's move ends their turn once the move and its
			// merges have completed.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && IsTurn)
			{
				if(Singleton<GUtility>.Me.CurEMode.ChangeTurnOn == MPTurnChnage.OnMove 
					|| Singleton<GUtility>.Me.CurEMode.ChangeTurnOn == MPTurnChnage.OnTimeNMove)
				{
					StartCoroutine(ChangeTurn());
				}
			}

			// In the tutorial, each finished move advances to the next step.
			if(Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
			{
				MyDebug.Log("Animate complate");
				TutorialStep();
			}
		}
		#endregion
		
		//Move Obj creation
		public GameObject GetMoveObj(TileBehaviour tb)
		{
			// Builds a floating copy of a cell's value: same font and text, colours from the
			// cell's info, character size for the value, and its own material copy. The trail is
			// cleared so it does not draw a streak from the copy's previous position.
			GameObject tmpAniObj = Singleton<GUtility>.Me.GetMoveObj(tb.transform.position);
			tmpAniObj.SetActive(true);

			TextMesh thtxtm = tmpAniObj.GetComponentInChildren<TextMesh>();
			thtxtm.font = tb.TextM.font;
			thtxtm.color = tb.CellCInfo.BG;

			ColorInfo cellColor = tb.GetCellColor(tb.CurrentValue);
				thtxtm.characterSize = cellColor.CharacterSize;

			thtxtm.GetComponent<Renderer>().material = new Material(tb.TextM.GetComponent<Renderer>().material);

			thtxtm.text = tb.TextM.text;
			
			TrailRenderer tr = tmpAniObj.GetComponentInChildren<TrailRenderer>();
				tr.material.color = tb.CellCInfo.CellShadow;
				tr.Clear();
			return tmpAniObj;
		}
		
		private IEnumerator CellJointCountCombinationCheck(TileBehaviour tb, bool isMPEvent, bool autocheck = false)
		{
			
			// The searched cell is marked visited first, so the matched list holds only the other
			// cells in the group.
			vistedCJCCC = new List<string>{tb.Tile.ToString()};
			
			List<TileBehaviour> cellCombiCheckMatchedTBs = new List<TileBehaviour>();
			
			GetJointMatch(tb, ref vistedCJCCC, ref cellCombiCheckMatchedTBs);
			
			// Three matches plus the searched cell make a group of four. Undo is cleared because
			// the score is about to change.
			if (cellCombiCheckMatchedTBs.Count >= 3)
			{	
				//clears the last undo for score changes
				ClearUndo();
				
				// MeargeScore calls back here on the merged cell with autocheck true, so chains of
				// merges resolve before the caller continues.
				yield return StartCoroutine(MeargeScore(cellCombiCheckMatchedTBs, tb,  isMPEvent));
				
				//checked for complied  placed causes un enough tile to generate
				//for auto calls to check combi it is not needed
				if(!autocheck)
				{
					//Solution of when num generates with less no of tile
					if(GenMatch != lastGenNoCount && !Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
					{
						// After a player's merge frees cells, a pending batch of the wrong size is
						// regenerated to match GenMatch.
						StartCoroutine(GetRand(GenMatch));
					}
					
					GenData2Save();
				}
			}
			else
			{
				// Without a merge, a player's move spawns the next batch: always in single player,
				// and in multiplayer only when the mode is active and spawning is automatic. Auto
				// checks from FillGrid and merge chains never spawn.
				if(!autocheck)
				{
					if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
					{
						yield return StartCoroutine(FillGrid(0.06f));
					}
					else if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
					{
						if(Singleton<GUtility>.Me.CurEMode.IsModeActive)
						{
							if(Singleton<GUtility>.Me.CurEMode.MPNewCell == NewCellSpawn.Auto)
							{
								yield return StartCoroutine(FillGrid(0.06f));
							}
						}
					}
				}
			}
		}
		
		//Get the joint combnations to marage 
		private void GetJointMatch(TileBehaviour tb, ref List<string> vistedTGJM, ref  List<TileBehaviour> matched)
		{
			List<Model.Tile> neighbours = new List<Model.Tile>();
			// Single player joins any filled neighbour. Multiplayer joins any filled neighbour or
			// only owned ones, depending on MPCellToMearge; for any other setting the list stays
			// empty and nothing matches.
			if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				neighbours = tb.Tile.FilledAnyNeighbours.ToList();
			}
			else if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				if(Singleton<GUtility>.Me.CurEMode.MPCellToMearge == CellAccess.AnyCell)
				{
					neighbours = tb.Tile.FilledAnyNeighbours.ToList();
				}
				else if(Singleton<GUtility>.Me.CurEMode.MPCellToMearge == CellAccess.OwnCell)
				{
					neighbours = tb.Tile.FilledNeighbours.ToList();
				}
			}
			
			if(neighbours.Count <= 0)
			{
				return;
			}
			
			// Depth-first flood over equal values, with visited keys shared across the whole
			// recursion. A straight line of four 2s starting at tb visits and matches the three
			// others.
			foreach (Model.Tile neighbour in neighbours)
			{
			  if(vistedTGJM.Contains(neighbour.ToString()))
			     continue;
			  else
			       vistedTGJM.Add(neighbour.ToString());
				
				TileBehaviour ntb = GetTileBehaviour(neighbour.X, neighbour.Y);
				
				if (ntb.CurrentValue == (tb.CurrentValue))
				{
					matched.Add(ntb);
					GetJointMatch(ntb, ref vistedTGJM, ref matched);
				}
			}
			
		}
		
		//marge dsplay
		private IEnumerator MeargeScore(List<TileBehaviour> matchTiles, TileBehaviour destTB,
			bool isMPEvent, bool isAutoMrg = false)
		{	
			// One floating copy is made per matched cell. The first three fly to the destination,
			// and any extras pulse on the HUD camera for the bonus effect. Every matched cell is
			// cleared, while the destination keeps its value until the result is written.
			List<GameObject> mrgAniGOs = new List<GameObject>();
			//Animating moving tiles
			for(int i = 0;i < matchTiles.Count;i++)
			{
				GameObject tmpAniGO = GetMoveObj(matchTiles[i]);
				tmpAniGO.name = tmpAniGO.name + "_" + i;
				mrgAniGOs.Add(tmpAniGO);
				
				if (i < 3)
				{
				
					iTween.MoveTo(tmpAniGO, iTween.Hash("position", destTB.transform.position, "time",
					                                   	0.2f, "easeType", iTween.EaseType.linear));
				}
				else
				{
					iTween.ScaleTo(tmpAniGO, iTween.Hash("x", 1.3f, "y", 1.3f, "time",
					                                     0.15f, "looptype", iTween.LoopType.pingPong,
					                                     "easeType", iTween.EaseType.linear, "ignoretimescale", true, "islocal" , true));
				
					Singleton<GUtility>.Me.ChangeCam(tmpAniGO, GPCam, HUDCam);
				}
				
				//set value 0 of dest tile
				matchTiles[i].SetText(0, false);
			}
			//playsound
			if(!isAutoMrg)
			{
				Singleton<SFX>.Me.AudioPlaySFX(1);
			}
			else
			{
				Singleton<SFX>.Me.AudioPlaySFX(1);
			}
			
			// Waits for the three fly-in tweens to finish before their copies are removed.
			if(mrgAniGOs.Count > 0)
			{
				yield return StartCoroutine(GameEngine.Wait(0.16f));
			}
			// Extra cells beyond three are the bonus count: a group of six (five matched) gives 2
			// extras.
			int extScor = 0;
			
			extScor = matchTiles.Count - 3;
			
			//destroy extra animObj
			for(int i = 0; i < 3; i++)
			{
				// Removes the first three copies. This needs at least three matched cells, which
				// both the local check and the TileMerge handler ensure.
				PrefabsFactory.Destroy(mrgAniGOs[0]);
				mrgAniGOs.RemoveAt(0);	
			}

			if(isAutoMrg && Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				yield return StartCoroutine(GameEngine.Wait(0.3f));
			}
			
			//setting score
			int mValue = destTB.CurrentValue;
			
			// The score effect starts from the cell's parent position, the hexagon's centre.
			tilePos = destTB.transform.parent.position;
			
			//cal bonus
			combi = 0;		
			
			// The merged cell becomes four times the value; for example, four 8s become one 32.
			// SetText's return value marks a bonus value and adds a 1 s pause later.
			combi = mValue * 4;
		
			//set the result
			bool isBonus = destTB.SetText(combi, false);
			
			// In multiplayer the score flies to the mover's label: the local label on the local
			// turn, otherwise the opponent's.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				//setting score
				Vector3 destPos = IsTurn ? ScoreMine.transform.position : ScoreUser2nd.transform.position;
				//for animatin of my multiply score
				StartCoroutine(ScoreEffect(destPos, tilePos, combi, destTB.TextM.color));
			}
			
			
			// Only the side that made the merge checks achievements and sends TileMerge with the
			// destination, its status, the matched cells and the auto flag.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && isMPEvent)
			{
				//Achievement check
				if(IsTurn)
				{
					Singleton<AchievementManager>.Me.CheckAchievement(combi, AchievementType.Combination, Singleton<GUtility>.Me.CurPMode.ModeName);
				}
				
				//Send the meage info to another payer
				if(!Singleton<GUtility>.Me.IsBotPlay)
				{
					MyVec destTile = new MyVec{X = destTB.Tile.X,Y = destTB.Tile.Y};
        
					List<ValueFillAt> joint = new List<ValueFillAt>();
					matchTiles.ForEach(o => joint.Add(new ValueFillAt {X = o.Tile.X, Y = o.Tile.Y}));
					
					string jsonData = Json.encode(joint);
					
					Hashtable ht = new Hashtable();
			 	
			 	ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
				
				  ht.Add("dest", destTile.ToJson());
				  ht.Add("st", (int)destTB.Tile.Status);
				  ht.Add("mtiles", jsonData);
				 	ht.Add("autom", isAutoMrg.ToString().ToLower());
				
					Singleton<PhotonClient>.Me.SendData(GameEvents.TileMerge, ht);
				}
			}
			else if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				Singleton<AchievementManager>.Me.CheckAchievement(combi, AchievementType.Combination,
        	Singleton<GUtility>.Me.CurPMode.ModeName);
			}
			
			
			// Score is added only on the side that performed the merge and never in the tutorial;
			// merges replayed from TileMerge pass false.
			if(!Singleton<GUtility>.Me.PProgress.IsTutorial && !Singleton<GUtility>.Me.IsTutorailFromOption && isMPEvent)
			{
				//filling extra
				Singleton<MenuOptions>.Me.AddInScore(combi, destTB.Tile.Status);	
			}
			
			if(mrgAniGOs.Count > 0)
			{
				yield return StartCoroutine(GameEngine.Wait(0.12f));
			}
			// Bonus cells add more score through ExtraTileSocreEffect: for four 8s plus two
			// extras, 32 on the cell and 8 and 16 in bonuses, 56 in all.
			if(extScor > 0)
			{
				yield return StartCoroutine(ExtraTileSocreEffect(mValue, mrgAniGOs, isMPEvent, destTB.Tile.Status));
			}
			
			//wait to view setted vaue of dest tile
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && isMPEvent)
			{
				// In multiplayer the merged value stays visible for 0.5 s when the mover's
				// HoldValue is at most 1.
				if(IsTurn && Singleton<BoardBehaviour>.Me.TurnMine.HoldValue <= 1)
				{
					yield return StartCoroutine(GameEngine.Wait(0.5f));
				}
				else if(Singleton<GUtility>.Me.IsBotPlay && IsBotTurn && Singleton<BoardBehaviour>.Me.TurnUser2nd.HoldValue <= 1)
				{
					yield return StartCoroutine(GameEngine.Wait(0.5f));
				}
			}
			
			if(isBonus)
			{
			  yield return StartCoroutine(GameEngine.Wait(1f));
			}
	
			//combination check on combined tile
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && isMPEvent)
			{
				// The merged cell is checked again, so a new value that joins equal neighbours
				// merges in turn. Replayed multiplayer merges skip this because the mover sends
				// each follow-up merge.
				yield return StartCoroutine(CellJointCountCombinationCheck(destTB, isMPEvent, true));
			}
			else if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				yield return StartCoroutine(CellJointCountCombinationCheck(destTB, isMPEvent, true));
			}
			
		}
		
		//animation of score
		private IEnumerator ScoreEffect(Vector3 destPos, Vector3 startPos, int value, Color txtcolor)
		{
			// Floats the gained score from the merged cell to the score label on the HUD camera,
			// then bursts particles there. Single player uses a 0.5 s tween and a 0.25 s wait;
			// multiplayer halves both.
			GameObject tmpTxtAniObj = Singleton<GUtility>.Me.GetMoveObj(startPos);
			
			// Lifts the start toward the camera by one unit and the end by half a unit, so the
			// text draws over the board and under the label.
			startPos.z--;
			destPos.z -= 0.5f;
				
			tmpTxtAniObj.transform.position = startPos;
			
			TextMesh animText = tmpTxtAniObj.GetComponentInChildren<TextMesh>();
				animText.text = value.ToString();
				animText.color = txtcolor;
				
			Singleton<GUtility>.Me.ChangeCam(tmpTxtAniObj, Singleton<BoardBehaviour>.Me.GPCam, Singleton<BoardBehaviour>.Me.HUDCam);
			
			float waitTime = 0;
			if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				iTween.MoveTo(tmpTxtAniObj, iTween.Hash("x",destPos.x, "y", destPos.y, "islocal", true,
				                                        "time",0.5f, "easetype", iTween.EaseType.linear));
				waitTime = 0.25f;
				
			}
			else
			{
				iTween.MoveTo(tmpTxtAniObj, iTween.Hash("x", destPos.x, "y",destPos.y, "islocal", true,
				                                        "time", 0.25f, "easetype", iTween.EaseType.linear));
				waitTime = 0.12f;
			}
			
			Singleton<SFX>.Me.AudioPlaySFX(5);
			
			yield return StartCoroutine(GameEngine.Wait(waitTime));
			
			Singleton<GUtility>.Me.CreateScoreParticle(destPos);
			PrefabsFactory.Destroy(tmpTxtAniObj);	
		}
		
		//animation for extra score
		private IEnumerator ExtraTileSocreEffect(int value, IList<GameObject> extAnimGOs,
			bool isMPEvent, Model.TileStatus st)
		{
			// Bonus multipliers run 1, 2, then 4 for every further extra; with value 8 and three
			// extras, the bonuses are 8, 16 and 32. Each copy grows, shows its bonus and turns to
			// smoke 0.15 s later.
			int extAnimObjCount = extAnimGOs.Count;
			for(int i = 0; i < extAnimObjCount; i++)
			{
				//checking if anim is null
				if(extAnimGOs[i] != null)
				{
					iTween.Stop(extAnimGOs[i]);
				}
				
				// The null check covers only the tween stop; the text lookup below still expects
				// every entry to exist.
				TextMesh t = extAnimGOs[i].GetComponentInChildren<TextMesh>();
				
				int multip = 0;
				
				//For five multiplication
				if (i == 0)
				{
					multip = 1;
				}
				
				//For six multiplication
				if (i == 1)
				{
					multip = 2;
				}
				
				//rest are multiplied by four
				if (i >= 2)
				{
					multip = 4;
				}
				
				t.text = ((value * multip)).ToString();
				
				if(!Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
				{
					iTween.ScaleTo(extAnimGOs[i], iTween.Hash("x", 5f, "y", 5f, "time", 0.5f, "easeType", iTween.EaseType.linear,  "ignoretimescale", true, "islocal" , true));
  				iTween.MoveTo(extAnimGOs[i], iTween.Hash("z", -2f, "time", 0.25f, "easeType", iTween.EaseType.linear,  "ignoretimescale", true, "islocal" , true));
				}
				else
				{
					iTween.ScaleTo(extAnimGOs[i], iTween.Hash("x", 5f, "y", 5f, "time", 0.25f, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "islocal" , true));
  				iTween.MoveTo(extAnimGOs[i], iTween.Hash("z", -2f, "time", 0.12f, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "islocal" , true));
				}
				
				yield return new WaitForEndOfFrame();
				
				//creating smoke Effect
				Singleton<GUtility>.Me.CreateSmokeParticle(t.transform);
				
				yield return StartCoroutine(GameEngine.Wait(0.15f));
				
				PrefabsFactory.Destroy(extAnimGOs[i]);
				
				// Bonus score is added only by the side that made the merge, matching MeargeScore.
				if(isMPEvent)
				{
					Singleton<MenuOptions>.Me.AddInScore(value * multip, st);
				}
			}
			
			// Empties the caller's list, since every copy in it has been destroyed.
			for(int i = 0; i < extAnimObjCount; i++)
			{
				extAnimGOs.RemoveAt(0);
			}
		}
		
		//user input event
		private void OnTileSelected(TileBehaviour clickedTB, bool isMPEvent)
		{
			// Drops an isMPEvent click that comes within 0.1 s of the last click accepted on the
			// local turn; lastdrawtime is refreshed only while IsTurn holds.
			if(isMPEvent &&  lastdrawtime.AddSeconds(0.1f) > DateTime.Now)
			{
				return;
			}

			if(IsTurn)
			{
				lastdrawtime = DateTime.Now;
			}
			// In the tutorial, only a click on the current step's target cell is accepted, and
			// none when the step has no target.
			if(Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
			{
				
				if(Singleton<GUtility>.Me.CurEMode.TutorialValues.Count <= tutCurStep)
				{
					return;
				}
				if(Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].TargetPos == Vector2.zero)
				{
					return;
				}
				if(clickedTB.Tile.X != (int)Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].TargetPos.x ||
					clickedTB.Tile.Y != (int)Singleton<GUtility>.Me.CurEMode.TutorialValues[tutCurStep].TargetPos.y)
				{
					
					return;
				}
			}
			if(IsMoving)
			{
				return;
			}
			// A blocking cell only changes its material; it never joins a selection.
			if(clickedTB.IsBlocking)
			{
				TileChanged(clickedTB);
			}
			else
			{
				// A local click in a game against a person is sent to the opponent before it is
				// applied, so both boards select the same cells.
				if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && isMPEvent && !Singleton<GUtility>.Me.IsBotPlay)
				{
					Hashtable ht = new Hashtable();
				
					MyVec clickTile = new MyVec{X = clickedTB.Tile.X,Y = clickedTB.Tile.Y};
			 	
			 	ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
				ht.Add("click", clickTile.ToJson());
				
					Singleton<PhotonClient>.Me.SendData(GameEvents.ClickOnTile, ht);
				}
				
				if(GamePieces == null || GamePieces.Count == 0)
				{
					GamePieces = new List<Model.GamePiece>();
				}
				
				// A selection left at two pieces from a finished move is discarded before this
				// click is read.
				if(GamePieces.Count >= 2)
				{
					GamePieces = new List<Model.GamePiece>();
				}
				//Select Start Tile
				if (GamePieces.Count <= 0 && clickedTB.Tile.Status != Model.TileStatus.Free)
				{
					// Only a filled cell can start a move.
					SelectStartTile(clickedTB);
				}
				//Select Destination tile 
				else if(GamePieces.Count == 1 && clickedTB.Tile.Status == Model.TileStatus.Free)
				{
					// With a start chosen, a free cell becomes the destination and completes the
					// pair.
					SelectDestinationTile(clickedTB);
					if(Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
					{
						TutHand.SetActive(false);
					}
				}
				//Select New Start Tile when already one tile is selected
				else if(GamePieces.Count == 1 && clickedTB.Tile.Status != Model.TileStatus.Free)
				{
					
					// Clicking the selected start again deselects it; clicking another filled cell
					// moves the selection there. Neither counts as a move.
					if(startTile.Tile.ToString() == clickedTB.Tile.ToString())
					{
						DeslectStartTile();
					}
					else
					{
						DeslectStartTile();
						SelectStartTile(clickedTB);
					}
					
					return;
				}
			}
			
			//Move tile from starting tile to destination tile
			if (GamePieces.Count == 2)
			{
				// A complete pair runs pathfinding and the move, or the block effect.
				OnGameStateChanged(isMPEvent);
			}
			
			// Steps listed in tutNextStepOnEnd advance on this click.
			if(Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
			{
				if(tutNextStepOnEnd.Contains(tutCurStep))
				{
					TutorialStep();
				}
			}
		}
		
		//Start tile selected
		private void SelectStartTile(TileBehaviour startTB)
		{
			// Starts a fresh selection, puts the highlight under the tile, pulses it, and records
			// its grid location as the first piece.
			GamePieces = new List<Model.GamePiece>();
			
			startTile = startTB;
			
			OnSelectedTile(startTile.transform.parent.gameObject.transform);
			
			iTween.ScaleTo(startTile.transform.parent.gameObject, 
			               iTween.Hash( "x", 0.8f, "y", 0.8f, "time" , 0.3f, 
			                           "looptype", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear, "ignoretimescale", true, "islocal" , true));
			
			GamePieces.Add(new Model.GamePiece(new Model.Point(startTB.Tile.Location.X, startTB.Tile.Location.Y)));
			
			Singleton<SFX>.Me.AudioPlaySFX(2);
		}
		
		//dselect current slected start tile
		private void DeslectStartTile()
		{
			// Safe to call with no start selected. Stops the pulse, scales the tile back to 1,
			// empties the selection and hides the highlight.
			if(startTile == null)
			{
				return;
			}
			
			iTween.Stop(startTile.transform.parent.gameObject);
			
			iTween.ScaleTo(startTile.transform.parent.gameObject, 
			               iTween.Hash( "x", 1f, "y", 1f, "time" , 0.2f, 
			                           "easeType", iTween.EaseType.linear, "ignoretimescale", true, "islocal", true));
			GamePieces = new List<Model.GamePiece>();
			OffSelectedTile();
			
		}
		
		//method fordestination selection
		private void SelectDestinationTile(TileBehaviour destTB)
		{
			// Stops the start pulse, hides the highlight, and adds the destination as the second
			// piece.
			iTween.Stop(startTile.transform.parent.gameObject);
			
			iTween.ScaleTo(startTile.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "time" , 0.2f, 
			                                                                  "easeType", iTween.EaseType.linear, "ignoretimescale", true, "islocal" , true));
			destinationTile = destTB;
			
			OffSelectedTile();
		
			GamePieces.Add(new Model.GamePiece(new Model.Point(destTB.Tile.Location.X, destTB.Tile.Location.Y)));
			Singleton<SFX>.Me.AudioPlaySFX(3);
		}
		//select User click tile
		public void OnSelectedTile(Transform parent)
		{
			// One highlight object in GUtility is reparented under the selected tile with a small
			// fixed offset, so only one tile shows it at a time.
			Singleton<GUtility>.Me.SelectedTile.gameObject.SetActive(true);
			
			Singleton<GUtility>.Me.SelectedTile.parent = parent;
			Singleton<GUtility>.Me.SelectedTile.localPosition = new Vector3(0.002f, -0.006f, -1f);
			Singleton<GUtility>.Me.SelectedTile.localScale = new Vector3(1.01f, 1.02f, 1f);
		}
		//remove user tile
		public void OffSelectedTile()
		{
			// Parks the highlight back under GUtility so that destroying board tiles does not
			// destroy it.
			Singleton<GUtility>.Me.SelectedTile.parent = Singleton<GUtility>.Me.transform;
			Singleton<GUtility>.Me.SelectedTile.gameObject.SetActive(false);
		}

		//Calculate game table z x 
		private Vector3 GetWorldCoordinates(int x, int y, float z)
		{
      // Even columns sit 0.55 (half of SPACING) lower, so the hexagons interlock; columns are 0.99
      // apart and z is negated. For example, (2,3,0) maps to (1.98, 2.75, 0) and (3,3,0) to (2.97,
      // 3.3, 0).
      float offset = x % 2 == 1 ? 0 : -0.55f;
      return new Vector3(x * 0.99f, y * SPACING + offset, -z);
		}
		
		//functional 
		//change material of blocking end cell
		private void TileChanged (TileBehaviour changedTB)
		{
			changedTB.SetMaterial();
		}
		
		//move source from destination
		private void OnGameStateChanged(bool isMPEvent)
		{		
			//start travel via star tile selecting
			if (GamePieces.Count != 2)
			{
				MyDebug.Log("Source and destination not found");
				return;
			}
			
			// Runs pathfinding on the selected pair; a null result goes to DrawPath as a blocked
			// move.
			PathFind.Path path = GetPath(GamePieces);
			
			DrawPath(path, isMPEvent);
		}
		
		//get possible path
		private PathFind.Path GetPath(List<Model.GamePiece> points)
		{
			//getting destination
			Model.GamePiece startPieces = points.First();
			Model.GamePiece destPieces = points.Last();
			
			// Single requires exactly one model tile at each location and throws otherwise.
			Model.Tile start = _game.AllTiles.Single(o => o.X == startPieces.Location.X && o.Y == startPieces.Location.Y);
			Model.Tile destination = _game.AllTiles.Single(o => o.X == destPieces.Location.X && o.Y == destPieces.Location.Y);
			
			//pathfind
			Func<Model.Tile, Model.Tile, double> distance = (node1, node2) => 1;
			// Every step costs 1, and the estimate is straight-line distance in grid indices; from
			// (0,0) to (3,4) it is 5. Path.TotalCost is therefore the step count that the bot
			// stores as Steps.
			Func<Model.Tile, double> estimate = t => Math.Sqrt(Math.Pow(t.X - destination.X, 2) + Math.Pow(t.Y - destination.Y, 2));
			
			PathFind.Path path = PathFind.PathFind.FindPath(start, destination, distance, estimate);
			
			return path;
		}

		#region Undo Use
		public void UseUndo(ButtonEventArgs args)
		{
			// Undo is not available in multiplayer.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				return;
			}

			// With fewer than two entries there is no earlier board, so only a notice is shown.
			if(Singleton<GUtility>.Me.CurPMode.Undos.Count < 2)
			{
        Singleton<GUtility>.Me.ShowTopNotification("cantUndo");
			}
			else
			{
				if(IsMoving)
				{
					Singleton<GUtility>.Me.Alert = AlertType.BoardUpdate;
					Singleton<GUtility>.Me.ShowCustMessage("wait", "boardUpdate");
				}
				else
				{
					StartCoroutine(ShowUndoMenu());
				}
			}
		}

    public void NoUndo(ButtonEventArgs args)
    {
      Singleton<GUtility>.Me.ShowTopNotification("cantUndo");
    }

		private IEnumerator ShowUndoMenu()
		{
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				yield break;
			}
			GameEngine.CurrentLayer = "Wait";
			
			Singleton<ScreenPowerUps>.Me.HideScreen();
			UndoPowerCoinB.text =  Singleton<GUtility>.Me.PProgress.Coins.ToString();
			// The price shown is the stored last cost doubled, the same amount TakeUndoStep
			// charges.
			UndoCost.text = (Singleton<GUtility>.Me.CurPMode.LastUndoCost*2).ToString();
			
			ttFadeTempColor = PUndoBG.color;
			ttFadeTempColor.a = 0f;
			PUndoBG.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoBGShadow.color;
			ttFadeTempColor.a = 0f;
		  PUndoBGShadow.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoYesBtnBG.color;
			ttFadeTempColor.a = 0f;
			PUndoYesBtnBG.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoYesBtnBGShadow.color;
			ttFadeTempColor.a = 0f;
			PUndoYesBtnBGShadow.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoNoBtnBG.color;
			ttFadeTempColor.a = 0f;
			PUndoNoBtnBG.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoNoBtnBGShadow.color;
			ttFadeTempColor.a = 0f;
			PUndoNoBtnBGShadow.color = ttFadeTempColor;
				
			ttFadeTempColor = UndoCostCoinImage.color;
			ttFadeTempColor.a = 0f;
			UndoCostCoinImage.color = ttFadeTempColor;
				
			ttFadeTempColor = UndoCost.color;
			ttFadeTempColor.a = 0f;
			UndoCost.color = ttFadeTempColor;
				
			ttFadeTempColor = PowerUndoMsg.color;
			ttFadeTempColor.a = 0f;
			PowerUndoMsg.color = ttFadeTempColor;
				
			ttFadeTempColor = PowerUndoTitle.color;
			ttFadeTempColor.a = 0f;
			PowerUndoTitle.color = ttFadeTempColor;
				
			ttFadeTempColor = PowerUndoNoBtn.color;
			ttFadeTempColor.a = 0f;
			PowerUndoNoBtn.color = ttFadeTempColor;
				
			ttFadeTempColor = PowerUndoYesBtn.color;
			ttFadeTempColor.a = 0f;
			PowerUndoYesBtn.color = ttFadeTempColor;
				
			// Laid out invisibly at full scale first, as in TotorialTextRefresh, then revealed and
			// tweened open.
			Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(new List<GameObject>{Singleton<MenuOptions>.Me.UndoConfMenu});
			
			Singleton<MenuOptions>.Me.UndoConfMenu.SetActive(true);
			
			PowerUndoMsgTT.Refresh();
			PowerUndoTitleTT.Refresh();
			PowerUndoNoBtnTT.Refresh();
			PowerUndoYesBtnTT.Refresh();
			
			yield return new WaitForEndOfFrame();
			Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(new List<GameObject>{Singleton<MenuOptions>.Me.UndoConfMenu});
		  
			ttFadeTempColor = PUndoBG.color;
			ttFadeTempColor.a = 1f;
			PUndoBG.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoBGShadow.color;
			ttFadeTempColor.a = 1f;
			PUndoBGShadow.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoYesBtnBG.color;
			ttFadeTempColor.a = 1f;
			PUndoYesBtnBG.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoYesBtnBGShadow.color;
			ttFadeTempColor.a = 1f;
			PUndoYesBtnBGShadow.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoNoBtnBG.color;
			ttFadeTempColor.a = 1f;
			PUndoNoBtnBG.color = ttFadeTempColor;
				
			ttFadeTempColor = PUndoNoBtnBGShadow.color;
			ttFadeTempColor.a = 1f;
			PUndoNoBtnBGShadow.color = ttFadeTempColor;
				
			ttFadeTempColor = UndoCostCoinImage.color;
			ttFadeTempColor.a = 1f;
			UndoCostCoinImage.color = ttFadeTempColor;
				
			ttFadeTempColor = UndoCost.color;
			ttFadeTempColor.a = 1f;
			UndoCost.color = ttFadeTempColor;
				
			ttFadeTempColor = PowerUndoMsg.color;
			ttFadeTempColor.a = 1f;
			PowerUndoMsg.color = ttFadeTempColor;
				
			ttFadeTempColor = PowerUndoTitle.color;
			ttFadeTempColor.a = 1f;
			PowerUndoTitle.color = ttFadeTempColor;
				
			ttFadeTempColor = PowerUndoNoBtn.color;
			ttFadeTempColor.a = 1f;
			PowerUndoNoBtn.color = ttFadeTempColor;
				
			ttFadeTempColor = PowerUndoYesBtn.color;
			ttFadeTempColor.a = 1f;
			PowerUndoYesBtn.color = ttFadeTempColor;
				
			// Once the translated message contains an "x" or "X", every such letter is removed
			// from it.
			if(PowerUndoMsg.text.ToLower().Contains("x"))
			{
				PowerUndoMsg.text = PowerUndoMsg.text.Replace("x", string.Empty);
				PowerUndoMsg.text = PowerUndoMsg.text.Replace("X", string.Empty);

			}

			
			iTween.ScaleTo(Singleton<MenuOptions>.Me.UndoConfMenu
				, iTween.Hash("x", 1, "y", 1
					, "time" , 0.3f));
			yield return StartCoroutine(GameEngine.Wait(0.34f));

			// The undo layer is set only after the 0.34 s open tween, so menu buttons cannot fire
			// mid-animation.
			GameEngine.CurrentLayer = "Undo Menu";

			Singleton<GUtility>.Me.CurMenu = Menus.UndoPower;
		}
		
		private IEnumerator UndoButton(ButtonEventArgs args)
		{

			GameEngine.CurrentLayer = "Wait";

			iTween.ScaleTo(Singleton<MenuOptions>.Me.UndoConfMenu
				, iTween.Hash("x", 0, "y", 0
					, "time" , 0.3f));
			yield return StartCoroutine(GameEngine.Wait(0.34f));

			Singleton<MenuOptions>.Me.UndoConfMenu.SetActive(false);
			
			GameEngine.CurrentLayer = "Game Play";
			Singleton<GUtility>.Me.CurMenu = Menus.GamePlay;

			// Yes with too few coins opens the coin flow tagged as UndoPower, so a later purchase
			// returns through CheckEnoughCoin4Power. Yes with enough coins undoes and resumes; No
			// reopens the end-of-game power screen if it was active.
			if(args.Data.ToLower() == "yes")
			{
				if(Singleton<GUtility>.Me.PProgress.Coins < 
				   Singleton<GUtility>.Me.CurPMode.LastUndoCost*2)
				{
					Singleton<GUtility>.Me.StoreVia = StoreOrigan.UndoPower;
          Singleton<GUtility>.Me.NotEnoughCoin("continueGame");
					MyDebug.Log("Alert Change " + Singleton<GUtility>.Me.Alert + "Undo Power");
					yield break;
				}
				
				TakeUndoStep();
				StartGameAfterEndScreenPowerUp();
				
			}
			else
			{
				Singleton<ScreenPowerUps>.Me.ShowScreenIfActivated();
			}
		}
		
		private void TakeUndoStep()
		{
			DeslectStartTile();
			
			// The cost doubles before the charge, so the charge equals the doubled price shown;
			// for example, 25 becomes 50 and 50 coins are spent, and the next undo then costs 100.
			Singleton<GUtility>.Me.CurPMode.LastUndoCost *= 2;
			
			Singleton<GUtility>.Me.AddInCoin(-Singleton<GUtility>.Me.CurPMode.LastUndoCost);

			// Entry 0 is the present board, so it is dropped and the next entry becomes the
			// restored board.
			Singleton<GUtility>.Me.CurPMode.Undos.RemoveAt(0);
			string lastBoardState = Singleton<GUtility>.Me.CurPMode.Undos[0].LastBoard;
			
			UndoButtonObj.SetDisable(Singleton<GUtility>.Me.CurPMode.Undos.Count < 2);
			
			FillData(lastBoardState);
			// Re-saving does not push a duplicate undo entry, because the board now equals
			// Undos[0].
			GenData2Save();

		  PluginManager.LogEvent("action_undo_succes");
		}

		#endregion
		
		#region Power remove cells
		
		public void UserPower(ButtonEventArgs args)
		{
			// Powers are not available in multiplayer.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				MyDebug.Log("Is MP");
				
				return;
			}
			
			if(IsMoving)
			{
				MyDebug.Log("Is Moving");
				Singleton<GUtility>.Me.Alert = AlertType.BoardUpdate;
				Singleton<GUtility>.Me.ShowCustMessage("wait", "boardUpdate");
				return;
			}
			
			clearableTiles = GetClearableTile();
			// The power needs at least PowerClear + 2 clearable cells, and the message puts that
			// number in place of the "X" and "x" placeholders; for example, PowerClear 5 needs 7.
			if(clearableTiles.Count < Singleton<GUtility>.Me.CurEMode.PowerClear + 2)
			{
				string [] changeMsgTxtToNewText = new string[] {(Singleton<GUtility>.Me.CurEMode.PowerClear + 2).ToString() , 
					(Singleton<GUtility>.Me.CurEMode.PowerClear + 2).ToString()};
				string [] changeMsgTextKeyStr = new string[] {"X", "x"};
      Singleton<GUtility>.Me.ShowCustMessage("oops", "needAtleast7Tiles", string.Empty,
        MessageButtonStyle.OK, changeMsgTxtToNewText, changeMsgTextKeyStr);
				return;
			}
			StartCoroutine(ShowPowerMenu());
		}
		
		private List<TileBehaviour> GetClearableTile()
		{
			// Filled cells whose value is in the mode's TileToClear list can be cleared.
			IEnumerable<Model.Tile> filledTiles = _game.FilledTiles;
			List<TileBehaviour> clearableTiles = new List<TileBehaviour>();
			TileBehaviour tb;
			
			foreach (Model.Tile ft in filledTiles)
			{
				tb = _gameBoard[ft.X, ft.Y].GetComponentInChildren<TileBehaviour>();
				if(tb != null && Singleton<GUtility>.Me.CurEMode.TileToClear.Contains(tb.CurrentValue))
				{
					clearableTiles.Add(tb);
				}
			}
			
			return clearableTiles;
		}
		
		private IEnumerator ShowPowerMenu()
		{
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				yield break;
			}
			
			GameEngine.CurrentLayer = "Wait";
			
			Singleton<ScreenPowerUps>.Me.HideScreen();
			PowerCost.text = (Singleton<GUtility>.Me.CurPMode.LastPowerCost*2).ToString();
			RemovePowerCoinB.text = Singleton<GUtility>.Me.PProgress.Coins.ToString();
			
			// Here the popup is hidden during layout by moving it to the "NoRender" layer rather
			// than by fading, then returned to "UI".
			SetLayerOnAll(Singleton<MenuOptions>.Me.PowerConfMenu, LayerMask.NameToLayer("NoRender"));
			Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(new List<GameObject>{Singleton<MenuOptions>.Me.PowerConfMenu});
			
			Singleton<MenuOptions>.Me.PowerConfMenu.SetActive(true);
			
			PowerRemoveTitleTT.Refresh();
			PowerRemoveMsgTT.Refresh();
			PowerRemoveYesBtnTT.Refresh();
			PowerRemoveNoBtnTT.Refresh();

			yield return new WaitForEndOfFrame();
			Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(new List<GameObject>{Singleton<MenuOptions>.Me.PowerConfMenu});
			SetLayerOnAll(Singleton<MenuOptions>.Me.PowerConfMenu, LayerMask.NameToLayer("UI"));

			if(PowerRemoveMsg.text.ToLower().Contains("x"))
			{
				PowerRemoveMsg.text = PowerRemoveMsg.text.Replace("x", string.Empty);
				PowerRemoveMsg.text = PowerRemoveMsg.text.Replace("X", string.Empty);

			}
			
			iTween.ScaleTo(Singleton<MenuOptions>.Me.PowerConfMenu, iTween.Hash("x", 1, "y", 1
				, "time" , 0.3f));
			yield return StartCoroutine(GameEngine.Wait(0.34f));
			GameEngine.CurrentLayer = "Power Up";

			Singleton<GUtility>.Me.CurMenu = Menus.RemoveTilePower;

		}
		
		private IEnumerator PowerUp(ButtonEventArgs args)
		{
			GameEngine.CurrentLayer = "Wait";

			iTween.ScaleTo(Singleton<MenuOptions>.Me.PowerConfMenu
				, iTween.Hash("x", 0, "y", 0
					, "time" , 0.3f));

			yield return StartCoroutine(GameEngine.Wait(0.34f));

			Singleton<MenuOptions>.Me.PowerConfMenu.SetActive(false);
			
			GameEngine.CurrentLayer = "Game Play";
			
			// Same flow as UndoButton: short on coins opens the coin flow tagged RemoveTilePower,
			// enough coins clears cells and resumes, and No reopens the power screen if it was
			// active.
			if(args.Data.ToLower() == "yes")
			{
				if(Singleton<GUtility>.Me.PProgress.Coins < 
				   Singleton<GUtility>.Me.CurPMode.LastPowerCost*2)
				{
					Singleton<GUtility>.Me.StoreVia = StoreOrigan.RemoveTilePower;
          Singleton<GUtility>.Me.NotEnoughCoin("continueGame");
					
					yield break;
				}
				
				
				ClearFewTiles();
				StartGameAfterEndScreenPowerUp();
			}
			else
			{
        Singleton<ScreenPowerUps>.Me.ShowScreenIfActivated();
			}
			Singleton<GUtility>.Me.CurMenu = Menus.GamePlay;
		}
		
		private void ClearFewTiles()
		{
			// Charges the doubled price first, then doubles the stored cost; with 25 stored, 50
			// coins are spent and the next clear costs 100.
			Singleton<GUtility>.Me.AddInCoin(-(Singleton<GUtility>.Me.CurPMode.LastPowerCost*2));
			
			Singleton<GUtility>.Me.CurPMode.LastPowerCost *= 2;
			
			// Picks PowerClear distinct random indexes into clearableTiles. This relies on
			// clearableTiles from UserPower holding at least PowerClear entries, or the retry loop
			// cannot finish.
			List<int> used = new List<int>();
			DeslectStartTile();
			
			//pick random  tile and set them empty
			for(int i = 0; i < Singleton<GUtility>.Me.CurEMode.PowerClear; i++)
			{
				while(true)
				{
					int val = UnityEngine.Random.Range(0, clearableTiles.Count);
					if(used.Contains(val))
					{
						continue;
					}
					
					used.Add(val);
					
					//empty the ccasll
          clearableTiles[val].SetText(0, false);
	
					break;
				}
			}
			
			// Cleared cells change the free count, so a pending batch of the wrong size is
			// regenerated. Undo is cleared because the board changed outside a normal move.
			if(GenMatch != lastGenNoCount)
			{
				StartCoroutine(GetRand(GenMatch));
			}
			
			ClearUndo();
			
			//Save data onto local sotrage
			GenData2Save();
		  PluginManager.LogEvent("action_remove_5_cells_succes");
		}
		
		
		//common function
		public static void SetLayerOnAll(GameObject obj, int layer)
	    {
	        // Includes inactive children, so the whole popup changes layer even while parts are
	        // hidden.
	        Transform[] allChildren = obj.GetComponentsInChildren<Transform>(true);
	        
	        foreach (Transform child in allChildren)
	        {
	            child.gameObject.layer = layer;
	        }
	    }
		#endregion
		
		public void StartGameAfterEndScreenPowerUp()
		{
			// Acts only when the end-of-game power screen was active: it hides the screen, returns
			// to gameplay, and draws the next batch for the freed cells.
			if(Singleton<ScreenPowerUps>.Me.ScreenPowerUpActivated)
			{
				Singleton<ScreenPowerUps>.Me.HideScreen();
				GameEngine.CurrentLayer = "Game Play";
				
				Singleton<GUtility>.Me.CurMenu = Menus.GamePlay;
				
				Singleton<GUtility>.Me.GameStatus = GamePlayState.Gameplay;
				isNoEnoughEmptyCell = false;
				Singleton<ScreenPowerUps>.Me.DeactivatedScreen();

				StartCoroutine(GetRand(GenMatch));
			}
		}
		
		private IEnumerator ShowPowerHelp()
		{
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
			{
				yield break;
			}
			
			Singleton<MenuOptions>.Me.InRegularMenu();
			
			// Marked as shown before the popup opens, so a second call while it is opening does
			// not show it again.
			Singleton<GUtility>.Me.CurPMode.IsPowerHelpShown = true;
			PowerCost.text = (Singleton<GUtility>.Me.CurPMode.LastPowerCost*2).ToString();
			
			GameEngine.CurrentLayer = "Wait";
			SetLayerOnAll(Singleton<MenuOptions>.Me.PowerHelpScreen, LayerMask.NameToLayer("NoRender"));
			Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(new List<GameObject>{Singleton<MenuOptions>.Me.PowerHelpScreen});
			
			Singleton<MenuOptions>.Me.PowerHelpScreen.SetActive(true);
			
			PowerHelpTitleTT.Refresh();
			PowerHelpMsgTT.Refresh();
			PowerHelpOKBtnTT.Refresh();
			
			yield return new WaitForEndOfFrame();
			Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(new List<GameObject>{Singleton<MenuOptions>.Me.PowerHelpScreen});
			SetLayerOnAll(Singleton<MenuOptions>.Me.PowerHelpScreen, LayerMask.NameToLayer("UI"));
			
			iTween.ScaleTo(Singleton<MenuOptions>.Me.PowerHelpScreen, 
			               iTween.Hash("x", 1, "y", 1, "time",0.5f));
			yield return StartCoroutine(GameEngine.Wait(0.54f));
			
			// The hand moves to the HUD camera and points at the power icon, rotated and offset,
			// swinging 1.8 units back and forth.
			Singleton<GUtility>.Me.ChangeCam(TutHand, GPCam, HUDCam);
			Vector3 tutHandPos = PowerIcon.transform.position;
			tutHandPos.x += 0.5f;

			tutHandPos.z = -3;
			tutHandPos.y += 0.33f;

			TutHand.transform.position = tutHandPos;
			TutHand.transform.localEulerAngles = new Vector3(0f, 180f, 245f);
			TutHand.SetActive(true);
			
			iTween.MoveFrom(TutHand, iTween.Hash("x", -1.8f, "time", 1f, "isLocal", true,
			                                     "looptype", iTween.LoopType.pingPong,
                                     			"easeType", iTween.EaseType.linear));
            	

			GameEngine.CurrentLayer = "Power Help";
		}
		
		private IEnumerator PowerHelp(ButtonEventArgs args)
		{
			GameEngine.CurrentLayer = "Wait";
			iTween.ScaleTo(Singleton<MenuOptions>.Me.PowerHelpScreen
				, iTween.Hash("x", 0, "y", 0
					, "time" , 0.5f));
			
			// Returns the hand to the game camera and hides it, undoing ShowPowerHelp.
			Singleton<GUtility>.Me.ChangeCam(TutHand, HUDCam, GPCam);
			iTween.Stop(TutHand);
			TutHand.SetActive(false);
			
			Singleton<MenuOptions>.Me.PowerHelpScreen.SetActive(false);

			yield return StartCoroutine(GameEngine.Wait(0.54f));

			GameEngine.CurrentLayer = "Game Play";
		}
		
		private void StartHexRipples(GameObject go)
		{
			HexRipple.gameObject.SetActive(true);
			// The ripple is reparented under the target and placed just behind it so that it
			// follows the icon.
			HexRipple.transform.parent = go.transform;
			HexRipple.transform.localPosition = new Vector3(0f, 0f, 0.25f);
			HexRipple.Play();
		}
		
		private void StopHexRipples()
		{
			// Unparenting before stopping keeps the ripple from being destroyed along with its
			// target.
			HexRipple.transform.parent = null;
			HexRipple.Stop();
			HexRipple.gameObject.SetActive(false);
		}
		
		//Block Move animation
		private IEnumerator ShowBlockEffect()
		{
			// Locks input and timers while the blocked move is shown.
			GameEngine.CurrentLayer = "Wait";
			IsMoving = true;
			
			TimerPause(true);
			
			float randTime = 0f;
			TileBehaviour tb;
			for(int x= 0; x < width; x++)
				{
					for(int y = 0; y < height; y++)
					
					{
						if(_gameBoard != null && _gameBoard[x, y]!= null)
						{
							tb = GetTileBehaviour(x, y);
							
							if(tb == null)
							{
								continue;
							}
							
							iTween.Stop(tb.TextM.gameObject, true);
							iTween.Stop(tb.cell.gameObject, true);
					
							// The blocked start and destination play their block animation; every
							// other filled cell flashes in a ping-pong with a random 0.15-0.18 s
							// period.
							if(GamePieces.First().X == x && GamePieces.First().Y == y)
							{
								tb.StartBlockinAnimation();
							}
							else if(GamePieces.Last().X == x && GamePieces.Last().Y == y)
							{
								tb.StartBlockinAnimation();
							}
							else
							{
								if(tb.CurrentValue <= 0)
								{
									continue;
								}
								randTime = UnityEngine.Random.Range(0.15f, 0.18f);
					
							    iTween.ColorTo(tb.TextM.gameObject, iTween.Hash("color", 
				                    tb.CellCInfo.BG, "time", randTime, "easeType", iTween.EaseType.linear));
								iTween.ColorTo(tb.cell.gameObject, iTween.Hash("a", 0, "time", randTime, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
								iTween.ColorTo(tb.shadowCellBorder.gameObject, iTween.Hash("a", 0, "time", randTime, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
							}
							
						}
					}
				}
			
			//Show Cross Image
			Singleton<GUtility>.Me.LineRend.gameObject.SetActive(true);
			Vector3 sp = _gameBoard[GamePieces.First().X, GamePieces.First().Y].transform.position;
			Vector3 ep = _gameBoard[GamePieces.Last().X, GamePieces.Last().Y].transform.position;

			BlockMsgBottomParGObj.SetActive(true);
			
			sp.z = 0; ep.z = 0;
			
			// A two-point line joins the two cells. Texture repeats are its length rounded half
			// away from zero and tripled; a length of 4.4 gives 12.
			Singleton<GUtility>.Me.LineRend.SetVertexCount(2);
			Singleton<GUtility>.Me.LineRend.SetPosition(0, sp);
			Singleton<GUtility>.Me.LineRend.SetPosition(1, ep);
			
			int mScale = 
				Convert.ToInt32(Math.Round(Singleton<GUtility>.Me.LineRend.bounds.size.magnitude, MidpointRounding.AwayFromZero));
			mScale *=3;
			
			Singleton<GUtility>.Me.LineRend.material.mainTextureScale = new Vector2(mScale, 1f);
			
			// The cross image sits at the line's midpoint, one unit nearer the camera, pulsing.
			Vector3 crossImagePos = Singleton<GUtility>.Me.LineRend.bounds.center;
			crossImagePos.z--;
			Singleton<GUtility>.Me.BlockImage.position = crossImagePos;
			Singleton<GUtility>.Me.BlockImage.gameObject.SetActive(true);
			
			iTween.ScaleTo(Singleton<GUtility>.Me.BlockImage.gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.15f, 
			                                     "looptype", iTween.LoopType.pingPong,
			                                     "easeType", iTween.EaseType.linear, "name", "blockAnimation"));
			
			// Keeps a reference to the blocked pair, because a click during the 1 s wait can
			// replace GamePieces with a new list.
			List<Model.GamePiece> blockPieces = GamePieces;
			yield return StartCoroutine(GameEngine.Wait(1));
			
			BlockMsgBottomParGObj.SetActive(false);
			
			Singleton<GUtility>.Me.LineRend.SetVertexCount(0);
			Singleton<GUtility>.Me.LineRend.gameObject.SetActive(false);
			
			iTween.Stop(Singleton<GUtility>.Me.BlockImage.gameObject);
			Singleton<GUtility>.Me.BlockImage.localScale = new Vector3(1f, 1f, 1f);
			Singleton<GUtility>.Me.BlockImage.gameObject.SetActive(false);
			
			for(int x= 0; x < width; x++)
				{
					for(int y = 0; y < height; y++)
					
					{
						if(_gameBoard != null && _gameBoard[x, y]!= null)
						{
							tb = GetTileBehaviour(x, y);
							
							if(tb == null)
							{
								continue;
							}
							
							iTween.Stop(tb.TextM.gameObject, true);
							iTween.Stop(tb.cell.gameObject, true);
					
							// Stops the block animation on the pair and restores text colour and
							// full alpha on the flashed cells.
							if(blockPieces.First().X == x && blockPieces.First().Y == y)
							{
								tb.StopBlockinAnimation();
							}
							else if(blockPieces.Last().X == x && blockPieces.Last().Y == y)
							{
								tb.StopBlockinAnimation();
							}
							else
							{
								if(tb.CurrentValue <= 0)
								{
									continue;
								}
								if(tb != null)
								{
									tb.SetText(tb.CurrentValue, false);
								}
					            iTween.ColorTo (tb.TextM.gameObject, iTween.Hash("color", Color.white, "time", 0.15f, "easeType", iTween.EaseType.linear));
								iTween.ColorTo (tb.cell.gameObject, iTween.Hash("a", 1f, "time", 0.15f, "easeType", iTween.EaseType.linear));
								iTween.ColorTo(tb.shadowCellBorder.gameObject, iTween.Hash("a", 1f, "time", 0.15f, "easeType", iTween.EaseType.linear));
							}
							
						}
					}
				}
			
			
			IsMoving = false;
			MyDebug.Log("move way block animation complete isMoveing=false");
			
			GameEngine.CurrentLayer = "Game Play";
			
			// In turn-on-move modes, a blocked attempt on the local turn still ends the turn.
			if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && IsTurn)
			{
				if(Singleton<GUtility>.Me.CurEMode.ChangeTurnOn == MPTurnChnage.OnMove 
					|| Singleton<GUtility>.Me.CurEMode.ChangeTurnOn == MPTurnChnage.OnTimeNMove)
				{
					StartCoroutine(ChangeTurn());
				}
			}
		}
		
		//MultiPlayer effect and other functions
		/// <summary>
		/// Shows the other message.
		/// </summary>
		/// <param name="isTurnS">If set to <c>true</c> is turn s.</param>
		/// <param name="wait">Wait.</param>
		/// <param name="msg">Message.</param>

		public IEnumerator ShowOtherMessage(bool isTurnS, float wait = 1, string msg = "")
		{
			// Fades every part to alpha 0, lays out at full scale, waits three frames for the
			// text, then reveals and bounces the panel in. With no message, the key is "yourTurn"
			// or "timesUp"; any "-1" placeholder is removed.
			ttFadeTempColor = MPMesCenter.color;
			ttFadeTempColor.a = 0f;
			MPMesCenter.color = ttFadeTempColor;

			ttFadeTempColor = MPMessageBGRnd.material.GetColor("_Color");
			ttFadeTempColor.a = 0f;
			MPMessageBGRnd.material.SetColor("_Color", ttFadeTempColor);
			
			ttFadeTempColor = MPMessgeBG.color;
			ttFadeTempColor.a = 0f;
			MPMessgeBG.color = ttFadeTempColor;

			ttFadeTempColor = MPMessgeBGShadow.color;
			ttFadeTempColor.a = 0f;
			MPMessgeBGShadow.color = ttFadeTempColor;

			Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(new List<GameObject>{MPMessages});
			string fMessage;
			if(string.IsNullOrEmpty(msg))
			{
				fMessage =  isTurnS ? "yourTurn" : "timesUp";
			}
			else
			{
				fMessage = msg;
			}
			MPMesCenter.text = string.Empty;
			
			MPMesCenterTT.key = fMessage;
			MPMesCenterTT.Refresh();

			MPMesCenter.text = MPMesCenter.text.Replace("-1", string.Empty);
			
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			
			Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(new List<GameObject>{MPMessages});
			
			ttFadeTempColor = MPMessageBGRnd.material.GetColor("_Color");
			ttFadeTempColor.a = 0.7f;
			MPMessageBGRnd.material.SetColor("_Color", ttFadeTempColor);
			
			ttFadeTempColor = MPMesCenter.color;
			ttFadeTempColor.a = 1f;
			MPMesCenter.color = ttFadeTempColor;

			ttFadeTempColor = MPMessgeBG.color;
			ttFadeTempColor.a = 1f;
			MPMessgeBG.color = ttFadeTempColor;

			ttFadeTempColor = MPMessgeBGShadow.color;
			ttFadeTempColor.a = 1f;
			MPMessgeBGShadow.color = ttFadeTempColor;

			// The panel uses player colour 1 only for the first player on their own turn; every
			// other case uses colour 2.
			MPMessgeBG.color = Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st  && isTurnS ?
										Singleton<GUtility>.Me.PColors[1] : Singleton<GUtility>.Me.PColors[2];
			
			MPMessgeBGShadow.color = Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st && isTurnS?
										Singleton<GUtility>.Me.PShadowColors[1] : Singleton<GUtility>.Me.PShadowColors[2];
			
			iTween.ScaleTo(MPMessages, iTween.Hash("x", 1, "y", 1, "time", 0.15f, 
							"ignoretimescale", true, "isLocal", true, "easeType", iTween.EaseType.easeOutBounce));
			
			yield return StartCoroutine(GameEngine.Wait(0.19f));
			
			// A wait of 0 or less leaves the panel up until something calls HideOtherMessages.
			if(wait > 0)
			{
				yield return StartCoroutine(GameEngine.Wait(wait));
				HideOtherMessages();
			}
		}
		
		public void HideOtherMessages()
		{
			// Stops any open tween, shrinks the panel, and 0.2 s later forces zero scale in case
			// another tween interrupted the shrink.
			iTween.Stop(MPMessages);
			iTween.ScaleTo(MPMessages, iTween.Hash("x", 0, "y", 0, "time", 0.15f, 
				"ignoretimescale", true, "isLocal", true));
			
			Invoke("FroceHideOtherMessages", 0.2f);
		}
		
		public void FroceHideOtherMessages()
		{
			MPMessages.transform.localScale = new Vector3(0f, 0f, 0f);
		}
		
		private IEnumerator ShowCellColorInfo(string color)
		{
			yield return StartCoroutine(HideTempMsg());
			
			// The colour notice appears only in modes where the players' cells have different
			// colours.
			if(!Singleton<GUtility>.Me.CurEMode.IsDifferantColor)
			{
				yield break;
			}
			yield return StartCoroutine(ShowTempMsg("You have " + color + " cells", string.Empty, 2));
		}
		
		public IEnumerator ShowFirstMessage(float wait)
		{
			yield return StartCoroutine(HideTempMsg());
			
			ttFadeTempColor = MPMessageBGRnd.material.GetColor("_Color");
			ttFadeTempColor.a = 0f;
			MPMessageBGRnd.material.SetColor("_Color", ttFadeTempColor);
			
			ttFadeTempColor = MPMesCenter.color;
			ttFadeTempColor.a = 0f;
			MPMesCenter.color = ttFadeTempColor;
			
			ttFadeTempColor = MPMessgeBG.color;
			ttFadeTempColor.a = 0f;
			MPMessgeBG.color = ttFadeTempColor;

			ttFadeTempColor = MPMessgeBGShadow.color;
			ttFadeTempColor.a = 0f;
			MPMessgeBGShadow.color = ttFadeTempColor;

			Singleton<GUtility>.Me.ScaleObjTo_1_1_1_forLang(new List<GameObject>{MPMessages});
			
			string key = string.Empty;
			
			// Tells each player their colour. A "-1" in the text becomes the turn duration.
			key = Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st ? "youAreRed" : "youAreBlue";
			
			MPMesCenter.text = string.Empty;
			MPMesCenterTT.key = key;
			MPMesCenterTT.Refresh();

			yield return new WaitForEndOfFrame();
			
			if(MPMesCenter.text.Contains("-1"))
			{
				MPMesCenter.text =
					MPMesCenter.text.Replace("-1", Singleton<GUtility>.Me.CurEMode.TurnDuration.ToString());
			}
			
			Singleton<GUtility>.Me.ScaleObjTo_0_0_1_forLang(new List<GameObject>{MPMessages});
			
			ttFadeTempColor = MPMessageBGRnd.material.GetColor("_Color");
			ttFadeTempColor.a = 0.7f;
			MPMessageBGRnd.material.SetColor("_Color", ttFadeTempColor);
			
			ttFadeTempColor = MPMesCenter.color;
			ttFadeTempColor.a = 1f;
			MPMesCenter.color = ttFadeTempColor;

			ttFadeTempColor = MPMessgeBG.color;
			ttFadeTempColor.a = 1f;
			MPMessgeBG.color = ttFadeTempColor;

			ttFadeTempColor = MPMessgeBGShadow.color;
			ttFadeTempColor.a = 1f;
			MPMessgeBGShadow.color = ttFadeTempColor;

			MPMessgeBG.color = Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st  ?
										Singleton<GUtility>.Me.PColors[1] : Singleton<GUtility>.Me.PColors[2];
			
			MPMessgeBGShadow.color = Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st ?
										Singleton<GUtility>.Me.PShadowColors[1] : Singleton<GUtility>.Me.PShadowColors[2];
			
			iTween.ScaleTo(MPMessages, iTween.Hash("x", 1, "y", 1, "time", 0.15f, 
							"ignoretimescale", true, "isLocal", true ,"easeType", iTween.EaseType.easeOutBounce ));
			
			yield return StartCoroutine(GameEngine.Wait(0.19f));
			
			if(wait > 0)
			{
				yield return StartCoroutine(GameEngine.Wait(wait));
				HideFirstMessage();
			}
		}
		
		public void HideFirstMessage()
		{
			iTween.ScaleTo(MPMessages, iTween.Hash("x", 0, "y", 0, "time", 0.15f,
				"ignoretimescale", true, "isLocal", true ));
		}
		
		public void ChangePauseMsg(string main, string sub, int sec)
		{
			// Sets the translator keys. With no sub text, the status line sits lower and may wrap;
			// with sub text, it moves up and stays on one line. A "-1" in the sub text becomes the
			// seconds left.
			MPStatusText.text = string.Empty;
			MPReasonText.text = string.Empty;
			
			MPStatusTextTT.key = main;
			MPReasonTextTT.key = sub;
			
			MPReasonTextTT.wrapMode = TextTranslator.WrapMode.WrapNotAllowed;
			
			if(string.IsNullOrEmpty(sub))
			{
				MPStatusText.transform.localPosition = new Vector3(0f, 0.11f, -0.25f);
				MPStatusTextTT.wrapMode = TextTranslator.WrapMode.WrapAllowed;
			}
			else
			{
				MPStatusText.transform.localPosition = new Vector3(0f, 0.47f, -0.25f);
				MPStatusTextTT.wrapMode = TextTranslator.WrapMode.WrapNotAllowed;
			}
			
			MPStatusTextTT.Refresh();
			MPReasonTextTT.Refresh();
			
			if(MPReasonText.text.Contains("-1"))
			{
				MPReasonText.text = MPReasonText.text.Replace("-1", sec.ToString());
			}
		}
		//Used in socreupdate and when user exit in carnvas player
		#region Pause Game
		
		private int reason;
		//temp msg showing code
		public IEnumerator ShowTempMsg(string main, string sub = "", float wait = -1f)
		{
			// The window starts 20 units to the side, slides in to x 0, and HideTempMsg slides it
			// to -20. A wait of 0 or less leaves it shown.
			MPStausWindow.transform.localPosition = new Vector3(20f, 0f, -3f);
			MPStatusText.text = string.Empty;
			MPReasonText.text = string.Empty;
			
			MPStatusTextTT.key = main;
			MPReasonTextTT.key = sub;
			
			MPReasonTextTT.wrapMode = TextTranslator.WrapMode.WrapNotAllowed;
			
			if(string.IsNullOrEmpty(sub))
			{
				MPStatusText.transform.localPosition = new Vector3(0f, 0.11f, -0.25f);
				MPStatusTextTT.wrapMode = TextTranslator.WrapMode.WrapAllowed;
			}
			else
			{
				MPStatusText.transform.localPosition = new Vector3(0f, 0.47f, -0.25f);
				MPStatusTextTT.wrapMode = TextTranslator.WrapMode.WrapNotAllowed;
			}
			
			MPStatusTextTT.Refresh();
			MPReasonTextTT.Refresh();
			
			
			yield return StartCoroutine(GameEngine.Wait(0.1f));
			
			iTween.MoveTo(MPStausWindow, iTween.Hash("x",0, "time", 0.15f, 
				"ignoretimescale", true, "isLocal", true, "easeType", iTween.EaseType.easeOutBounce));
			
			yield return StartCoroutine(GameEngine.Wait(0.19f));
			
			if(wait > 0)
			{
				yield return StartCoroutine(GameEngine.Wait(wait));
				yield return StartCoroutine(HideTempMsg());
			}
		}

		public IEnumerator HideTempMsg()
		{
			iTween.MoveTo(MPStausWindow, iTween.Hash("x", -20, "time", 0.1f,
				"ignoretimescale", true, "isLocal", true));
			yield return StartCoroutine(GameEngine.Wait(0.1f));
		}
		
		private void TimerPause(bool isPause)
		{
			// Turn timers are paused only in modes where they should not run during animations.
			if(!Singleton<GUtility>.Me.CurEMode.IsTimerWorkOnPreocess)
			{
				TurnMine.TimerPause(isPause);
				TurnUser2nd.TimerPause(isPause);
			}
		}
		/// <summary>
		/// Changes the turn.
		/// </summary>
		/// <returns>The turn.</returns>
		/// <param name="isFirstMessage">If set to <c>true</c> is first message.</param>
		public IEnumerator ChangeTurn(bool isFirstMessage = false)
		{
			// Does nothing outside active gameplay, so a game over stops turn changes.
			if(Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay)
			{
				yield break;
			}
			
			if(IsTurn)
			{
				if(TurnMine.AudioS != null)
				{
					TurnMine.AudioS.Stop();
				}
				
				if(!isFirstMessage)
				{
					StartCoroutine(ShowOtherMessage(false, -1, string.Empty));
				}
			}
			
			aSource.clip = RoundEnd;
			aSource.Play();
			
			if(Singleton<GUtility>.Me.IsBotPlay && IsBotTurn)
			{
				IsBotTurn = false;
			}
			
			// Timed modes wait, checking once per second, until any running move finishes before
			// handing over.
			if(Singleton<GUtility>.Me.CurEMode.ChangeTurnOn == MPTurnChnage.OnTime || 
	   			Singleton<GUtility>.Me.CurEMode.ChangeTurnOn == MPTurnChnage.OnTimeNMove)
			{
				while(IsMoving)
				{
					yield return StartCoroutine(GameEngine.Wait(1f));
				}
			}
			
			if(!isFirstMessage && !IsBotTurn)
			{
				yield return StartCoroutine(GameEngine.Wait(0.7f));
			}

			// Toggles the turn, then sends the new value from the receiver's side. If IsTurn was
			// true, it becomes false and "true" is sent, which the opponent parses into its own
			// IsTurn.
			IsTurn = !IsTurn;
			
			if(!Singleton<GUtility>.Me.IsBotPlay)
			{
				Hashtable ht = new Hashtable();
			 	
			 	ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
				ht.Add("turn", (!IsTurn).ToString().ToLower());
				Singleton<PhotonClient>.Me.SendData(GameEvents.TurnChange, ht);
			}
			
			// Against a bot, the bot's turn is the inverse of the local turn.
			if(Singleton<GUtility>.Me.IsBotPlay)
			{
				IsBotTurn = !IsTurn;
			}
			
			StartCoroutine(ChangeTurnStatus(IsTurn));
		}
		
		private IEnumerator ChangeTurnStatus(bool status, bool isFirstMessage = false)
		{
			DeslectStartTile();
			
			MyDebug.Log("BBhvr::ChTS => Status Chnaged: " + status);
			
			// On gaining the turn: show "your turn" (unless the opponent has paused), tell the
			// opponent with an "ack", switch indicators and start the local timer. On losing it
			// against a bot, the bot's timer and StartAI begin after 1.8 s.
			if(status)
			{
				if(!isFirstMessage && !IsBotTurn)
				{
					if(!IsPausedByMP)
					{
						StartCoroutine(ShowOtherMessage(true, -1, string.Empty));
					}
					yield return StartCoroutine(GameEngine.Wait(0.7f));
          HideOtherMessages();
				}
				
				if(!Singleton<GUtility>.Me.IsBotPlay)
				{
					Hashtable ht = new Hashtable();
			 	
			 		ht.Add("sender", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
					ht.Add("ack", "0");
					Singleton<PhotonClient>.Me.SendData(GameEvents.TurnChange, ht);
				}
				
				TurnUser2nd.TurnOver(false);
				
				aSource.clip = RoundStart;
				aSource.Play();
				
				StartCoroutine(TurnMine.TurnOn());
			}
			else
			{
				if(Singleton<GUtility>.Me.IsBotPlay)
				{	
					yield return StartCoroutine(GameEngine.Wait(1.8f));
          HideOtherMessages();
					
					StartCoroutine(TurnUser2nd.TurnOn());
					yield return StartCoroutine(GameEngine.Wait(0.2f));
					StartCoroutine(StartAI());
				}
			}
			yield return StartCoroutine(GameEngine.Wait(0f));
		}
		
		#endregion

		#region User 2
		
		private void FillAt(ValueFillAt vfa)
		{
			// Ignores off-board coordinates or an empty pending list. The cell takes the front
			// pending status and the event's value, then that entry is removed.
			if(!IsOnBoard(vfa.X, vfa.Y) || nextCells.Count == 0)
			{
				MyDebug.LogWarning("fill position is not on board");
				return;
			}
			TileBehaviour tb = GetTileBehaviour(vfa.X, vfa.Y);
			
			tb.Tile.Status = (Model.TileStatus)nextCells[0].Status;
      tb.SetText(vfa.Value, true);

			nextCells.RemoveAt(0);
		}
		
		private IEnumerator StartAs1stPlayer()
		{
			if(Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover))
			{
				yield break;
			}
			
			// IsTurn is set so GetRand will generate. After the first fill it is set false, and
			// ChangeTurn(true) flips it back to true, handing the first turn to this side and
			// sending "false" to the opponent.
			IsTurn = true;
			
			StartCoroutine(ShowCellColorInfo("red"));
			
			StartCoroutine(ShowFirstMessage(-1));
			
			yield return StartCoroutine(GetRand(Singleton<GUtility>.Me.CurEMode.FirstGenNumber, false));
			
			StartCoroutine(TurnMine.DownloadPlayerImage(true));
			StartCoroutine(TurnUser2nd.DownloadPlayerImage(false));
			
			Singleton<MenuOptions>.Me.InRegularMenu();
			
			yield return StartCoroutine(ShowCellColorInfo("red"));
			
			yield return StartCoroutine(FillGrid(0));
			
			// Clearing firstAck enables the 2 s post-generation pauses from now on.
			firstAck = false;
			
			yield return StartCoroutine(GameEngine.Wait(0.2f));
			
			IsMoving = false;
			IsTurn = false;
			
			yield return StartCoroutine(GameEngine.Wait(2f));
      HideFirstMessage();
			TimerPause(false);
			
			StartCoroutine(ChangeTurn(true));
      // A pause during setup keeps the "GamePaused" layer rather than reopening input.
      if(!GameEngine.CurrentLayer.Equals("GamePaused"))
      {
        GameEngine.CurrentLayer = "Game Play";
      }
      Singleton<GUtility>.Me.SavePProgres();

			yield return StartCoroutine(GameEngine.Wait(2f));
			MPSettingButton.SetActive(true);
		}
		
		private void PhotonDataReveiedEListner(GameEvents eventCode, Hashtable eventData)
		{
			// Events are ignored in bot games, when empty, without a sender, when sent by this
			// player, or when the sender is not the known opponent.
			if(Singleton<GUtility>.Me.IsBotPlay)
			{
				return;
			}
			
			if(eventData == null)
			{
				MyDebug.LogWarning("empty data will not precess");
				return;
			}
			
			if(!eventData.ContainsKey("sender"))
			{
				MyDebug.LogWarning("data sender is not varified");
				return;
			}
			
			if(eventData["sender"].ToString().Equals(Singleton<GUtility>.Me.PProgress.MyFBInfo.ID))
			{
				MyDebug.LogWarning("sender and Recevier is same person");
				return;
			}
			
			if(!string.IsNullOrEmpty(Singleton<PhotonClient>.Me.APlayerID) 
				&& !eventData["sender"].ToString().Equals(Singleton<PhotonClient>.Me.APlayerID))
			{
				MyDebug.LogWarning("sender is not varified");
				return;
			}
			
			switch(eventCode)
			{
				case GameEvents.StartGame:
					MyDebug.Log("BBhvr::PhtnDRicv => Call recevied for game start");
					isUserFind = true;
					// The first player answers StartGame once, which ends the second player's
					// repeated announcements, and then starts as first player. The second player
					// just stops announcing.
					if(Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st)
					{
						Invoke("InvokeStartGameMP",0);
						StartCoroutine(StartAs1stPlayer());
					}
					else
					{
						CancelInvoke("InvokeStartGameMP");
					}
					break;
					
				case GameEvents.TurnChange:
					if(Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay)
					{
						MyDebug.Log("BBhvr::PhtnDRicv => turn Changes retrun due to non gameplay");
						return;
					}
					
					MyDebug.Log("BBhvr::PhtnDRicv => turn Changes");
					
					if(eventData != null && eventData.ContainsKey("turn"))
					{
						string tmpstr = eventData["turn"].ToString();
						// A value that fails to parse sets IsTurn to false. When it is false, the
						// second argument marks a silent change, so no "your turn" popup is shown.
						bool.TryParse(tmpstr, out IsTurn);
						
						MyDebug.Log("BBhvr::PhtnDRicv => turn Changes to " + IsTurn);
						
						StartCoroutine(HideTempMsg());
						StartCoroutine(ChangeTurnStatus(IsTurn, !IsTurn));
					}
					else if(eventData != null && eventData.ContainsKey("ack"))
					{
						MyDebug.Log("BBhvr::PhtnDRicv => turn Stasrt for the second player");
						
						// The opponent's first "ack" ends the start phase: the colour notice is
						// hidden and the settings button appears.
						if(firstAck)
						{
							firstAck = false;
							HideFirstMessage();
							MPSettingButton.SetActive(true);
						}
						
            HideOtherMessages();
						TurnMine.TurnOver(false);
						StartCoroutine(TurnUser2nd.TurnOn());
					}
					break;
					
				case GameEvents.RandomPlace:
					if(Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay)
					{
						MyDebug.Log("BBhvr::PhtnDRicv => random place retrun due to non gameplay");
						return;
					}
					
					// A position that fails to decode leaves a default ValueFillAt, which FillAt
					// accepts only if that position is on the board.
					fillAtJsonString = string.Empty;
					rndFillAt = new ValueFillAt();
					
					if(eventData != null && eventData.ContainsKey("pos"))
					{
						fillAtJsonString = eventData["pos"].ToString();
						tmpJO = (JsonObject)Json.decode(fillAtJsonString);
       
        				if(tmpJO != null)
        				{
          					rndFillAt = new ValueFillAt
         					{
          						X = int.Parse(tmpJO["X"].ToString()),
       							Y = int.Parse(tmpJO["Y"].ToString()),
       				     		RandCellIndex = int.Parse(tmpJO["RandCellIndex"].ToString()),
       				    		Value = int.Parse(tmpJO["Value"].ToString()),
       				    		Status = int.Parse(tmpJO["Status"].ToString())
        					};
						}
				
						FillAt(rndFillAt);
					}
					break;
					
				case GameEvents.RandomGenrate:
					if(Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay)
					{
						MyDebug.Log("BBhvr::PhtnDRicv => random genrate retrun due to non gameplay");
						return;
					}
					
					MyDebug.Log("BBhvr::PhtnDRicv => random number genrated");
					
					rndCells = new List<RandValueInfo>();
					
					if(eventData != null && eventData.ContainsKey("numbers"))
					{
						rndCellInfo = eventData["numbers"].ToString();
						
						if(!string.IsNullOrEmpty(rndCellInfo))
						{
							tmpJA = (JsonArray)Json.decode(rndCellInfo);
       						
							foreach (object itemTemp in tmpJA)
							{
								tmpJO = (JsonObject)itemTemp;
        						if(tmpJO != null)
        						{	
		          					tempRVI = new RandValueInfo
		         					{
		       				    		Index = int.Parse(tmpJO["Index"].ToString()),
		       				   	 		Fill = int.Parse(tmpJO["Fill"].ToString()),
		       				    		Status = int.Parse(tmpJO["Status"].ToString()),
		       				    		BFontKey  = tmpJO["BFontKey"].ToString()
		       						};
		       						// Any index outside ValueGen drops the whole batch and leaves
		       						// the current pending values untouched.
		       						if(tempRVI.Index < 0 || tempRVI.Index >= Singleton<GUtility>.Me.CurEMode.ValueGen.Count)
		       						{
		       							MyDebug.LogWarning("random cell index is out of range");
		       							return;
		       						}
		        				    rndCells.Add(tempRVI);
        						}
							}
						}
					}
					
					nextCells = rndCells;
					
					// The opening batch is stored but not shown.
					if(rndGen > 0)
						PrintNextCells(nextCells);
					
					rndGen++;
					
					break;
					
				case GameEvents.GameOver:
					MyDebug.Log("BBhvr::PhtnDRicv => Gameover received");
					if(Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameover)
					{
						// The reason travels as an int and is narrowed through byte into the enum.
						reason = int.Parse(eventData["reason"].ToString());
						StartCoroutine(GameOver(false, (GameOverReason) (byte) reason));
					}
					break;
					
				case GameEvents.ClickOnTile:
					if(Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay)
					{
						MyDebug.Log("BBhvr::PhtnDRicv => click on tile retrun due to non gameplay");
						return;
					}
					if(eventData != null && eventData.ContainsKey("click"))
					{
						tmpJO = (JsonObject)Json.decode(eventData["click"].ToString());
       
        				if(tmpJO != null)
        				{
          					tmpVect = new MyVec
         					{
          					X = int.Parse(tmpJO["X"].ToString()),
          					Y = int.Parse(tmpJO["Y"].ToString())
        					};	
						}
						
						if(!IsOnBoard(tmpVect.X, tmpVect.Y))
						{
							MyDebug.LogWarning("click position is not on board");
							return;
						}
						tempTB = GetTileBehaviour(tmpVect.X, tmpVect.Y);
						// Replayed clicks pass false, so they are not sent back and do not compute
						// merges locally.
						OnTileSelected(tempTB, false);
					}
					break;
					
				case GameEvents.TileMerge:
					if(Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay)
					{
						MyDebug.Log("BBhvr::PhtnDRicv => tile mearge retrun due to non gameplay");
						return;
					}
					
					MyDebug.Log("BBhvr::PhtnDRicv => Tile Mearged received from another user");
					if(eventData != null)
					{
						bool autoM = false;
						meargingCellsTB = new List<TileBehaviour>();
						tmpJO = (JsonObject)Json.decode(eventData["dest"].ToString());
       
        				if(tmpJO != null)
        				{
          					tmpVect = new MyVec
         					{
          					X = int.Parse(tmpJO["X"].ToString()),
          					Y = int.Parse(tmpJO["Y"].ToString())
        					};	
						}
							
						// The destination and every matched cell must be on the board, and at
						// least three must be listed, because MeargeScore removes three animation
						// copies.
						if(!IsOnBoard(tmpVect.X, tmpVect.Y))
						{
							MyDebug.LogWarning("merge destination is not on board");
							return;
						}
						tempTB = GetTileBehaviour(tmpVect.X, tmpVect.Y);
						mpTileStatus = (Model.TileStatus) (int) eventData["st"];
						
						strMatch = eventData["mtiles"].ToString();
				
						if(eventData.ContainsKey("autom"))
						{
							bool.TryParse(eventData["autom"].ToString(), out autoM);
						}
						
						tmpJA = (JsonArray)Json.decode(strMatch);
       					
						foreach (object itemTemp in tmpJA)
						{
							tmpJO = (JsonObject)itemTemp;
						  rndFillAt = new ValueFillAt
         					{
          						X = int.Parse(tmpJO["X"].ToString()),
          						Y = int.Parse(tmpJO["Y"].ToString())
						  };
						  if(!IsOnBoard(rndFillAt.X, rndFillAt.Y))
						  {
							  MyDebug.LogWarning("merge tile is not on board");
							  return;
						  }
						  meargingCellsTB.Add(GetTileBehaviour(rndFillAt.X, rndFillAt.Y));
						}
					
						if(meargingCellsTB.Count < 3)
						{
							MyDebug.LogWarning("merge needs at least three tiles");
							return;
						}
						
						// The destination takes the mover's status before the merge is animated
						// here with scoring off.
						tempTB.Tile.Status = mpTileStatus;
						
						StartCoroutine(MeargeScore(meargingCellsTB, tempTB, false, autoM));
					}
					break;
					
				case GameEvents.UserAbondon:
					MyDebug.Log("BBhvr::PhtnDRicv => another user leave the game");
					
					// The opponent left: the pause countdown stops, the connection is closed, and
					// the game ends. If the game was already over, a "No" rematch answer is posted
					// instead.
					CancelInvoke("CheckPauseMsg");
					Singleton<PhotonClient>.Me.Manager.Disconnect();
					reason = int.Parse(eventData["reason"].ToString());
					if(!Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover))
					{
						StartCoroutine(GameOver(false, (GameOverReason) (byte) reason));
					}
					else if(Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover))
					{
						MyDebug.Log("No reply");
						SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this,
              "GetRemetchResponse", "No"));
					}
					
					break;
					
				case GameEvents.ScoreUpdate:
					if(Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay)
					{
						MyDebug.Log("BBhvr::PhtnDRicv => score update retrun due to non gameplay");
						return;
					}
					
					float score = 0f;
					int status = 0;
					if(eventData != null)
					{
						status = int.Parse(eventData["tstat"].ToString());
						score = float.Parse(eventData["score"].ToString());
					}
					
					// The opponent's score arrives with its tile status, so SetMPScore can update
					// the right label.
					Singleton<MenuOptions>.Me.SetMPScore(score, (Model.TileStatus)status, false);
					break;
					
				case GameEvents.ReMatch:
					MyDebug.Log("BBhvr::PhtnDRicv => ReMatch Recevied");
					if(eventData != null)
					{
						// "ask" is a rematch request; "response" carries the opponent's answer.
						if(eventData.ContainsKey("ask"))
						{
							SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this,
              "RematchRequest", "1"));
						}
						else if(eventData.ContainsKey("response"))
						{
							string resp =  eventData["response"].ToString();
							SingletonAuto<NotificationCentre>.Me.PostNotification(new Notification(this,
              "GetRemetchResponse", resp));
						}
					}
					break;
				case GameEvents.PauseGame:
					if(Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover))
					{
						return;
					}
					MyDebug.LogWarning("Game Paused by another user");
					// Starts a forfeit timer of PauseGameOverAfter seconds and a countdown that
					// updates every second. The countdown runs at once, so a 30 s limit first
					// shows 29.
					IsPausedByMP = true;
					
					pauserTimer = Singleton<GUtility>.Me.CurEMode.PauseGameOverAfter;
					
					MPReasonText.characterSize = 0.068f;
					//Logic for better wrapiing
					
					mMsg = "oppnentInactive";
					sMsg = "oppnentInactiveMsg";
					
          HideFirstMessage();
          HideOtherMessages();
					StartCoroutine(HideTempMsg());
					Invoke("GameOverAfterPauseTimer" , Singleton<GUtility>.Me.CurEMode.PauseGameOverAfter);
					StartCoroutine(ShowTempMsg(mMsg, sMsg, -1));
					
					//shows sec remain to game over
					InvokeRepeating("CheckPauseMsg", 0, 1f);
					break;
				case GameEvents.UnPauseGame:
					// Both timers are cancelled before the game-over check, so a late resume never
					// leaves them running.
					CancelInvoke("GameOverAfterPauseTimer");
					CancelInvoke("CheckPauseMsg");
					
					if(Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameover))
						return;
					MyDebug.LogWarning("Game Un-Paused by another user");
					
					
					StartCoroutine(HideTempMsg());
					
					IsPausedByMP = false;
					break;
			}
		}

		public void GameOverAfterPauseTimer()
		{
			// Fires when the opponent stayed paused past the limit and ends the game as if the
			// opponent had left, without sending an event.
			CancelInvoke("CheckPauseMsg");
			
			MyDebug.LogWarning("GameOver due another user is in BG Mode for Long duration");
			
			
			StartCoroutine(HideTempMsg());
			StartCoroutine(GameOver(false, GameOverReason.UserLeave));
		}
		
		private void CheckPauseMsg()
		{
			mMsg = "oppnentInactive";
			sMsg = "oppnentInactiveMsg";
			// One second per call, matching the 1 s InvokeRepeating interval.
			pauserTimer--;
			ChangePauseMsg(mMsg, sMsg, pauserTimer);
		}
		#endregion
		
		#region Assistance Code : Drafting
		/// <summary>
		/// Scratch state for the bot's board scan, move ranking and chosen move. It is rebuilt on
		/// each scan.
		/// </summary>
		private List<Model.Tile> emptyTiles;
		private List<Model.Tile> filledTiles;
		private List<CellTarget> moveableTiles;
		private List<MoveResult> moveResults;
		private List<MoveResult> combMoveResults;
		private List<MoveResult> noncombMoveResults;
		private List<MoveResult> blockedResults;
		private MoveResult moveToTake;
		private int combMoveCount;
		private int noncombMoveCount;
		private StringBuilder resultOfScan;
		private TileBehaviour oTB;
		private TileBehaviour dTB;
		private int aiTiming;
		private float minWait;
		private float maxWait;
		private List<Model.Tile> filledTilesGCT;
		private TileBehaviour sTileB;
		private TileBehaviour dTileB;
		private List<TileBehaviour> matchedTBs;
		private List<string> vistedTileIMR;

		private IEnumerator StartAI()
		{
			if(!CheckIsTakeBotMove())
			{
				yield break;
			}
			
			// Timing profile for this move, from the current score gap.
			aiTiming = GetAITiming();
			
			// A block move becomes due once MoveCount4BM exceeds the profile's BlockMoveAfter;
			// TakeMove resets the count when it makes one.
			Singleton<GUtility>.Me.IsTime4BM = false;
			if(Singleton<GUtility>.Me.MoveCount4BM > Singleton<GUtility>.Me.BotTypes[AI_INDEX].Timing[aiTiming].BlockMoveAfter)
			{
				Singleton<GUtility>.Me.IsTime4BM = true;
			}
			
			yield return StartCoroutine(TakeMove(Singleton<GUtility>.Me.IsTime4BM));
			
			yield return StartCoroutine(WaitTillIsMoving());
			
			minWait = Singleton<GUtility>.Me.BotTypes[AI_INDEX].Timing[aiTiming].MinTimeNM;
			maxWait =  Singleton<GUtility>.Me.BotTypes[AI_INDEX].Timing[aiTiming].MaxTimeNM;
			
			// After each move the bot waits a random time between MinTimeNM and MaxTimeNM, then
			// starts itself again while it still holds the turn.
			float randWiat = UnityEngine.Random.Range(minWait, maxWait);
			
			yield return StartCoroutine(GameEngine.Wait(randWiat));
			
			if(!CheckIsTakeBotMove())
			{
				yield break;
			}
			
			StartCoroutine(StartAI());
		}
		
		public bool CheckIsTakeBotMove()
		{
			// A bot move needs active gameplay, the bot's turn in bot play, and no running move.
			bool takeBotMove = true;
			
			if(!Singleton<GUtility>.Me.GameStatus.Equals(GamePlayState.Gameplay))
			{
				takeBotMove = false;
			}
			
			if(Singleton<GUtility>.Me.IsBotPlay)
			{
				if(IsTurn || !IsBotTurn)
				{
					takeBotMove = false;
				}
			}
			
			if(IsMoving)
			{
				takeBotMove = false;
			}
			
			return takeBotMove;
		}
		
		public  IEnumerator IdentifyAllPosibleMove()
		{
			if(!CheckIsTakeBotMove())
			{
				yield break;
			}
			
			yield return StartCoroutine(ScanCurrentBoard());
			yield return StartCoroutine(GetMoveResults());
			yield return StartCoroutine(FilterMoveResult());
		}
		
		//Current board scan 
				public IEnumerator ScanCurrentBoard()
		{
			// For each filled cell, records its current chain of equal neighbours. For each free
			// cell, it records the chain the value would form there, whether that chain is the
			// same set, and the path length or blocked flag.
			if(!CheckIsTakeBotMove())
			{
				yield break;
			}
			
			emptyTiles = _game.AvailableTiles.ToList();
			filledTiles = _game.FilledTiles.ToList();
			moveableTiles = new List<CellTarget>();
			
			blockedResults = new List<MoveResult>();
			
			int newUniqueChain = 0;
			
			if(filledTiles != null)
			{
				filledTiles.ForEach(ftOri =>
				{
					
					TileBehaviour ftmpTB = GetTileBehaviour(ftOri.X, ftOri.Y);
					
					CellTarget tct = new CellTarget();
					
					List<DestiInfo> tctdi = new List<DestiInfo>();
					
					int oTileVal = ftmpTB.CurrentValue;
					
					tct.Slot = ftOri;
					
					List<Model.Tile> oldChain = new List<Model.Tile>();
					
					List<string> vistedSCB = new List<string> { ftOri.ToString() };
					
					GetCellTarget(ftOri, ref vistedSCB, ref oldChain, oTileVal);
					
					oldChain.ForEach(q => { tct.CurChain.Add(q.ToString()); });
					
					emptyTiles.ForEach(dt =>
					{
						List<Model.Tile> newChain = new List<Model.Tile>();
						
						// The origin is marked visited, so the simulated chain at dt never counts
						// the moving cell itself.
						vistedSCB = new List<string> { ftOri.ToString(), dt.ToString() };
						GetCellTarget(dt, ref vistedSCB, ref newChain, oTileVal);
						
						bool isSameChain = true;
						
						// Same chain means a non-empty new chain of the same size whose members
						// are all in the current chain.
						if(newChain.Count > 0 && tct.CurChain.Count == newChain.Count)
						{
							newChain.ForEach(r =>
							{
								if (!tct.CurChain.Contains(r.ToString()))
								{
									isSameChain = false;
								}
							});
						}
						else
						{
							isSameChain = false;
						}
						//Explore a way between two
						List<Model.GamePiece> tmpGamePieces = new List<Model.GamePiece>();
						tmpGamePieces.Add(new Model.GamePiece(new Model.Point(ftOri.Location.X, ftOri.Location.Y)));
						tmpGamePieces.Add(new Model.GamePiece(new Model.Point(dt.Location.X, dt.Location.Y)));
						
						PathFind.Path path = GetPath(tmpGamePieces);
						
						DestiInfo di = new DestiInfo();
						
						di.Dest = dt;
						
						di.SameChain = isSameChain;
						
						newChain.ForEach(q => { di.NewChain.Add(q.ToString()); });

						if(path != null)
						{
							di.Steps = (int)path.TotalCost;
							di.IsBlocked = false;
						}
						else
						{
							di.Steps = 0;
							di.IsBlocked = true;
						}
						
						//Add result to Dest info
						tctdi.Add(di);
					});
					
					// Each cell's destinations are sorted with DestiInfo's own ordering.
					tctdi.Sort();
					tct.Desti = tctdi;
					
					//Add DestInfoResult To result
					moveableTiles.Add(tct);
					
				});
				
				
					newUniqueChain = 0;
				moveableTiles.ForEach(ti =>
				{
					newUniqueChain += ti.Desti.Where(ip => ip.SameChain == false).ToList().Count;
				});
				
				// If any destination forms a new chain and the profile forbids same-chain moves,
				// every same-chain destination is dropped.
				if(!Singleton<GUtility>.Me.BotTypes[AI_INDEX].IsCreateSameChain && newUniqueChain > 0)
				{
					moveableTiles.ForEach(ti => { ti.Desti.RemoveAll(d => d.SameChain == true); });
				}
				
				// Destinations that shrink the cell's chain are dropped only when fewer of them
				// exist than new-chain destinations, so some candidates remain.
				if(!Singleton<GUtility>.Me.BotTypes[AI_INDEX].IsCreateSmallChain && newUniqueChain > 0)
				{
					
					int removedChains = 0;
					int rChain=0;
					
					moveableTiles.ForEach(ti =>
					{
						rChain = 0;
						
						rChain =	ti.Desti.Where(d => ti.CurChain.Count > d.NewChain.Count).ToList().Count;
						
						removedChains += rChain;
					});
					
					if(removedChains < newUniqueChain)
					{
						moveableTiles.ForEach(ti =>
						{
							ti.Desti.RemoveAll(d =>
							{
								return ti.CurChain.Count > d.NewChain.Count;
							
							});
						});
					}
				}
			}
			
			GC.Collect();
		}
		
		private IEnumerator GetMoveResults() 
		{
			// Simulates every remaining start-destination pair; each result keeps its blocked flag
			// for later filtering.
			MoveResult tmp = null;
			moveResults = new List<MoveResult>();
			moveableTiles.ForEach(o =>
			{
				o.Desti.ForEach(p =>
				{
					 tmp = IdentifyMoveResult(o.Slot, p);
					if (tmp != null)
					{
						moveResults.Add(tmp);
					}
				});
			});
			yield return StartCoroutine(GameEngine.Wait(0f));
		}
		
		private IEnumerator FilterMoveResult()
		{
			combMoveCount = -1;
			noncombMoveCount = -1;
			
			// Comparer type names come from the bot profile with spaces removed. Each must resolve
			// through Type.GetType to a type with a parameterless constructor, or
			// Activator.CreateInstance throws.
			string mc = Singleton<GUtility>.Me.BotTypes[AI_INDEX].CombinatonComparer.Replace(" ", string.Empty);
			string nmc = Singleton<GUtility>.Me.BotTypes[AI_INDEX].NonCombinatonComparer.Replace(" ", string.Empty);
			
			IComparer<MoveResult> mrc =	GetInstance(mc) as IComparer<MoveResult>;
			IComparer<MoveResult> mrnc = GetInstance(nmc) as IComparer<MoveResult>;
			
			if(moveResults != null)
			{
				// Blocked moves are kept as block-move candidates only if they merge or form a
				// chain of at least 3, then they are sorted with the merge comparer.
				blockedResults = moveResults.Where(o => o.IsBlocked == true).ToList();
				
				if(blockedResults != null)
				{
					blockedResults.RemoveAll(bmr => bmr.IsMearge == false && bmr.ChainLength < 3);
					blockedResults.Sort(mrc);
				}
				
				//Remove Possible Invalid Block step
				moveResults.RemoveAll(d => d.IsBlocked == true);
				
				combMoveResults = moveResults.Where(o => o.IsMearge).ToList();
				if(combMoveResults != null)
				{
					combMoveResults.Sort(mrc);
					combMoveCount = combMoveResults.Count;
				}
				
				// Non-merge candidates prefer moves that join at least one neighbour; if there are
				// none, every non-merge move is ranked instead.
				noncombMoveResults = moveResults.Where(o => o.IsMearge == false && o.ChainLength > 1).ToList();
				
				if(noncombMoveResults != null)
				{
					noncombMoveCount = noncombMoveResults.Count;
					if(noncombMoveCount <= 0)
					{
						noncombMoveResults = moveResults.Where(o => o.IsMearge == false).ToList();
					}
					noncombMoveCount = noncombMoveResults.Count;
					noncombMoveResults.Sort(mrnc);
				}
				
				
			}
			
			yield return StartCoroutine(GameEngine.Wait(0f));
		}
		
		public IEnumerator TakeMove(bool isBlockMove = false)
		{
			yield return StartCoroutine(GameEngine.Wait(0f));
			if(!CheckIsTakeBotMove())
			{
				yield break;
			}
			
			yield return StartCoroutine(IdentifyAllPosibleMove());
			
			if(!CheckIsTakeBotMove())
			{
				yield break;
			}
			
			// A merge move is preferred over a non-merge move. A due block move overrides both and
			// resets the block counter.
			moveToTake = null;
			
			if(combMoveResults != null && combMoveCount > 0)
			{
				moveToTake = combMoveResults[COMB_SELCTION];
			}
			else if(noncombMoveResults != null && noncombMoveCount > 0)
			{
				moveToTake = noncombMoveResults[NCOMB_SELCTION];
			}
			
			if(isBlockMove && blockedResults != null && blockedResults.Count > 0)
			{
				Singleton<GUtility>.Me.MoveCount4BM = 0;
				Singleton<GUtility>.Me.IsTime4BM = false;
				
				moveToTake = blockedResults[BM_SELCTION];
				MyDebug.Log("Ready for Block Move");
			}
			
			oTB = null;
			dTB = null;
			
			if(!CheckIsTakeBotMove())
			{
				yield break;
			}
			
			if(moveToTake != null)
			{
				oTB = GetTileBehaviour(moveToTake.OTile.X, moveToTake.OTile.Y);
				dTB = GetTileBehaviour(moveToTake.DTile.X, moveToTake.DTile.Y);
				
				if(oTB != null && dTB != null)
				{
					// The bot clicks like a player: the start, a random pause between MinTimeNT
					// and MaxTimeNT, a recheck, then the destination.
					OnTileSelected(oTB, true);
					minWait =  Singleton<GUtility>.Me.BotTypes[AI_INDEX].Timing[aiTiming].MinTimeNT;
					maxWait = Singleton<GUtility>.Me.BotTypes[AI_INDEX].Timing[aiTiming].MaxTimeNT;
					float randWiat = UnityEngine.Random.Range(minWait, maxWait);
					yield return StartCoroutine(GameEngine.Wait(randWiat));
					
					if(!CheckIsTakeBotMove())
					{
						yield break;
					}
					OnTileSelected(dTB, true);
					Singleton<GUtility>.Me.MoveCount4BM++;
					yield return StartCoroutine(WaitTillIsMoving());
					
				}
			}
			else
			{
				MyDebug.Log("Not move to take");
			}
			
			oTB = null;
			dTB = null;

			if(!CheckIsTakeBotMove())
			{
				yield break;
			}

		}
		
		private void GetCellTarget(Model.Tile tb, ref List<string> vistedGCT, ref  List<Model.Tile> emptyTarget, int valToMatch = 0)
		{
			// A valToMatch of 0 walks empty neighbours; anything else walks filled neighbours.
			// Equal-valued ones are collected recursively. The field is replaced, not modified, by
			// recursive calls, so each foreach keeps iterating its own list.
			filledTilesGCT = new List<Model.Tile>();
			
			if (valToMatch == 0)
			{
				filledTilesGCT = tb.EmptyNeighbours.ToList();
			}
			else
			{
				filledTilesGCT = tb.FilledAnyNeighbours.ToList();
			}
			
			if(filledTilesGCT.Count <= 0)
			{
				return;
			}
			
			foreach (Model.Tile neighbour in filledTilesGCT)
			{
			  if(vistedGCT.Contains(neighbour.ToString()))
			     continue;
			  else
			       vistedGCT.Add(neighbour.ToString());

				TileBehaviour ntb = GetTileBehaviour(neighbour.X, neighbour.Y);
				if (ntb != null && ntb.CurrentValue == valToMatch)
				{
					emptyTarget.Add(neighbour);
					GetCellTarget(neighbour, ref vistedGCT, ref emptyTarget, valToMatch);
				}
			}
		}
		
		private MoveResult IdentifyMoveResult(Model.Tile sTile, DestiInfo dTile)
		{
			sTileB =  GetTileBehaviour(sTile.X, sTile.Y);
			dTileB = GetTileBehaviour(dTile.Dest.X, dTile.Dest.Y);
			
			// Simulates the move by copying the start value into the destination, scoring it, and
			// then restoring the destination's original value.
			int dTileVal = dTileB.CurrentValue;
			
			dTileB.CurrentValue = sTileB.CurrentValue;
			
			MoveResult mr = IdentifyMeargeResult(sTileB, dTileB, dTile.Steps);
			
			mr.IsBlocked = dTile.IsBlocked;
			
			dTileB.CurrentValue = dTileVal;
			return mr;
		}
		
		private MoveResult IdentifyMeargeResult(TileBehaviour oriTB, TileBehaviour destTB, int steps = 0)
		{
			MoveResult mr = new MoveResult();
			
			mr.OTile = oriTB.Tile;
			mr.DTile = destTB.Tile;
			
			// Origin and destination are both visited, so neither counts as a neighbour of the
			// simulated cell.
			vistedTileIMR = new List<string> { oriTB.Tile.ToString(), destTB.Tile.ToString() };
			
			matchedTBs = new List<TileBehaviour>();
			
			GetJointMatch(destTB, ref vistedTileIMR, ref matchedTBs);
			
			mr.DENeighbours = mr.DTile.EmptyNeighbours.ToList().Count;
			mr.DFNeighbours = mr.DTile.FilledAnyNeighbours.ToList().Count;
			
			// The edge test covers the first and last column and row.
			mr.IsOnEadge = mr.DTile.X == 0 || mr.DTile.X == Singleton<GUtility>.Me.CurEMode.Column - 1 || mr.DTile.Y == 0 || mr.DTile.Y == Singleton<GUtility>.Me.CurEMode.Row - 1;
			
			mr.MoveStep = steps;
			
			// A simulated merge writes the merged value into the destination and re-scores without
			// steps, so chained merges add to PosScore and the chain comes from the final state.
			if (matchedTBs.Count >= 3)
			{
				mr.IsMearge = true;
				
				int score = IdentifyMeargeScore(destTB.CurrentValue, matchedTBs.Count);
				mr.PosScore = score;
				
				destTB.CurrentValue = score;
				
				MoveResult tmpMr = IdentifyMeargeResult(oriTB, destTB);
				
				mr.PosScore += tmpMr.PosScore;
				mr.ChainLength = tmpMr.ChainLength;
				mr.ChainValue = tmpMr.ChainValue;
			}
			else
			{
				mr.IsMearge = false;
				
				// Without a merge, the chain length counts the destination; two equal neighbours
				// of a 4 give length 3 and chain value 12.
				mr.ChainLength = matchedTBs.Count + 1;
				
				mr.ChainValue = mr.ChainLength * destTB.CurrentValue;
			}
			
			return mr;
		}
		
		
		private int IdentifyMeargeScore(int movedVal, int matchTilesCount)
		{
			// Mirrors MeargeScore and ExtraTileSocreEffect: four times the value plus bonuses of
			// 1×, 2× and then 4× the value per extra. Five matches of 8 give 32 + 8 + 16 = 56.
			combi = movedVal * 4;
			
			int toAnimExtCount = matchTilesCount - 3;
			
			for (int i = 0; i < toAnimExtCount; i++)
			{
				int multip = 0;
				
				if (i == 0)
				{
					multip = 1;
				}
			
				if (i == 1)
				{
					multip = 2;
				}
				
				if (i >= 2)
				{
					multip = 4;
				}
				
				combi += movedVal * multip;
			}
	
			return combi;
		}
		
		private IEnumerator WaitTillIsMoving()
		{
			// Checks once per frame until the current move and its merges finish.
			while(IsMoving)
			{
				yield return null;
			}
		}
		
		private int GetAITiming()
		{
			// Returns the index of the first profile, before the last, whose Score4Dif is below
			// the local lead, or else the last index. With thresholds [100, 50, 0], a lead of 70
			// picks 1 and a lead of 20 picks 2. Callers need at least one timing entry.
			int listCount = Singleton<GUtility>.Me.BotTypes[AI_INDEX].Timing.Count;
			
			if(listCount > 0)
			{
				listCount -= 1;
			}
			float usrScore = MyScore - OpScore;
			
			int retVal = listCount;
			
			for(int i = 0; i < listCount; i++)
			{
				int std = Singleton<GUtility>.Me.BotTypes[AI_INDEX].Timing[i].Score4Dif;
				if(usrScore > std)
				{
					retVal = i;
					break;
				}
			}
			
			return retVal;
		}
		
		public object GetInstance(string strFullyQualifiedName)
		{
			// Creates an instance by type name; GetType returns null for names it cannot resolve.
			Type type = Type.GetType(strFullyQualifiedName);
			return Activator.CreateInstance(type);
		}
		#endregion
}
