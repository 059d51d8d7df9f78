/*
 * Acts as the game's client for an HTTP game-server API: each request builds a form dictionary
 * with "key" and "method", sends it through WebData.GetDataAsString to apiURL, and reads a JSON
 * "results" object back into GUtility's player progress or challenge fields. Start derives
 * serverURL and apiURL from Server2Use, so requests sent before Start go to empty URLs. Status,
 * coin, login, stats and device-token calls run on new Threads and return nothing. Challenge and
 * room calls run as coroutines that drive the challenge popup, GameEngine.CurrentLayer and the
 * switch to MainMenu. Login/logout events, pause/quit and the ChallangeResp notification trigger
 * these calls, and opBet, chalFBID and lastLayer carry state between them.
 */
using ZENVINIA;
using Prime31;
using IxlaVel.Gaming.Engine;
using IxlaVel.Gaming.Engine.IO;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake assigns this instance to Singleton&lt;WebService&gt;.Me, so other code reaches it only
/// through that static; it also uses StartCoroutine and Invoke, so it has to live on an active
/// GameObject.
/// </summary>
public class WebService : Singleton<WebService> {

	/// <summary>
	/// Start joins a base address and an API script name as base + "/" + script to form apiURL; the
	/// live base address is not a constant but is read from a plugin parameter in Awake.
	/// </summary>
	private const string DEV_SERVER_URL = "http://game-server.example";
	private const string AWS_TEST_SERVER_URL = "http://game-server.example";
	private const string DEV_API_URL = "client.php";
	private const string AWS_TEST_API_URL = "client.php";
	private const string AWS_LIVE_API_URL = "client.php";

	//For Fb Match
	private int opBet    = 0;
	/// <summary>
	/// Counts friend-list responses that contained a "result" key; from the second one onward
	/// IsFriendListFirstTime is cleared.
	/// </summary>
	private int friendListGetCount = 0;
	[Space(10f)]
	public Server Server2Use;
	[Space(10f)]
	public GameObject ChRespPopup;
	public TextMesh ChOpNameText;
	public TextMesh ChRespText;
	[Space(10f)]
	public GarviZoTranslator.TextTranslator TTWantToPaly;	
	public GarviZoTranslator.TextTranslator TTBtnYes;
	public GarviZoTranslator.TextTranslator TTBtnNo;

	/// <summary>
	/// FB ID of the challenger from the last RetriveChallenge response; cleared at the start of
	/// every check, and passed as opponentid when the player accepts.
	/// </summary>
	private string chalFBID = string.Empty;
	/// <summary>
	/// Layer that was active before the popup opened, restored by AdjustLayer and cleared once
	/// used.
	/// </summary>
	private string lastLayer = string.Empty;
	/// <summary>
	/// True while the popup waits for the player; ChallangeResp sets it false so the timed
	/// auto-hide in GiveChaAutoResponse does nothing.
	/// </summary>
	private bool isAutoResponse = true;	
	private string opName = string.Empty;

	/// <summary>
	/// Sent as the "key" field of the requests that read KEY.
	/// </summary>
	public  string KEY             = "YOUR_WEBSERVICE_KEY";
	public WebMethod WebSMethod    = WebMethod.POST;	
	/// <summary>
	/// Timeout in milliseconds passed to every GetDataAsString call.
	/// </summary>
	public int TimeOutMS           = 5000;	
	/// <summary>
	/// Local y positions the popup is tweened to: VPosY when shown, HPosY when hidden.
	/// </summary>
	public float VPosY = 6.01f;
	public float HPosY = 12f;
	[Space(10f)]
	[Range(1,10)] public int ChallangeChDur = 5;
	[Range(1,10)] public int ChallangeReChDur = 2;

	/// <summary>
	/// Built in Start and sent with every request.
	/// </summary>
	public string UserAgent {get; private set;}
	/// <summary>
	/// Filled in Awake so it is ready before Start builds the live URLs from it.
	/// </summary>
	public string AWS_LIVE_SERVER_URL {get; private set;}

	/// <summary>
	/// Empty until Start runs its server switch.
	/// </summary>
	private string apiURL          = string.Empty;
	private string serverURL       = string.Empty;

	#region Unity call

	void Awake() {
		Singleton<WebService>.Me = this;

		//Challange Notification Listnet
		SingletonAuto<NotificationCentre>.Me.AddObserver(this, "ChallangeResp");

		// Read in Awake, before Start, because the AWSLive branch in Start builds serverURL and
		// apiURL from this value.
		AWS_LIVE_SERVER_URL = PluginManager.GetLocalParameter("ZENVINIA_SERVER");
	}

	// Use this for initialization
	void Start () {

		// Produces a string shaped like "Cell Connect/<AppVersion>; (<platform>; <OS>; <device
		// model>/<device name>)".
		UserAgent = "Cell Connect/" + 
					Singleton<GUtility>.Me.AppVersion + 
					"; (" + 
					Application.platform + 
					"; " + 
					SystemInfo.operatingSystem + 
					"; " + 
					SystemInfo.deviceModel + 
					"/" + 
					SystemInfo.deviceName + 
					")";


		#region AppVar
		// Sets the server root, used by CheckGameVersion, and the API endpoint, used by all other
		// requests.
		switch(Server2Use) {
		case Server.DeveloperLocal:
			this.serverURL    = DEV_SERVER_URL;
			this.apiURL       = DEV_SERVER_URL + "/" + DEV_API_URL;
			break;
		case Server.AWSTest:
			this.serverURL    = AWS_TEST_SERVER_URL;
			this.apiURL       = AWS_TEST_SERVER_URL + "/" + AWS_TEST_API_URL;
			break;
		case Server.AWSLive:
			this.serverURL    = AWS_LIVE_SERVER_URL;
			this.apiURL       = AWS_LIVE_SERVER_URL + "/" + AWS_LIVE_API_URL;
			break;
		// An unknown server value logs an error and pauses the editor through Debug.Break; both
		// URLs stay empty.
		default:
			Debug.LogError("Invalid Server");
			Debug.Break();
			break;
		}

		#endregion
	}
	#endregion

