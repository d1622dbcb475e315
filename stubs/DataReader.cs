// Stand-in for the maker's brirelio framework (brirelio.DataReader): only the members that src/ uses.
using brirelio.Next.Log;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace brirelio.DataReader
{
    /// <summary>
    /// Reads items from a source and raises each through OnDataRead, from Start until Stop.
    /// </summary>
    public interface IDataReader<T>
    {
        event EventHandler<T> OnDataRead;

        void Start();

        void Stop();
    }
}

namespace brirelio.DataReader.LorlatroMessage
{
    public class LorlatroReliableMessage
    {
        public string Msg { get; set; }
    }

    public class LorlatroReliableMessageReaderConfig
    {
        public LorlatroReliableMessageReaderConfig(string localIP, int localPort)
        {
            LocalIP = localIP;
            LocalPort = localPort;
        }

        public string LocalIP { get; }

        public int LocalPort { get; }
    }

    /// <summary>
    /// Listens for UDP datagrams on the configured address: one datagram is one message, its text
    /// read as UTF-8.
    /// </summary>
    public class LorlatroReliableMessageReader : IDataReader<LorlatroReliableMessage>
    {
        private readonly LorlatroReliableMessageReaderConfig _config;
        private readonly ILogger _logger;
        private UdpClient _client;

        public LorlatroReliableMessageReader(LorlatroReliableMessageReaderConfig config, ILogger logger = null)
        {
            _config = config;
            _logger = logger;
        }

        public event EventHandler<LorlatroReliableMessage> OnDataRead;

        public void Start()
        {
            var client = new UdpClient(new IPEndPoint(IPAddress.Parse(_config.LocalIP), _config.LocalPort));
            _client = client;
            new Thread(() => receive(client)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            var client = _client;
            _client = null;
            client?.Close();
        }

        private void receive(UdpClient client)
        {
            IPEndPoint from = null;
            try
            {
                while (true)
                {
                    var bytes = client.Receive(ref from);
                    OnDataRead?.Invoke(this, new LorlatroReliableMessage { Msg = Encoding.UTF8.GetString(bytes) });
                }
            }
            catch (Exception ex) when (_client == client)
            {
                _logger?.Error("Reading UDP messages failed", ex);
            }
            catch (Exception)
            {
                // Stop closed the socket.
            }
        }
    }
}
