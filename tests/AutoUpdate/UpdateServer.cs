/*
 * Starts a local HTTP server for the update tests: copies the stub files into a new temp folder,
 * rewrites the schema's port to a free one, and runs python3 -m http.server bound to the loopback
 * address. The constructor returns only once a TCP connection succeeds; Url builds addresses on
 * that port, and Dispose stops the process and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.AutoUpdate
{
    /// <summary>
    /// The update server stand-in (stubs/UpdateServer) served by python3 -m http.server from a temp folder.
    /// </summary>
    public sealed class UpdateServer : IDisposable
    {
        /// <summary>The address setting the tests use for the local update server.</summary>
        public const string Host = "127.0.0.1";

        private readonly Process _server;

        public UpdateServer()
        {
            Folder = Path.Combine(Path.GetTempPath(), "autoupdate-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(StubFolder()))
            {
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            }
            Port = FreePort();
            // The schema's file URLs name the server's usual port; point them at this one.
            string schema = Path.Combine(Folder, "AutoUpdate.xml");
            // Replaces each ":8000/" in the schema's URLs with the chosen port, for example
            // ":8000/" becomes ":41234/" when that port is picked.
            File.WriteAllText(schema, File.ReadAllText(schema).Replace(":8000/", ":" + Port + "/"));

            var start = new ProcessStartInfo("python3", "-m http.server " + Port + " --bind " + Host)
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            _server = Process.Start(start);
            _server.OutputDataReceived += delegate { };
            _server.ErrorDataReceived += delegate { };
            // Both redirected streams are read asynchronously and their lines discarded, so the
            // server never blocks on a full pipe.
            _server.BeginOutputReadLine();
            _server.BeginErrorReadLine();
            // Polls up to 100 times, 100 ms apart, so startup has about 10 s to succeed.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient(Host, Port)) { return; }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("The update server did not start.");
        }

        public string Folder { get; private set; }
        public int Port { get; private set; }

        public string Url(string file)
        {
            return "http://" + Host + ":" + Port + "/" + file;
        }

        public static string StubFolder()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one directory at a time from the test binaries' folder until it finds
            // stubs/UpdateServer.
            while (!Directory.Exists(Path.Combine(dir, "stubs", "UpdateServer")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return Path.Combine(dir, "stubs", "UpdateServer");
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped so the caller can bind
            // that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            if (!_server.HasExited)
            {
                _server.Kill();
                _server.WaitForExit();
            }
            // Deleting the folder comes after the kill and the wait, once the server process has
            // ended.
            Directory.Delete(Folder, true);
        }
    }
}