	/// <summary>
	/// Subscribes to FBService login/logout while enabled; OnDisable removes the same handlers so a
	/// disabled instance no longer sends status or login requests.
	/// </summary>
	private void OnEnable() {
		Singleton<FBService>.Me.FacebookLoginEvent += FacebookLoginEListner;
		Singleton<FBService>.Me.FacebookLogoutEvent += FacebookLogoutEListner;
	}

	private void OnDisable() {
		Singleton<FBService>.Me.FacebookLoginEvent -= FacebookLoginEListner;
		Singleton<FBService>.Me.FacebookLogoutEvent -= FacebookLogoutEListner;
	}

	/// <summary>
	/// Runs only when FBService reports a valid FB session. Resuming reports Busy outside MainMenu
	/// and Free inside it; pausing reports Offline. Each report runs on its own thread.
	/// </summary>
	private void OnApplicationPause(bool isPause) {
		if(Singleton<FBService>.Me.IsValidFB()) {
			if(!isPause) {
				if(!Application.loadedLevelName.Equals("MainMenu")) {
					WBSetUserStatusThread(UserWBStatus.Busy);
				} else {
					WBSetUserStatusThread(UserWBStatus.Free);
				}
			} else {
				WBSetUserStatusThread(UserWBStatus.Offline);
			}
		}
	}

	/// <summary>
	/// Reports Offline on quit through a background thread.
	/// </summary>
	private void OnApplicationQuit() {
		if(Singleton<FBService>.Me.IsValidFB()) {
			WBSetUserStatusThread(UserWBStatus.Offline);
		}
	}

	/// <summary>
	/// Downloads "&lt;serverURL&gt;/&lt;Platform&gt;.txt" and takes its first space-separated token
	/// of the first line as the required version. Example: the file starts "1.5 update" and
	/// AppVersion is 1.4, so the result is false. An empty response returns true.
	/// </summary>
	public bool CheckGameVersion() {
		bool returnValue                = true;
		string serverData               = string.Empty;
		string webURLPath               = string.Empty;		

		//Instance of web loader
		var wd                          = new WebData();

		webURLPath                      = string.Format("{0}/{1}.txt", this.serverURL, Singleton<GUtility>.Me.Platform);
		serverData                      = wd.GetDataAsString(webURLPath, TimeOutMS, WebSMethod, this.UserAgent);

		if(!string.IsNullOrEmpty(serverData)) {
			// Passes '\n' and ' ' as separators and keeps only record [0], field [0].
			serverData                  = File.GetRecrordsFromText(serverData, '\n', ' ')[0][0];
			float actualVersion;
			// If the token does not parse, TryParse leaves actualVersion at 0, so the comparison
			// below passes.
			float.TryParse(serverData, out actualVersion);

			returnValue                 = Singleton<GUtility>.Me.AppVersion >= actualVersion;//Check Install Game Version is >= Actual
		}
		
		return returnValue;
	}

	/// <summary>
	/// Waits through GameEngine.Wait(0) first, then starts the login, status and coin threads. No
	/// order among those three is enforced. The pending-challenge check runs last, inside this
	/// coroutine.
	/// </summary>
	public IEnumerator StartSevices() {

		yield return StartCoroutine(GameEngine.Wait(0f));

		WBSetFBLoginThread();
		WBSetUserStatusThread (UserWBStatus.Free);
		WBSetCoinThread ();

		//Check for Callenge
		yield return StartCoroutine(WBCheckChallange());
	}

	#region Listener
	/// <summary>
	/// Repeats the login, Free status and coin sync from StartSevices, without the challenge check.
	/// </summary>
	private void FacebookLoginEListner() {
		MyDebug.Log("WebServices::FacebookLoginEListner => Faceboook Login Done");

		MyDebug.Log("WebServices::FacebookLoginEListner => Calling FB Loging Web Services");
		WBSetFBLoginThread();
		
		MyDebug.Log("WebServices::FacebookLoginEListner => Calling Set Status Services");
		WBSetUserStatusThread (UserWBStatus.Free);
		
		MyDebug.Log("WebServices::FacebookLoginEListner => Calling Set Coin Services");
		WBSetCoinThread ();
	}

	private void FacebookLogoutEListner(string message) {
		MyDebug.Log("WebServices::FacebookLogoutEListner => Faceboook Logout Done");
		WBSetUserStatusThread(UserWBStatus.Offline);
	}
	#endregion

	#region Web Services Thread

	#region WBConcurrentUsers

