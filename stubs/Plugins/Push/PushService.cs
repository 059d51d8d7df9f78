// Stand-in for the platform's push notification service (APNs / Firebase): registering gives the device a token, and
// each push that the game's server sent to that token wakes the game through the receiver it registered. The server
// stand-in keeps its pushes at /push/TOKEN, which this service fetches every 2 s.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Push
{
    public class PushService : MonoBehaviour
    {
        string inbox;
        Action<string> receiver;

        // Registers the device with the service at this address; returns the device's token.
        public static string Register(string server, Action<string> receiver)
        {
            string token = Guid.NewGuid().ToString("N");
            var service = new GameObject("PushService").AddComponent<PushService>();
            DontDestroyOnLoad(service.gameObject);
            service.inbox = server + "/push/" + token;
            service.receiver = receiver;
            return token;
        }

        IEnumerator Start()
        {
            while (true)
            {
                yield return new WaitForSeconds(2f);
                WWW www = new WWW(inbox);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                    foreach (string push in JsonConvert.DeserializeObject<List<string>>(www.text))
                        receiver(push);
            }
        }
    }
}
