using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Player;
using SharedMemory;
using UnityEngine;
using Xunit;

namespace Viewport2.Tests
{
    /// <summary>
    /// Plays the host: creates the shared arrays under Comms' default buffer name, listens on
    /// Comms' default port and builds a fresh scene that connects to it.
    /// </summary>
    internal sealed class Host : IDisposable
    {
        private const string BufferName = "GaeaTest";
        private const int Port = 3363;

        private readonly TcpListener listener;
        private readonly TcpClient client;
        private readonly StreamReader reader;
        private readonly StreamWriter writer;

        public Host()
        {
            Heights = new[] { Create("", 512 * 512), Create("-1", 1024 * 1024), Create("-2", 1), Create("-4", 1) };
            Colors = new[] { Create("-c", 512 * 512 * 3), Create("-1c", 1), Create("-2c", 1), Create("-4c", 1) };
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Comms = ViewportScene.Build();
            FrameLoop.Frame();
            client = listener.AcceptTcpClient();
            reader = new StreamReader(client.GetStream());
            writer = new StreamWriter(client.GetStream()) { NewLine = "\n", AutoFlush = true };
        }

        public SharedArray<float>[] Heights { get; }

        public SharedArray<float>[] Colors { get; }

        public Comms Comms { get; }

        public Material[] Materials => Comms.SURFACE.GetComponent<Renderer>().materials;

        public void Send(string command)
        {
            writer.WriteLine(command);
        }

        /// <summary>
        /// Runs frames until the viewport sends a line.
        /// </summary>
        public string Receive()
        {
            Task<string> line = reader.ReadLineAsync();
            Stopwatch clock = Stopwatch.StartNew();
            while (!line.Wait(2))
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "The viewport sent nothing.");
                FrameLoop.Frame();
            }
            return line.Result;
        }

        /// <summary>
        /// Sends the command and a handshake, and runs frames until the handshake is answered;
        /// returns what the viewport sent before that.
        /// </summary>
        public List<string> Do(string command)
        {
            Send(command);
            Send("0x01");
            List<string> replies = new List<string>();
            for (string line = Receive(); line != "0x02"; line = Receive())
            {
                replies.Add(line);
            }
            return replies;
        }

        public void StopListening()
        {
            listener.Stop();
        }

        public void Dispose()
        {
            client.Dispose();
            listener.Stop();
            foreach (SharedArray<float> array in Heights.Concat(Colors))
            {
                array.Dispose();
            }
        }

        private static SharedArray<float> Create(string suffix, int length)
        {
            return new SharedArray<float>(BufferName + suffix, length);
        }
    }
}
