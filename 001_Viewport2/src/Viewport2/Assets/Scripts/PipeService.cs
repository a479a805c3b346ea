using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Viewport2.Assets.Scripts
{
    /// <summary>
    /// The link to the host over TCP on 127.0.0.1. A message is one line of text ending in "\n",
    /// both ways.
    /// </summary>
    public class PipeService
    {
        private readonly StreamReader reader;
        private readonly StreamWriter writer;
        private ReceivedText onRead;
        private Thread readThread;

        public PipeService(int port, int bufferSize)
        {
            TcpClient client = new TcpClient();
            client.Connect(IPAddress.Loopback, port);
            NetworkStream stream = client.GetStream();
            reader = new StreamReader(stream, Encoding.UTF8, false, bufferSize);
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
        }

        /// <summary>
        /// Raised on a background thread once for each message; reading starts with the first
        /// handler, so that no message comes before it.
        /// </summary>
        public event ReceivedText OnRead
        {
            add
            {
                onRead += value;
                if (readThread == null)
                {
                    readThread = new Thread(Read) { IsBackground = true };
                    readThread.Start();
                }
            }
            remove
            {
                onRead -= value;
            }
        }

        public void Send(string text)
        {
            lock (writer)
            {
                writer.WriteLine(text);
            }
        }

        private void Read()
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    onRead?.Invoke(line);
                }
            }
            catch (IOException)
            {
                // The host closed the link.
            }
        }
    }
}