	/// <summary>
	/// Runs on the caller's thread and returns the "ccu" value from "results", or 0 when the
	/// response is missing, not a JSON object, lacks the key or does not parse.
	/// </summary>
	public int WBConcurrentUsers() {
		MyDebug.Log("WebServices::WBAddToken => Add Device Token Web Service called in Thread");

		string serverData                = string.Empty;
		int result                       = 0;

		//Instance of web loaded
		var wd                           = new WebData();

		Dictionary<string, string> urlData = new Dictionary<string, string>() {
			{"key", KEY},
			{"method", "ConcurrentUsers"}
		};

		serverData                       = wd.GetDataAsString(this.apiURL, TimeOutMS, WebSMethod, urlData, UserAgent);

		MyDebug.Log("WebServices::WBAddToken => Response\n" + serverData);

		var jo                           = Json.decode(serverData) as JsonObject;
		result                           = 0;

		if(jo != null && jo.ContainsKey("results")) {
			var rs = (JsonObject)jo["results"];
			if(rs.ContainsKey("ccu")) {
				int.TryParse(rs["ccu"].ToString(), out result);
			}
		}

		return result;
	}

	#endregion

	#region WBSetMPParams

	/// <summary>
	/// Each *Thread method in this region starts a new Thread and returns at once. Nothing joins it
	/// or gets a result back; the response is only logged or written into GUtility's progress.
	/// </summary>
	public void WBSetMPParamsThread() {
		Thread thread = new Thread( this.WBSetMPParams );
		thread.Start();
	}

