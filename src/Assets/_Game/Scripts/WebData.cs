/*
 * Performs blocking HTTP requests with HttpWebRequest. The GetDataAsString overloads fill in a
 * 2000 ms timeout, GET, no data and no user agent, and all of them reach GetDataAsStringThread.
 * That method adds the app ID plus hash and auth fields, lets GetResponse encode the fields, send
 * the request and measure header and body sizes, and then reads the body as text, turning failures
 * into a JSON error string instead of an exception. GetFileBytes downloads raw bytes on a worker
 * thread the caller waits for and returns null on failure. LogWebReqResInfo appends a
 * RequestResult's sizes, method, URL and data to a tab-separated log file.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

public class WebData
{
    private const string RELATIVE_PATH = "Log/";
    private const string FILE_SUFFIX = "WebReq_";

    #region OBSOLETE METHODS
    /// <summary>
    /// Each WebURLParse overload ignores its arguments and returns null.
    /// </summary>
    [Obsolete("This is an obsolete method, use \"GetDataAsString\" insted")]
    public string WebURLParse(string url)
    {
        return null;
    } 
    [Obsolete("This is an obsolete method, use \"GetDataAsString\" insted")]
    public string WebURLParse(string url, int timeOut)
    {
        return null;
    }
    [Obsolete("This is an obsolete method, use \"GetDataAsString\" insted")]
    public string WebURLParse(string url, WebMethod method)
    {
        return null;
    }
    [Obsolete("This is an obsolete method, use \"GetDataAsString\" insted")]
    public string WebURLParse(string url, int timeOut, WebMethod method)
    {
        return null;
    }
    [Obsolete("This is an obsolete method, use \"GetDataAsString\" insted")]
    public string WebURLParse(string url, int timeOut, WebMethod method, Dictionary<string, string> data)
    {
        return null;
    }
    #endregion

    #region GET URL DATA AS DEFAULT STRING
    public string GetDataAsString(string url)
    {
        return GetDataAsString(url, 2000, WebMethod.GET, null, string.Empty);
    }
    public string GetDataAsString(string url, string userAgent)
    {
        return GetDataAsString(url, 2000, WebMethod.GET, null, userAgent);
    }
    public string GetDataAsString(string url, int timeOut)
    {
        return GetDataAsString(url, timeOut, WebMethod.GET, null, string.Empty);
    }
    public string GetDataAsString(string url, int timeOut, string userAgent)
    {
        return GetDataAsString(url, timeOut, WebMethod.GET, null, userAgent);
    }
    public string GetDataAsString(string url, WebMethod method)
    {
        return GetDataAsString(url, 2000, method, null, string.Empty);
    }
    public string GetDataAsString(string url, WebMethod method, string userAgent)
    {
        return GetDataAsString(url, 2000, method, null, userAgent);
    }
    public string GetDataAsString(string url, int timeOut, WebMethod method)
    {
        return GetDataAsString(url, timeOut, method, null, string.Empty);
    }
    public string GetDataAsString(string url, int timeOut, WebMethod method, string userAgent)
    {
        return GetDataAsString(url, timeOut, method, null, userAgent);
    }
    public string GetDataAsString(string url, int timeOut, WebMethod method, Dictionary<string, string> data)
    {
        return GetDataAsString(url, timeOut, method, data, string.Empty);
    }
    /// <summary>
    /// Every other GetDataAsString overload ends here; it runs on the calling thread and blocks
    /// until the response is read or fails.
    /// </summary>
    public string GetDataAsString(string url, int timeOut, WebMethod method, Dictionary<string, string> data, string userAgent)
    {
        return GetDataAsStringThread(url, timeOut, method, data, userAgent);
    }

    private string GetDataAsStringThread(string url, int timeOut, WebMethod method, Dictionary<string, string> data, string userAgent)
    {
        MyDebug.Log("Getting ZENVINIA Parameters");
        // A null dictionary is replaced with a new one. A caller's dictionary gets AppID added to
        // it directly, and Dictionary.Add throws if that key is already there; this runs before
        // the try block, so the exception reaches the caller.
        if (data == null)
            data = new Dictionary<string, string>();
        data.Add("AppID", ZENVINIA.ZENVINIARequests.appID);
        // From here on, data is whatever AddHashStampAndAuth returns, and that is what gets sent.
        data = ZENVINIA.RequestCreator.AddHashStampAndAuth(data);
        MyDebug.Log("Getting ZENVINIA Parameters Done");

        HttpWebResponse WRes = null;
        Stream WStream = null;
        StreamReader reader = null;
        RequestResult rReq = null;
        string retValue = string.Empty;
        try
        {
            MyDebug.Log("Getting Response from server");
            rReq = GetResponse(url, timeOut, method, data, userAgent);
            
            MyDebug.Log("Reading Response from server");
            WRes = rReq.WRes;

            MyDebug.Log("getting response streem");
            WStream = WRes.GetResponseStream();
            // The body is decoded with Encoding.Default, whatever charset the server declares.
            reader = new StreamReader(WStream, Encoding.Default);

            MyDebug.Log("reading response streem");
            retValue = reader.ReadToEnd();   //JSON data
            WRes.Close();
        }
        catch (HttpListenerException hle)
        {
            // Each catch turns the failure into {"Error":{"Type":...,"Message":...}}, adding Code
            // for HttpListenerException and InnerException for the general case, with the messages
            // inserted as they are. HttpWebRequest reports timeouts and error status codes as
            // WebException, so those land in the WebException branch.
            retValue = "{\"Error\":{\"Type\":\"HttpListenerException\",\"Code\": \"" + hle.ErrorCode + "\",\"Message\": \"" + hle.Message + "\"}}";
        }
        catch (ProtocolViolationException pve)
        {
            retValue = "{\"Error\":{\"Type\":\"ProtocolViolationException\",\"Message\": \"" + pve.Message + "\"}}";
        }
        catch (WebException we)
        {
            retValue = "{\"Error\":{\"Type\":\"WebException\",\"Message\": \"" + we.Message + "\"}}";
        }
        catch (Exception ex)
        {
            retValue = "{\"Error\":{\"Type\":\"Exception\",\"Message\": \"" + ex.Message + "\", \"InnerException\": \"" + (ex.InnerException != null ? ex.InnerException.Message : string.Empty) + "\"}}";
        }
        finally
        {
            WRes = null;
            WStream = null;
            reader = null;
        }
        return retValue;
    }

    /// <summary>
    /// Builds the request from the fields, sends it and returns a RequestResult holding the open
    /// response. Nothing is caught here, so errors propagate to the caller.
    /// </summary>
    private RequestResult GetResponse(string url, int timeOut, WebMethod method, Dictionary<string, string> data, string userAgent)
    {
        HttpWebResponse WRes;
        RequestResult rReq = new RequestResult();

        string sendingData = string.Empty;
        if (data != null && data.Count > 0)
        {
            foreach (KeyValuePair<string, string> keyVal in data)
                sendingData += keyVal.Key + "=" + UnityEngine.WWW.EscapeURL(keyVal.Value) + "&";
            sendingData = sendingData.TrimEnd('&');
        }

        if (method == WebMethod.GET && sendingData.Length > 0)
        {
            //add querystring with append string as per url is end with "? or not"
            MyDebug.Log("Update url for get request with query string");
            if (!url.EndsWith("?") && !url.Contains("?"))
                url += "?";
            else if (!url.EndsWith("&"))
                url += "&";

            url += sendingData;

            url = url.TrimEnd('&');
            url = url.TrimEnd('?');
        }
        MyDebug.Log(string.Format("URL: {0}?\nRawData: {1}", url, sendingData));

        //add data first before creating web request
        rReq.url = url;
        rReq.rawData = sendingData;
        // The method is recorded as the enum name for logging and is sent upper-cased.
        rReq.method = method.ToString();


        MyDebug.Log("creating web resuest for url");
        HttpWebRequest WReq = (HttpWebRequest)HttpWebRequest.Create(url);

        #region ADD SECURE WEB BASIC REQUIREMENT.
        MyDebug.Log("Apply creditian deatil for secure url need");
        WReq.Credentials = CredentialCache.DefaultCredentials;
        // ServerCertificateValidationCallback is a process-wide static, so every call replaces the
        // callback for all HttpWebRequests in the app.
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
        #endregion
        // Timeout is in milliseconds and applies to GetResponse and GetRequestStream.
        WReq.Timeout = timeOut;
        WReq.Method = method.ToString().ToUpper();

        // An empty user agent leaves the request's default in place.
        if(!string.IsNullOrEmpty(userAgent))
            WReq.UserAgent = userAgent;

        MyDebug.LogWarning("UserAgent for Requset is: " + WReq.UserAgent);

        // POST sends the fields as an ASCII form body, and ContentLength has to be set before
        // GetRequestStream is called. The stream is disposed even if the write throws. GET and
        // other methods send no body.
        if (method == WebMethod.POST && sendingData.Length > 0)
        {
            MyDebug.Log("adding post data for post request");
            byte[] sendData = Encoding.ASCII.GetBytes(sendingData);
            WReq.ContentType = "application/x-www-form-urlencoded";
            WReq.ContentLength = sendData.LongLength;

            Stream newStream = WReq.GetRequestStream();
            try
            {
                newStream.Write(sendData, 0, sendData.Length);
            }
            finally
            {
                newStream.Dispose();
            }
        }

        MyDebug.Log("adding header to request");
        // Header size is the ASCII byte count of the header block's text. ContentLength is -1 when
        // no body was set, as for a GET, so it is clamped to 0; the response side does the same
        // when the server sends no Content-Length.
        string headerString = WReq.Headers.ToString();
        rReq.WReqHeaderLength = (int)Encoding.ASCII.GetBytes(headerString).LongLength;
        rReq.WReqBodyLength = (int)WReq.ContentLength;
        rReq.WReqBodyLength = (rReq.WReqBodyLength < 0) ? 0 : rReq.WReqBodyLength;
        rReq.WReqHeaderLength = (rReq.WReqHeaderLength < 0) ? 0 : rReq.WReqHeaderLength;

        MyDebug.Log("Getting Raw Response from Url");
        // This throws WebException on a timeout or an error status, so no RequestResult is
        // returned.
        WRes = (HttpWebResponse)WReq.GetResponse();

        rReq.WResBodyLength = (int)WRes.ContentLength;
        string resHeaderString = WRes.Headers.ToString();
        rReq.WResHeaderLength = (int)Encoding.ASCII.GetBytes(resHeaderString).LongLength;
        rReq.WResBodyLength = (rReq.WResBodyLength < 0) ? 0 : rReq.WResBodyLength;
        rReq.WResHeaderLength = (rReq.WResHeaderLength < 0) ? 0 : rReq.WResHeaderLength;

        //add result first so, we can properly disposs it if occure anu problem.
        rReq.WRes = WRes;

        return rReq;
    }
    #endregion

    #region GET SEND DATA AS BYTES 
    public byte[] GetFileBytes(string url)
    {
        return GetFileBytes(url, 2000);
    }

    /// <summary>
    /// The worker thread is joined at once, so the caller blocks for the whole download and gets
    /// the result through the captured retValue.
    /// </summary>
    public byte[] GetFileBytes(string url, int timeOut)
    {
        byte[] retValue = null;
        Thread T = new Thread(delegate()
        {
            retValue = GetFileBytesThread(url, timeOut);
        });
        T.Start();
        T.Join();
        return retValue;
    }

    /// <summary>
    /// Copies the response stream into memory in 4096-byte chunks until Read returns 0. On any
    /// exception the result is null, and retStrValue is only a JSON-like summary written to the
    /// log.
    /// </summary>
    private byte[] GetFileBytesThread(string url, int timeOut)
    {
        HttpWebRequest WReq;
        HttpWebResponse WRes;
        int Length;
        byte[] retValue = null;
        string retStrValue;

        try
        {
            WReq = (HttpWebRequest)HttpWebRequest.Create(url);

            #region ADD SECURE WEB BASIC REQUIREMENT.
            WReq.Credentials = CredentialCache.DefaultCredentials;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            #endregion

            WReq.Timeout = timeOut;
            WReq.Method = "GET";
            WRes = (HttpWebResponse)WReq.GetResponse();

            Stream resStream = WRes.GetResponseStream();
            MemoryStream memStream = new MemoryStream();
            byte[] buffer = new byte[4096];
            int read;
            while ((read = resStream.Read(buffer, 0, buffer.Length)) > 0)
                memStream.Write(buffer, 0, read);
            retValue = memStream.ToArray();
            Length = retValue.Length;

            MyDebug.Log("File length : " + retValue.Length + " - " + Length);
            retStrValue = "{\"data\":{\"Result\":\"Success\",\"Data Length\": \"" + retValue.Length +
                        "\",\"Header\": \"" + WRes.Headers + "\"}\"Content Type\": \"" + WReq.ContentType + "\"}}";
            WRes.Close();
        }
        catch (HttpListenerException hle)
        {
            retValue = null;
            retStrValue = "{\"Error\":{\"Type\":\"HttpListenerException\",\"Code\": \"" + hle.ErrorCode +
                            "\",\"Message\": \"" + hle.Message + "\"}}";
        }
        catch (ProtocolViolationException pve)
        {
            retValue = null;
            retStrValue = "{\"Error\":{\"Type\":\"ProtocolViolationException\",\"Message\": \"" + pve.Message + "\"}}";
        }
        catch (WebException we)
        {
            retValue = null;
            retStrValue = "{\"Error\":{\"Type\":\"WebException\",\"Message\": \"" + we.Message + "\"}}";
        }
        catch (Exception ex)
        {
            retValue = null;
            retStrValue = "{\"Error\":{\"Type\":\"Exception\",\"Message\": \"" + ex.Message + "\"}}";
        }
        finally
        {
            WRes = null;
            WReq = null;
        }
        MyDebug.Log(retStrValue);
        return retValue;
    }
    #endregion

    /// <summary>
    /// Accepts a server certificate only when there are no SSL policy errors, so an invalid or
    /// mismatched certificate makes the request fail with a WebException.
    /// </summary>
    public bool ValidateServerCertificate(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// These fields are static and written without a lock, so every WebData instance and every call
    /// shares them; the logger is created on first use.
    /// </summary>
    private static FileLoger logger;
    private static bool isLogFilePresent;
    private static long totalInOut;

    private static string headerLine;
    private static string logData;
    /// <summary>
    /// Appends one tab-separated row per request, and writes the header row only when the log file
    /// did not exist before this call. Total In Out is the sum of the four sizes: a request body of
    /// 0, request header of 120, response body of 500 and response header of 200 give 820. The
    /// timestamp is UTC.
    /// </summary>
    public static void LogWebReqResInfo(RequestResult rr)
    {
        if (logger == null)
            logger = new FileLoger(RELATIVE_PATH, FILE_SUFFIX);

        isLogFilePresent = IxlaVel.Gaming.Engine.IO.File.FileExists(logger.FullPath, logger.FileName);

        totalInOut = rr.WReqBodyLength + rr.WReqHeaderLength + rr.WResBodyLength + rr.WResHeaderLength;
        headerLine = "Executed On\tTotal In Out\tReq Body Length\tReq Header Length\tRes Body Length\tRes Head Length\tMethod\tURL\tRawData\n";
        logData = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"), totalInOut,
                                rr.WReqBodyLength, rr.WReqHeaderLength, rr.WResBodyLength, rr.WResHeaderLength, rr.method, rr.url, rr.rawData);

        if (!isLogFilePresent)
            logger.Log(headerLine);
        logger.Log(logData);
    }
}

/// <summary>
/// Carries one request's open response, the sizes GetResponse measured (negatives clamped to 0),
/// and the URL, encoded data and method name it sent. Fields stay 0 or empty until set, and WRes
/// stays null.
/// </summary>
public class RequestResult
{

    public HttpWebResponse WRes;
    public int WReqBodyLength;
    public int WReqHeaderLength;
    public int WResBodyLength;
    public int WResHeaderLength;

    public string url;
    public string rawData;
    public string method;

    public RequestResult()
    {
        WReqBodyLength = 0;
        WReqHeaderLength = 0;
        WResBodyLength = 0;
        WResHeaderLength = 0;

        url = string.Empty;
        rawData = string.Empty;
        method = string.Empty;
    }
}
