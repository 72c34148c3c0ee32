/*
 * Sits between the program and the server as its HTTP proxy: each connection gets its own thread,
 * which reads the request head, logs the URL and waits on the released event if the URL matches a
 * held text. It then either answers from Answers or forwards the head to the upstream port and
 * copies the reply back. Count lets a test wait for a request to arrive or finish, and Release or
 * Dispose lets held requests go on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NorvaLia.WM6.Tests
{
    /// <summary>
    /// An HTTP proxy in front of the API stand-in, as a slow network: it holds back each request
    /// whose URL contains one of the held texts until Release, answers those that contain the text
    /// of an answer with its body, and passes the others on at once.
    /// </summary>
    public class Proxy : IDisposable
    {
        /// <summary>
        /// Code page 28591 maps each byte 0 to 255 to the char of the same value, so the head built
        /// byte by byte turns back into the same bytes when forwarded.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        /// <summary>
        /// Port 0 lets the system pick a free port, read back through Port.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly ManualResetEvent released = new ManualResetEvent(false);
        private readonly int upstream;
        private readonly string[] held;
        private readonly List<string> requests = new List<string>();
        /// <summary>
        /// Guarded by the requests lock like requests, so Count reads both lists under one lock.
        /// </summary>
        private readonly List<string> done = new List<string>();
        public readonly Dictionary<string, string> Answers = new Dictionary<string, string>();

        public Proxy(int upstream, params string[] held)
        {
            this.upstream = upstream;
            this.held = held;
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    // Ends when Dispose stops the listener and AcceptTcpClient throws.
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>How many requests whose URL contains the text have come in, or have been answered.</summary>
        public int Count(string text, bool answered = false)
        {
            lock (requests)
            {
                return (answered ? done : requests).Count(u => u.Contains(text));
            }
        }

        public void Release()
        {
            released.Set();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                var head = new StringBuilder();
                // Reads one byte at a time up to the blank line, so nothing past the head is read;
                // a connection closed early is dropped.
                while (!head.ToString().EndsWith("\r\n\r\n"))
                {
                    int b = stream.ReadByte();
                    if (b < 0)
                    {
                        return;
                    }
                    head.Append((char)b);
                }
                // For a proxy request the second word of the request line is the full URL.
                string url = head.ToString().Split(' ')[1];
                lock (requests)
                {
                    requests.Add(url);
                }
                if (held.Any(url.Contains))
                {
                    // Manual reset: once set, every held thread, and every later one, goes on.
                    released.WaitOne();
                }
                string answer = Answers.Where(a => url.Contains(a.Key)).Select(a => a.Value).FirstOrDefault();
                if (answer != null)
                {
                    byte[] body = Encoding.UTF8.GetBytes(answer);
                    // HTTP/1.0 with Content-Length; the connection closes when client is disposed.
                    byte[] reply = Latin1.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + body.Length + "\r\n\r\n");
                    stream.Write(reply, 0, reply.Length);
                    stream.Write(body, 0, body.Length);
                }
                else
                {
                    using (var server = new TcpClient("127.0.0.1", upstream))
                    {
                        byte[] request = Latin1.GetBytes(head.ToString());
                        server.GetStream().Write(request, 0, request.Length);
                        // Copies until the server closes its side.
                        server.GetStream().CopyTo(stream);
                    }
                }
                lock (requests)
                {
                    done.Add(url);
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
            // Also frees held threads so none waits forever.
            released.Set();
        }
    }
}
