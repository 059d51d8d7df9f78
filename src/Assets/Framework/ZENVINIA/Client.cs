using System;
using IxlaVel.Gaming.Engine;
using UnityEngine;

namespace ZENVINIA
{
    /// <summary>
    /// The ZENVINIA client on the NewZENVINIA object: sends the requests (requestQueue) and keeps the login and the current battle.
    /// </summary>
    public class Client : MonoBehaviour
    {
        public static Client Instance { get; private set; }

        public RequestQueue requestQueue;
        public FBHandler fbHandler = new FBHandler();

        /// <summary> Logged in to ZENVINIA, as a guest or with Facebook. </summary>
        public bool isLoggedIn;

        /// <summary> The battle being played. </summary>
        public Battle curBattle;

        void Awake()
        {
            Instance = this;
            requestQueue = new RequestQueue(this);
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// Logs in to Facebook through the game's FBService; once logged in, the ZENVINIA player becomes the Facebook user (MergePlayer).
        /// </summary>
        public void LoginToFacebookRequest()
        {
            Singleton<FBService>.Me.FacebookLoginEvent -= OnFacebookLoggedIn;
            Singleton<FBService>.Me.FacebookLoginEvent += OnFacebookLoggedIn;
            Singleton<FBService>.Me.GetFBMP();
        }

        private void OnFacebookLoggedIn()
        {
            Singleton<FBService>.Me.FacebookLoginEvent -= OnFacebookLoggedIn;

            string facebookId = PluginManager.FacebookUserId();
            if (string.IsNullOrEmpty(facebookId) || facebookId == ZENVINIARequests.playerID)
            {
                PlayerProfile.isLoggedInAsGuest = false;
                isLoggedIn = true;
                return;
            }

            requestQueue.Add(ZENVINIARequests.MergePlayer(() =>
            {
                PlayerProfile.isLoggedInAsGuest = false;
                isLoggedIn = true;
                ZENVINIARequests.Log("logged in with Facebook as " + facebookId);
                ZENVINIAManager.Instance.SetFacebookPlayerData();
            }, ZENVINIARequests.playerID, facebookId, PlayerProfile.myNickname));
        }

        /// <summary>
        /// Reports the result of an Elo game against opponentId; winner: "player", "opponent" or "draw".
        /// </summary>
        public void ReportEloResultRequest(string opponentId, string winner)
        {
            requestQueue.Add(ZENVINIARequests.ReportEloResult(() =>
            {
                ZENVINIARequests.Log("Elo result reported");
            }, opponentId, winner));
        }

        /// <summary>
        /// Stores the shopping data on the server; the server's copy comes back through ZENVINIAHandler.ShoppingDataUpdated.
        /// </summary>
        public void UpdateShopingData(string shoppingData)
        {
            requestQueue.Add(ZENVINIARequests.SetPlayerData((pub, storedShoppingData) =>
            {
                ZENVINIAHandler.ShoppingDataUpdatedEvent(storedShoppingData);
            }, PlayerProfile.myNickname, null, null, null, null, shoppingData));
        }

        /// <summary>
        /// Reports the player's round of the current battle; the server's view of the battle becomes curBattle.
        /// </summary>
        public void ReportDuelScoreRequest(float score, string scoreText, string primaryData, byte[] additionalData)
        {
            if (curBattle == null)
            {
                ZENVINIARequests.LogError("ReportDuelScoreRequest: no battle is being played");
                if (ZENVINIARequests.errorDelegate != null)
                {
                    ZENVINIARequests.errorDelegate("no battle is being played");
                }
                return;
            }

            requestQueue.Add(ZENVINIARequests.ReportDuelScore(battle =>
            {
                curBattle = battle;
                if (battle.isCompleted)
                {
                    PlayerProfile.battleCount = (PlayerProfile.battleCount ?? 0) + 1;
                }
                UploadGhost(battle.battleAdditionalData, additionalData);
            }, curBattle.opponentId, score, scoreText, curBattle.currentRound, primaryData, additionalData != null));
        }

        /// <summary>
        /// Starts a battle for a Facebook friend with the player's score; the friend joins it from the invite.
        /// </summary>
        public void InitBattleRequest(int totalRounds, float score, string scoreText, string primaryData, byte[] additionalData)
        {
            requestQueue.Add(ZENVINIARequests.InitBattle(battleAdditionalData =>
            {
                UploadGhost(battleAdditionalData, additionalData);
            }, new string[0], new string[0], totalRounds, score, scoreText, primaryData, additionalData != null));
        }

        /// <summary>
        /// Starts a random battle with the player's score.
        /// </summary>
        public void ReportRandomBattleRequest(int totalRounds, float score, string scoreText, string primaryData, byte[] additionalData)
        {
            requestQueue.Add(ZENVINIARequests.ReportRandomBattle(battleAdditionalData =>
            {
                UploadGhost(battleAdditionalData, additionalData);
            }, totalRounds, score, scoreText, primaryData));
        }

        // The server answers a score that needs a ghost with the url to put it at; the ghost goes there as Base64 text.
        private void UploadGhost(string ghostUrl, byte[] additionalData)
        {
            if (additionalData == null || string.IsNullOrEmpty(ghostUrl))
            {
                return;
            }

            requestQueue.Add(ZENVINIARequests.SetBattleDataOnGhost(() =>
            {
                ZENVINIARequests.Log("ghost uploaded");
            }, ghostUrl, Convert.ToBase64String(additionalData)));
        }
    }
}