	private void WBSetMPParams() {
		MyDebug.Log("WebServices::WBSetMPParams => Set MP Parameters Web Service called in Thread");

		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                          = new WebData();
		

		// Pushes the local Modes[3] wins and losses and MultiplayerPoints, keyed by the stored FB
		// ID.
		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "SetMPParams"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID},
			{"wins", Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon.ToString()},
			{"loses", Singleton<GUtility>.Me.PProgress.Modes[3].MatchLost.ToString()},
			{"points", Singleton<GUtility>.Me.PProgress.MultiplayerPoints.ToString()}
		};

		serverData                          = wd.GetDataAsString (this.apiURL, 
		                                                          TimeOutMS, 
		                                                          WebSMethod,
		                                                          urlData, UserAgent);

		MyDebug.Log("WebServices::WBSetMPParams => Response\n" + serverData);
	}
	#endregion
	
	#region WBGetMPParams
	public void WBGetMPParamsThread() {
		Thread thread = new Thread( this.WBGetMPParams );
		thread.Start();
	}

	/// <summary>
	/// Overwrites each local stat only when its key is in "results"; missing keys leave the local
	/// value unchanged.
	/// </summary>
	private void WBGetMPParams() {
		MyDebug.Log("WebServices::WBGetMPParams => Set MP Parameters Web Service called in Thread");

		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "GetMPParams"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID}
		};
		
		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBGetMPParams => Response\n" + serverData);

		

		int wins       = 0;
		int loses      = 0;
		int points     = 0;

		var jo = Json.decode(serverData) as JsonObject;
		if(jo != null && jo.ContainsKey("results")) {
			var rs    = (JsonObject)jo["results"];
			if(rs != null) {
				if(rs.ContainsKey("wins")) {
					// If the value does not parse, TryParse leaves wins at 0, and that 0 is still
					// stored; the same holds for loses and points below.
					int.TryParse(rs["wins"].ToString(), out wins);
					Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon     = wins;
				}
				if(rs.ContainsKey("loses")) {
					int.TryParse(rs["loses"].ToString(), out loses);
					Singleton<GUtility>.Me.PProgress.Modes[3].MatchLost    = loses;
				}
				if(rs.ContainsKey("points")) {
					int.TryParse(rs["points"].ToString(), out points);
					Singleton<GUtility>.Me.PProgress.MultiplayerPoints = points;
				}
			}
		}

		// Progress is saved even when the response was empty and nothing changed.
		Singleton<GUtility>.Me.SavePProgres();

	}
	#endregion

	#region WBAddToken
	public void WBAddTokenThread() {
		Thread thread = new Thread( this.WBAddToken );
		thread.Start();
	}

	private void WBAddToken() {
		MyDebug.Log("WebServices::WBAddToken => Add Device Token Web Service called in Thread");

		string serverData                = string.Empty;

		string name = Singleton<GUtility>.Me.PProgress.MyFBInfo.Name;
		// An empty name, or one starting with "G_", is sent as "Guest"; for example "G_4821"
		// becomes "Guest".
		name = string.IsNullOrEmpty(name) || name.StartsWith("G_") ? "Guest" : name;

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "AddDeviceToken"},
			{"name", name},
			{"devicetoken", Singleton<GUtility>.Me.PProgress.PushToken},
			{"platform", Singleton<GUtility>.Me.Platform.ToLower()}
		};

		// fbid is included only when the plugin reports an active FB login.
		if(PluginManager.IsFacebookLoggedIn()) {
			urlData.Add("fbid", PluginManager.FacebookUserId());
		}

		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBAddToken => Response\n" + serverData);
	}
	#endregion

	#region WBSetUserStatus
	/// <summary>
	/// The lambda captures status, so each call sends its own value even when several threads
	/// overlap.
	/// </summary>
	public void WBSetUserStatusThread(UserWBStatus status) {
		Thread thread = new Thread( () => 
                                   {
		                             this.WBSetUserStatus(status);
		                           });
		thread.Start();
	}
	private void WBSetUserStatus(UserWBStatus status) {
		MyDebug.Log("WebServices::WBSetUserStatus => Set User Status Web Service called in Thread");

		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "UpdateUserStatus"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID},
			{"userstatus", status.ToString().ToLower()}
		};
		
		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBSetUserStatus => Response\n" + serverData);
	}
	#endregion
	
	#region WBSetFBLogin
	public void WBSetFBLoginThread() {
		Thread thread = new Thread( this.WBSetFBLogin );
		thread.Start();
	}


	/// <summary>
	/// Registers the FB login with the server, sending ID, access token, platform, push token and
	/// mpv "3", plus the nickname when logged in. It then merges the server's multiplayer stats
	/// ("results.mp") with local progress and, if needed, pushes the merged values back.
	/// </summary>
	private void WBSetFBLogin() {
		MyDebug.Log("WebServices::WBSetFBLogin => Facebook Login Web Service called in Thread");

		MyDebug.Log("WebServices::WBSetFBLogin 0");

		MyDebug.Log("key " + (string.IsNullOrEmpty(KEY) ? "missing" : "set"));
		MyDebug.Log(" ,fbid " + Singleton<GUtility>.Me.PProgress.MyFBInfo.ID);
		MyDebug.Log(", fbaccesstoken " + (string.IsNullOrEmpty(Singleton<GUtility>.Me.PProgress.MyFBInfo.Token) ? "missing" : "set"));
		MyDebug.Log(", platform " + Singleton<GUtility>.Me.Platform.ToLower());
		// Logs "set" or "missing" for the key and token instead of their values.
		MyDebug.Log(", mpv" + (3).ToString());
		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                           = new WebData();

		MyDebug.Log("WebServices::WBSetFBLogin 1");

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "FacebookLogin"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID},
			{"fbaccesstoken", Singleton<GUtility>.Me.PProgress.MyFBInfo.Token},
			{"platform", Singleton<GUtility>.Me.Platform.ToLower()},
			{"devicetoken", Singleton<GUtility>.Me.PProgress.PushToken},
			{"mpv", (3).ToString()}
		};

		MyDebug.Log("WebServices::WBSetFBLogin 2");

		if(PluginManager.IsFacebookLoggedIn()) {
			urlData.Add("nickname", PlayerProfile.myNickname);
		}

		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBSetFBLogin => Response\n" + serverData);

		MyDebug.Log("ebServices::WBSetFBLogin 4");

		int wins       = 0;
		int loses      = 0;
		int points     = 0;
		string id = string.Empty;

		// id comes from results.id; wins, loses and points come from results.mp and stay 0 when
		// absent or unparseable.
		var jo = Json.decode(serverData) as JsonObject;
		if(jo != null && jo.ContainsKey("results")) {
			var rs    = (JsonObject)jo["results"];
			if(rs.ContainsKey("id")) {
				id = rs["id"].ToString();
			}
			if(rs != null && rs.ContainsKey("mp")) {
				var mp = (JsonObject)rs["mp"];
				if(mp != null) {
					if(mp.ContainsKey("wins")) {
						int.TryParse(mp["wins"].ToString(), out wins);
					}
					if(mp.ContainsKey("loses")) {
						int.TryParse(mp["loses"].ToString(), out loses);
					}
					if(mp.ContainsKey("points")) {
						int.TryParse(mp["points"].ToString(), out points);
					}
				}
			}
		}

		//Update user data acording to server, may be update from another divice
		bool isNeedUpdate = false;

		MyDebug.Log(Singleton<GUtility>.Me.PProgress.MyFBInfo.ID + " - " + id);
		// A guest or empty local ID adds the server stats to the local ones and always pushes them
		// back. For example, local wins 2 plus server wins 5 gives 7.
		if(string.IsNullOrEmpty(Singleton<GUtility>.Me.PProgress.MyFBInfo.ID) || Singleton<GUtility>.Me.PProgress.MyFBInfo.ID.StartsWith("G_")) {
			MyDebug.Log("Mearge stat from Guest to loged in user");
			Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon   += wins;
			Singleton<GUtility>.Me.PProgress.Modes[3].MatchLost  += loses;
			Singleton<GUtility>.Me.PProgress.MultiplayerPoints   += points;
			isNeedUpdate = true;
		} else if(Singleton<GUtility>.Me.PProgress.MyFBInfo.ID.Equals(id)) {
			MyDebug.Log("Update stat for Same user");
			isNeedUpdate                                       = (wins != Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon 		||
		                                                       loses != Singleton<GUtility>.Me.PProgress.Modes[3].MatchLost			||
		                                                       points != Singleton<GUtility>.Me.PProgress.MultiplayerPoints);
			Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon     = 	Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon < wins 				? wins : Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon;
			Singleton<GUtility>.Me.PProgress.Modes[3].MatchLost    =	Singleton<GUtility>.Me.PProgress.Modes[3].MatchLost < loses 			? loses : Singleton<GUtility>.Me.PProgress.Modes[3].MatchLost;
			Singleton<GUtility>.Me.PProgress.MultiplayerPoints 	   =	Singleton<GUtility>.Me.PProgress.MultiplayerPoints < points		 		? points : Singleton<GUtility>.Me.PProgress.MultiplayerPoints;
		} else if(!string.IsNullOrEmpty(id) && !Singleton<GUtility>.Me.PProgress.MyFBInfo.ID.Equals(id)) {
			MyDebug.Log("Replace stat for old user to new user");
			Singleton<GUtility>.Me.PProgress.Modes[3].MatchWon     = wins;
			Singleton<GUtility>.Me.PProgress.Modes[3].MatchLost    = loses;
			Singleton<GUtility>.Me.PProgress.MultiplayerPoints     = points;
		}

		MyDebug.Log("====> isNeed to update on server: " + isNeedUpdate);

		Singleton<GUtility>.Me.SavePProgres();

		//Send Data on server if required
		if(isNeedUpdate) {
			// Starts another thread from this background thread to send the merged stats with
			// SetMPParams.
			WBSetMPParamsThread();
		}
	}
	#endregion

	#region WBSetCoin
	public void WBSetCoinThread() {
		Thread thread = new Thread( this.WBSetCoin );
		thread.Start();
	}

	/// <summary>
	/// Sends the current local coin total under the "AddCoin" method, keyed by the stored FB ID.
	/// </summary>
	private void WBSetCoin() {
		MyDebug.Log("WebServices::WBSetCoin => Set User Coin Web Service called in Thread");

		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "AddCoin"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID},
			{"coin", Singleton<GUtility>.Me.PProgress.Coins.ToString()}
		};
		
		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBSetCoin => Response\n" + serverData);
	}
	#endregion
	#endregion

	#region Web Servies

	#region WBGetFriendList
	/// <summary>
	/// Runs on the caller's thread and returns an empty list unless the response has a "result"
	/// key. That key is singular here, unlike the "results" used elsewhere. Each array element must
	/// carry fbid, fbname and fbpicture.
	/// </summary>
	public List<FBUser> WBGetFriendList() {
		MyDebug.Log("WebServices::WBSetCoin => Get Friend list web Service Called");

		var friendList                   = new List<FBUser>();
		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "GetFacebookFriend"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID}
		};
		
		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBGetFriendList => Response\n" + serverData);

		var jo                           = Json.decode(serverData) as JsonObject;
		if(jo != null && jo.ContainsKey("result")) {
			friendListGetCount++;
			//Check for First time
			if(friendListGetCount > 1) {
				Singleton<GUtility>.Me.IsFriendListFirstTime = false;
			}

			var results = (JsonArray)jo["result"];
			foreach(JsonObject j in results) {
				var user      = new FBUser();
				user.ID       = j["fbid"].ToString();
				user.Name     = j["fbname"].ToString();
				user.PhotoURL = j["fbpicture"].ToString();

				friendList.Add(user);
			}
			MyDebug.Log("Friends Found: " + friendList.Count);
		}
		return friendList;
	}
	#endregion

	#region WBGetAIInfo
	/// <summary>
	/// Returns true only when "results" contains userID, userName and imagePath. Otherwise all
	/// three out values stay empty strings.
	/// </summary>
	public bool WBGetAIInfo(out string name, out string photURL, out string uid) {
		MyDebug.Log("WebServices::WBGetAIInfo => Get AI Info Web Service called");

		string serverData                = string.Empty;
		bool resultVar                   = false;

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "GetAIInfo"}
		};
		
		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBGetAIInfo => Response\n" + serverData);

		var jo                           = (JsonObject)Json.decode(serverData);
		name                = string.Empty;
		uid					= string.Empty;
		photURL             = string.Empty;

		if(jo != null && jo.ContainsKey("results")) {

			var results = (JsonObject)jo["results"];

			if(results != null && results.ContainsKey("userID") && results.ContainsKey("userName") && results.ContainsKey("imagePath")) {
				resultVar = true;
				name    = results["userName"].ToString();
				uid		= results["userID"].ToString();
				photURL = results["imagePath"].ToString();
			}
		
		}

		MyDebug.Log(string.Format("Name: {0}, ID: {1}, IPath: {2}", name, uid, photURL));
		return resultVar;
	}
	#endregion

	#region WBSendChallenge
	/// <summary>
	/// Shows the FriendStatus message, then sends the challenge on this coroutine step. The outcome
	/// depends on the response: a "free" opponent schedules a busy message 15 s later, a "message"
	/// code picks one of three messages, and every other path shows FriendBusy at once.
	/// </summary>
	public IEnumerator WBSendChallenge(string opFBID, int betAmount) {
		MyDebug.Log("WebServices::WBSendChallenge => Send Challenge Web Service called with ID: " + opFBID + " Bet: " + betAmount);

		string serverData                = string.Empty;

		MyDebug.Log("Open Messegae window");
		Singleton<GUtility>.Me.ShowMMes(MMesType.FriendStatus);

		MyDebug.Log("Creating web access");
		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "Challenge"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID},
			{"coin", betAmount.ToString()},
			{"opponentfbid", opFBID}
		};

		MyDebug.Log("Calling Web Service");
		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBSendChallenge => Response\n" + serverData);
		MyDebug.Log("Parsing Result");
		var jo                           = (JsonObject)Json.decode(serverData);
		MyDebug.Log("Reading Result");
		if(jo != null && jo.ContainsKey("results")) {
			var rs = (JsonObject)jo["results"];
			MyDebug.Log("Reading Result");
			if(rs != null) {
				MyDebug.Log("Checking For opponent status : " + rs.ContainsKey("opponnentStatus"));
				// The key is read as spelled, "opponnentStatus", and must match the server's field
				// name exactly.
				if(rs.ContainsKey("opponnentStatus") && rs["opponnentStatus"] != null) {
					string st = rs["opponnentStatus"].ToString();
					MyDebug.Log("opponent status is: " + st);
					if(st.ToLower().Equals("free")) {
						// WBRetriveRooms cancels this pending call with CancelInvoke, so a room
						// reply within 15 s suppresses the busy message.
						Invoke("ShowFriendBusy", 15f);
						MyDebug.Log("opponent status is: " + st + " exit from method");
						yield break;
					}
				} else if(rs.ContainsKey("message") && rs["message"] != null) {
					string st = rs["message"].ToString();
					// "-1" shows YouHasOlder, "1" shows FriendHasOlder, and any other message
					// shows FriendBusy.
					if(st.Equals("-1")) {
						Singleton<GUtility>.Me.ShowMMes(MMesType.YouHasOlder);
						yield break;
					} else if(st.Equals("1")) {
						Singleton<GUtility>.Me.ShowMMes(MMesType.FriendHasOlder);
						yield break;
					} else {
						Singleton<GUtility>.Me.ShowMMes(MMesType.FriendBusy);
						yield break;
					}
				}
			}
		}
		MyDebug.Log("Showing Friend Busy");
		Singleton<GUtility>.Me.ShowMMes(MMesType.FriendBusy);
		yield break;
	}

	/// <summary>
	/// Called only by name through Invoke and cancelled by name in WBRetriveRooms, so renaming it
	/// breaks both.
	/// </summary>
	private void ShowFriendBusy() {
		Singleton<GUtility>.Me.ShowMMes(MMesType.FriendBusy);
	}
	#endregion
	#region WBCheckChallange
	/// <summary>
	/// Starts WBCheckChallange as a coroutine on this object with no initial wait.
	/// </summary>
	public void WBCheckChallangeThread() {
		StartCoroutine(WBCheckChallange());
	}

	/// <summary>
	/// Waits the given seconds, then requests a pending challenge for the stored FB ID.
	/// GetDataAsString returns the response directly, so the parsing happens in the same step.
	/// </summary>
	public IEnumerator WBCheckChallange(float wait = 0) {
		MyDebug.Log("WebServices::WBCheckChallange => Check Challenge Web Service called");

		yield return StartCoroutine(GameEngine.Wait(wait));

		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "RetriveChallenge"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID}
		};
		
		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBCheckChallange => Response\n" + serverData);

		WBCheckChallangeData(serverData);
	}

	/// <summary>
	/// Clears chalFBID, then fills challenger ID, name and bet and opens the popup only when
	/// "results" has a non-null challengeid. A missing "coin" means a free challenge with bet 0.
	/// </summary>
	private void WBCheckChallangeData(string serverData) {

		MyDebug.Log("CheckChallange:: >> " + serverData);
		
		var rs                           = Json.decode(serverData) as JsonObject;
		chalFBID                            = string.Empty;
		if(rs != null && rs.ContainsKey("results")) {
			rs                              = (JsonObject)rs["results"];
			if(rs.ContainsKey("challengeid") && rs["challengeid"] != null) {
				chalFBID                    = rs["fbid"].ToString();
				opName                         = rs["fbname"].ToString();
				opBet                           = 0;
				if(rs.ContainsKey("coin")) {
					int.TryParse(rs["coin"].ToString(), out opBet);
				} else {
					opBet = 0;
				}

				//Adjusting Name
				opName                         = (opName.Length > 15) ? GameEngine.Left(opName, 12) + "..." : opName;

				ChOpNameText.text              = opName;

				// A positive bet uses the "wantsPlay" text and inserts the amount; a bet of 0 or
				// less uses "wantsPlayFree" with "0".
				if(opBet > 0) {
					TTWantToPaly.key           = "wantsPlay";	
				} else {
					TTWantToPaly.key           = "wantsPlayFree";		
				}
				TTWantToPaly.textToInsert[0]   = (opBet > 0) ? opBet.ToString() : "0";
				TTWantToPaly.Refresh();
				TTBtnYes.Refresh();
				TTBtnNo.Refresh();

				ShowChallengePopup();
			}
		}

		MyDebug.Log("CheckChallange:: >> Done");
	}

	/// <summary>
	/// Saves the current layer unless the popup layer is already active, so a second challenge does
	/// not overwrite the real layer with "ChallengeNotif". It then slides the popup into view,
	/// switches to the popup layer and starts the auto-hide timer.
	/// </summary>
	private void ShowChallengePopup() {

		if(!GameEngine.CurrentLayer.Equals("ChallengeNotif")) {
			lastLayer = GameEngine.CurrentLayer;
		}
		GameEngine.CurrentLayer = "Wait";
		isAutoResponse = true;

		ChRespPopup.SetActive(true);

		TTWantToPaly.Refresh();
		TTBtnYes.Refresh();
		TTBtnNo.Refresh();

		iTween.MoveTo(ChRespPopup, iTween.Hash("y", VPosY,   "time", 0.25f,  "islocal", true, "ignoreitmescale", true));

		GameEngine.CurrentLayer = "ChallengeNotif";

		StartCoroutine(GiveChaAutoResponse());
	}
	
	/// <summary>
	/// After 5 s the popup is hidden if the player has not answered. No ChallengeResponse request
	/// is sent on this path.
	/// </summary>
	private IEnumerator GiveChaAutoResponse() {
		yield return StartCoroutine(GameEngine.Wait(5f));
		if(!isAutoResponse) {
			yield break;
		}

		StartCoroutine(HideChallangePopup());
	}
	
	/// <summary>
	/// Sets the layer to "Wait" unless a message is showing, slides the popup up, and waits 0.25 s
	/// to match the tween time before deactivating it. It then restores the saved layer.
	/// </summary>
	private IEnumerator HideChallangePopup() {

		if(!GameEngine.CurrentLayer.Equals("MMes") && string.IsNullOrEmpty(Singleton<GUtility>.Me.ShowMsgLastLayer)) {
			GameEngine.CurrentLayer = "Wait";
		}

		iTween.MoveTo(ChRespPopup, iTween.Hash("y", HPosY,   "time", 0.25f,  "islocal", true, "ignoreitmescale", true));
		
		yield return new WaitForSeconds(0.25f);
		
		ChRespPopup.SetActive(false);

		AdjustLayer();
	}

	/// <summary>
	/// Without a message box, the saved layer becomes current again. With "MMes" showing, the saved
	/// layer is handed to MMLastLayer so the message returns to it when closed. Either way
	/// lastLayer is cleared, and nothing happens when it is empty.
	/// </summary>
	private void AdjustLayer() {
		if(!string.IsNullOrEmpty(lastLayer) && !GameEngine.CurrentLayer.Equals("MMes")) {
			GameEngine.CurrentLayer = lastLayer;
			lastLayer                  = string.Empty;
		} else if(!string.IsNullOrEmpty(lastLayer) && GameEngine.CurrentLayer.Equals("MMes")) {
			Singleton<GUtility>.Me.MMLastLayer = lastLayer;
			lastLayer                  = string.Empty;
		}
	}
	#endregion
	#region WBGiveResponseToChallange
	/// <summary>
	/// Any button answer stops the auto-hide. Only "yes" with enough coins sends a response; for
	/// example, 50 coins against a 100 bet shows notEnoughCoins instead. Any other answer only
	/// hides the popup.
	/// </summary>
	private void ChallangeResp(ButtonEventArgs args) {
		isAutoResponse = false;
		var responseStatus = args.Data;
		if(responseStatus.ToLower().Equals("yes")) {
			if(Singleton<GUtility>.Me.PProgress.Coins < opBet) {
				// AdjustLayer runs before the message opens, so it consumes lastLayer; the
				// HideChallangePopup call below then finds it empty and leaves the layer alone.
				AdjustLayer();
				Singleton<GUtility>.Me.ShowCustMessage("oops", "notEnoughCoins", string.Empty, MessageButtonStyle.OK);
				chalFBID = string.Empty;
				opBet       = 0;
			} else {
				StartCoroutine(WBGiveResponseToChallange(responseStatus.ToLower(), chalFBID));
			}
		}
		StartCoroutine(HideChallangePopup());
	}

	/// <summary>
	/// Sends the player's answer with the current opBet. On "yes" with a "free" user status and an
	/// opponent ID in the reply, it creates the match room name and moves to MainMenu with
	/// "FBMatch-Create". Any other "yes" outcome shows FriendBusy. opBet and ChResFBBet are reset
	/// only when the match is not started.
	/// </summary>
	public IEnumerator WBGiveResponseToChallange(string resonse, string opponentid) {
		MyDebug.Log("WebServices::WBGiveResponseToChallange => Challenge Response Web Service called with Response: " + resonse + " Opponet ID: " + opponentid);

		if(resonse.Equals("yes")) {
			Singleton<GUtility>.Me.ShowMMes(MMesType.FriendStatus);
		}

		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key", KEY},
			{"method", "ChallengeResponse"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID},
			{"opponentfbid", opponentid},
			{"coin", opBet.ToString()},
			{"status", resonse}
		};
		
		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBGiveResponseToChallange => Response\n" + serverData);

		if(resonse.Equals("yes")) {

			// Cleared before parsing, so a failed reply cannot leave an older opponent or room ID
			// in place.
			Singleton<GUtility>.Me.ChFBOpID      = string.Empty;
			Singleton<GUtility>.Me.ChFBRoomID    = string.Empty;

			string userstatus                 = string.Empty;

			var jo                               = (JsonObject)Json.decode(serverData);
			if(jo != null && jo.ContainsKey("results")) {
				var rs                        = (JsonObject)jo["results"];
				if(rs != null) {
					if(rs.ContainsKey("userstatus")) {
						userstatus            = rs["userstatus"].ToString();
					}
					if(rs.ContainsKey("opponentfbid")) {
						Singleton<GUtility>.Me.ChFBOpID  = rs["opponentfbid"].ToString();
					}

					if(userstatus.ToLower().Equals("free") && !string.IsNullOrEmpty(Singleton<GUtility>.Me.ChFBOpID)) {
						
						Singleton<GUtility>.Me.ChResFBBet             = opBet;
						//Create RoomID

						Singleton<GUtility>.Me.ChFBRoomID             = ("fb-cha-" + Singleton<GUtility>.Me.PProgress.MyFBInfo.ID).ToLower();

						MyDebug.Log("Room ID: " + Singleton<GUtility>.Me.ChFBRoomID);

						Singleton<PhotonClient>.Me.DisconnectFromServer(false, true);
						//Wait for PhotonDisconnect
						yield return StartCoroutine(GameEngine.Wait(3f));

						Singleton<GUtility>.Me.GoToMenu         = "FBMatch-Create";

						// Outside MainMenu the scene is loaded; inside it, a "CheckMenuSystem"
						// notification is posted instead, which reads the GoToMenu value set
						// above.
						if(!Application.loadedLevelName.Equals("MainMenu")) {
							Application.LoadLevel("MainMenu");
						} else {
							SingletonAuto<NotificationCentre>.Me.PostNotification(this, "CheckMenuSystem");
						}
						yield break;
					}
				}
			}
			//Show user busy if control reach here
			Singleton<GUtility>.Me.ShowMMes(MMesType.FriendBusy);
		}
		opBet = 0;
		Singleton<GUtility>.Me.ChResFBBet = 0;
	}
	#endregion

	#region FB Match Challenge
	//Retirve rooms
	public void RetriveRoomsForChallange() {
		// Starts the room lookup with no initial wait.
		StartCoroutine(WBRetriveRooms(0));
	}
	/// <summary>
	/// Cancels any pending busy message from WBSendChallenge, waits, then asks for a room the
	/// challenged friend created. When both opponent ID and room ID are known, it stores the bet,
	/// disconnects through PhotonClient, sets "FBMatch-Join", deletes the room record and moves to
	/// MainMenu. Otherwise the bet fields are reset.
	/// </summary>
	public IEnumerator WBRetriveRooms(float wait = 0f) {
		MyDebug.Log("WebServices::WBRetriveRooms => Retrive Room Info for FB Match Web Service called");

		CancelInvoke("ShowFriendBusy");

		yield return StartCoroutine(GameEngine.Wait(wait));

		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                           = new WebData();

		// This request uses its own key literal and always POST, instead of KEY and WebSMethod.
		var urlData = new Dictionary<string, string> ()
		{
			{"key", "YOUR_WEBSERVICE_KEY"},
			{"method", "RetriveRoomChallenge"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID}
		};

		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebMethod.POST,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBRetriveRooms => Response\n" + serverData);

		string roomchallengeid = string.Empty;

		var jo                           = (JsonObject)Json.decode(serverData);
		if(jo != null && jo.ContainsKey("results")) {
			var rs = (JsonObject)jo["results"];
			if(rs != null) {
				if(rs.ContainsKey("fbid")) {
					Singleton<GUtility>.Me.ChResFBOpID     = rs["fbid"].ToString();
				}
				if(rs.ContainsKey("roomid")) {
					Singleton<GUtility>.Me.ChResFBRoomID   = rs["roomid"].ToString();
				}
				if(rs.ContainsKey("fbname")) {
					Singleton<GUtility>.Me.ChResFBOpName   = rs["fbname"].ToString();
				}
				if(rs.ContainsKey("roomchallengeid")) {
					roomchallengeid= rs["roomchallengeid"].ToString();
				} else {
					opBet = 0;
				}

				MyDebug.Log(roomchallengeid);

				// The bet is reset here whatever the branch above did, then comes from "coin" if
				// present, or stays 0 for a free challenge.
				opBet = 0;
				if(rs.ContainsKey("coin")) {
					int.TryParse(rs["coin"].ToString(), out opBet);
				} else {
					MyDebug.Log("There are no coin info in bet challenge detail, count as free challenge");
				}

				// The check reads the GUtility fields, which the keys above overwrite only when
				// present in this response.
				if(!string.IsNullOrEmpty(Singleton<GUtility>.Me.ChResFBOpID) && !string.IsNullOrEmpty(Singleton<GUtility>.Me.ChResFBRoomID)) {
					Singleton<GUtility>.Me.ChResFBBet = opBet;

					Singleton<PhotonClient>.Me.DisconnectFromServer(false, true);
					//Wait for PhotonDisconnect
					yield return StartCoroutine(GameEngine.Wait(1.5f));

					Singleton<GUtility>.Me.GoToMenu = "FBMatch-Join";
					//WB Delet Room

					StartCoroutine(WBDeleteRoomChallange(roomchallengeid));

					if(!Application.loadedLevelName.Equals("MainMenu")) {
						Application.LoadLevel("MainMenu");
					} else {
						SingletonAuto<NotificationCentre>.Me.PostNotification(this, "CheckMenuSystem");
					}
					
					yield break;
				}
			}
		}
		opBet = 0;
		Singleton<GUtility>.Me.ChResFBBet = 0;
	}

	//Delete Room Notification fron our service if changelleger get response
	public IEnumerator WBDeleteRoomChallange(string roomchallengeid) {
		MyDebug.Log("WebServices::WBDeleteRoomChallange => Delete Room from our server Web Service called with room ChallengeID " + roomchallengeid);

		string serverData                = string.Empty;

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key",  KEY},
			{"method", "DeleteRoomChallenge"},
			{"roomchallengeid", roomchallengeid},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID}
		};

		serverData                       = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBDeleteRoomChallange => Response\n" + serverData);
		yield break;
	}

	//Create FB room to our server
	public IEnumerator WBCreateFBChallageRoom(string opid, string roomid, int coin) {
		MyDebug.Log("WebServices::WBCreateFBChallageRoom => Create room info on our server Web Service called with OP ID:" + opid + " room id: " + roomid + ", coins: " + coin);

		MyDebug.Log("Creating Fixed Name Room: " + roomid + " WB Server");

		//Instance of web loaded
		var wd                           = new WebData();

		var urlData = new Dictionary<string, string> ()
		{
			{"key",  KEY},
			{"method", "CreateRoom"},
			{"fbid", Singleton<GUtility>.Me.PProgress.MyFBInfo.ID},
			{"opponentfbid", opid},
			{"coin", coin.ToString()},
			{"roomid", roomid}
		};

		string serverData                = wd.GetDataAsString (this.apiURL, 
		                                                       TimeOutMS, 
		                                                       WebSMethod,
		                                                       urlData, UserAgent);

		MyDebug.Log("WebServices::WBCreateFBChallageRoom => Response\n" + serverData);

		yield break;
	}
	#endregion
	#endregion
}
