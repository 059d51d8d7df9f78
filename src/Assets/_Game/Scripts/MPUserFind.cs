/*
 * Shows a player's profile picture and turn-colour border on the material of this object's
 * Renderer. DownloadPlayerImage first puts up a default picture. It then shows a cached JPEG named
 * by player ID under the ProfilePic folder of the data path, and downloads a new copy from the
 * stored photo URL when needed. The own player's ID and URL come from GUtility progress data, and
 * the opponent's come from PhotonClient. SetBorder reuses the file name and ownership flag that
 * the last download call stored. Awake must run first, since it sets the folder and the material.
 */
using System.Collections;
using UnityEngine;
using IxlaVel.Gaming.Engine;
using IxlaVel.Gaming.Engine.IO;
using System;

public class MPUserFind : MonoBehaviour {

    #region PUBLIC AND PRIVATE VARIABLE
    public string PlayerImageProp = "_MainTex";
    public string TurnColor = "_VColor";
	private Material _curMat;	
	private Material curMat
	{
		get { return _curMat; }
		set { _curMat = value; }
	}
	
    private Color myColor;
    private string location;
    private bool isOwn = false;
    private string localFileName = "";
    private string imageID = "";
    private string fbImgUrl= "";
    #endregion

    #region START, UPDATE AND AWAKE METHODS
  
	private void Awake(){
        
        
		location = File.DataPath + "ProfilePic/";
        curMat = this.GetComponent<Renderer>().material;
    }
    void Start() 
	{
		curMat = this.GetComponent<Renderer>().material;
    }
    // Update is called once per frame
    void Update() 
	{
    }
    #endregion

    #region IMAGE METHODS 
    public IEnumerator DownloadPlayerImage(bool isOwnnImage) 
	{
        
        isOwn = isOwnnImage;
        SetProfileImage("", isOwn);
                
        if (isOwn)
        {
            imageID = Singleton<GUtility>.Me.PProgress.MyFBInfo.ID;
            fbImgUrl = Singleton<GUtility>.Me.PProgress.MyFBInfo.PhotoURL;
        }
        else
        {
            imageID = Singleton<PhotonClient>.Me.APlayerID;
            fbImgUrl = Singleton<PhotonClient>.Me.APlayerFBPUrl;
        }
        localFileName = imageID + ".jpg";
        if (IxlaVel.Gaming.Engine.IO.File.FileExists(location, localFileName)) 
		{
            SetProfileImage(location + localFileName, isOwnnImage);
            // When a cached file exists, the coroutine stops there for the own picture once
            // IsMyImageFirstTime is false, and for the opponent during bot play. Otherwise the
            // cached image stays up and a download replaces it.
            if ((isOwn && !Singleton<GUtility>.Me.IsMyImageFirstTime) || (!isOwn && Singleton<GUtility>.Me.IsBotPlay))
				yield break;
            if (isOwn)
				MyDebug.Log("Start Download self image from MP User Find");
        }
		
        if (!string.IsNullOrEmpty(fbImgUrl)) 
		{
			if (fbImgUrl.StartsWith("https://"))
                fbImgUrl = fbImgUrl.Replace("https://", "http://");
			
            WWW www = new WWW(fbImgUrl);
            yield return www;
			
            // Only an error-free download is written to disk, overwriting the cached file, and for
            // the own picture it clears the first-time flag; a failed download is only logged.
            if (string.IsNullOrEmpty(www.error)) 
			{
                if (isOwn)
                    Singleton<GUtility>.Me.IsMyImageFirstTime = false;
				
				
                byte[] fileData = www.bytes;
                IxlaVel.Gaming.Engine.IO.File.WriteFile(location, localFileName, fileData);
				
                yield return StartCoroutine(GameEngine.Wait(1.0f));
                SetProfileImage(location + localFileName, isOwn);
            } 
			else 
			{
                MyDebug.Log("error in downlaod image ERROR: " + www.error);
            }
        }
    }

    /// <summary>
    /// Picks a default texture by seat: as first player, the own picture is DefaultProPoc[1] and
    /// the opponent's is [2]; as second player the two swap; any other state uses [0]. A non-empty
    /// file name replaces it with the loaded file, and a null texture leaves the material as it
    /// was.
    /// </summary>
    private void SetProfileImage(string fileName = "", bool isMe = false)
    {
        Texture2D profileImage;
        if (Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs1st)
            profileImage = (isMe ? Singleton<GUtility>.Me.DefaultProPoc[1] : Singleton<GUtility>.Me.DefaultProPoc[2]);
        else if (Singleton<GUtility>.Me.PlayerState == PlayerStates.InRoomAs2nd)
            profileImage = (isMe ? Singleton<GUtility>.Me.DefaultProPoc[2] : Singleton<GUtility>.Me.DefaultProPoc[1]);
        else
            profileImage = Singleton<GUtility>.Me.DefaultProPoc[0];

        if (!string.IsNullOrEmpty(fileName))
            profileImage = IxlaVel.Gaming.Engine.IO.Image.LoadTextrure(fileName);
        if (profileImage != null)
            curMat.SetTexture(PlayerImageProp, profileImage);
    }
    #endregion

    public void SetBorder(PlayerStates state) 
	{
        if (state == PlayerStates.InRoomAs1st)
            myColor = Singleton<GUtility>.Me.PColors[1];
        else if (state == PlayerStates.InRoomAs2nd)
            myColor = Singleton<GUtility>.Me.PColors[2];
        else
            myColor = Singleton<GUtility>.Me.PColors[0];
        curMat.SetColor(TurnColor, this.myColor);
        // localFileName is the bare ID.jpg name, or empty before any download, and an empty name
        // applies only the default picture.
        SetProfileImage(localFileName, isOwn);
    }
}
