// Stand-in for the Photon relay: one client connection; reads one JSON object a line and writes the same way.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class RelayPeer
    {
        // the room it is in (guarded by the relay's lock)
        public RelayRoom Room;

        private readonly TcpClient tcp;
        private readonly StreamWriter writer;
        private readonly object sendLock = new object();

        public RelayPeer(TcpClient tcp)
        {
            this.tcp = tcp;
            tcp.NoDelay = true;
            writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false));
            writer.NewLine = "\n";
            writer.AutoFlush = true;
        }

        // Calls receive for each message until the connection ends.
        public void Run(Action<RelayPeer, JObject> receive)
        {
            try
            {
                var reader = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0)
                        continue;
                    JObject message;
                    try
                    {
                        message = JObject.Parse(line);
                    }
                    catch (JsonException)
                    {
                        message = new JObject();
                    }
                    receive(this, message);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        public void Send(JObject message)
        {
            lock (sendLock)
            {
                try
                {
                    writer.WriteLine(message.ToString(Formatting.None));
                }
                catch (IOException)
                {
                    // the reading side sees the broken connection and drops the peer
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        public void Close()
        {
            tcp.Close();
        }
    }
}
