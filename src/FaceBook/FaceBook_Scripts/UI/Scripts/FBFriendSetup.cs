using System.Collections;
using UnityEngine;
using IxlaVel.Gaming.Engine;
using IxlaVel.Gaming.Engine.IO;
using GarviZoTranslator;

// A row of the Facebook friend list (and the player's own picture and name): id, name, picture and
// the challenge button.
public class FBFriendSetup : MonoBehaviour
{
    public string FBID = string.Empty;
    public TextMesh FBName;
    public string URL = string.Empty;
    public Button BTN;
    public TextTranslator ChallTextTT;

    public Renderer ProfilePic;
    public string PlayerImageProp = "_MainTex";

    // Shows the cached picture (File.DataPath/ProfilePic/<FBID>.jpg), downloading it when it is missing
    // or when this run has not fetched it yet
    public IEnumerator DownloandMyImage(bool isOwn)
    {
        string location = File.DataPath + "ProfilePic/";
        string localFileName = FBID + ".jpg";

        SetImage(Singleton<GUtility>.Me.DefaultProPoc[0]);
        if (File.FileExists(location, localFileName))
        {
            SetImage(Image.LoadTextrure(location + localFileName));
            if ((isOwn && !Singleton<GUtility>.Me.IsMyImageFirstTime) || (!isOwn && !Singleton<GUtility>.Me.IsFriendListFirstTime))
                yield break;
        }

        if (string.IsNullOrEmpty(URL))
            yield break;

        string url = URL.StartsWith("https://") ? URL.Replace("https://", "http://") : URL;
        WWW www = new WWW(url);
        yield return www;

        if (this == null)
            yield break;

        if (string.IsNullOrEmpty(www.error))
        {
            if (isOwn)
                Singleton<GUtility>.Me.IsMyImageFirstTime = false;
            File.WriteFile(location, localFileName, www.bytes);
            SetImage(Image.LoadTextrure(location + localFileName));
        }
        else
        {
            MyDebug.Log("FBFriendSetup::DownloandMyImage => error in download image of " + FBID + " ERROR: " + www.error);
        }
    }

    private void SetImage(Texture2D image)
    {
        if (image != null && ProfilePic != null)
            ProfilePic.material.SetTexture(PlayerImageProp, image);
    }
}
