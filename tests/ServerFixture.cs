/*
 * Launches the server process on a free loopback port with a database name unique to this run,
 * points the client's static login settings at it, and blocks until the port accepts a TCP
 * connection. xUnit builds one instance for all test classes marked with the "server" collection
 * and disposes it after them, which kills the process if it is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Briteza.Base.CommonDataInfo;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// Starts the server stand-in on a free loopback port with a fresh database and points the client at it.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        Process m_process;

        public ServerFixture()
        {
            // Binding to port 0 lets the OS choose a free port, which is read back from
            // LocalEndpoint. The listener is stopped at once so the server process can bind that
            // same port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // Two folders above the test binaries' folder serve as the root. If the server DLL has
            // not been built at the Debug path below, dotnet exits, and the wait loop then
            // rethrows instead of polling on.
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            string dll = Path.Combine(root, "stubs", "PdmServer", "bin", "Debug", "net10.0", "PdmServer.dll");
            // The N format gives 32 hex digits with no dashes, so each fixture run creates its own
            // database.
            m_process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:{port} --db pdm_test_{Guid.NewGuid():N}")
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(dll),
            });
            BritezaBaseLoginInfo.m_strPreHttp = "http://";
            BritezaBaseLoginInfo.m_strServiceIP = "127.0.0.1:" + port;
            BritezaBaseLoginInfo.m_strServiceFolder = "pdm";
            // Polls every 300 ms for up to 90 seconds. The exception filter stops swallowing
            // SocketException once the deadline passes or the server process has exited, so the
            // fixture fails instead of waiting longer.
            for (DateTime end = DateTime.Now.AddSeconds(90); ; System.Threading.Thread.Sleep(300))
            {
                try
                {
                    using (TcpClient c = new TcpClient("127.0.0.1", port))
                    {
                        // A connection that succeeds shows the server is listening; it is closed
                        // at once and the constructor returns.
                        return;
                    }
                }
                catch (SocketException) when (DateTime.Now < end && !m_process.HasExited)
                {
                }
            }
        }

        public void Dispose()
        {
            // Only a server that is still running is killed; the test database it created is not
            // removed here.
            if (!m_process.HasExited)
            {
                m_process.Kill();
            }
        }
    }

    /// <summary>
    /// Every class marked [Collection("server")] shares this one fixture, and xUnit runs the tests
    /// of one collection one after another rather than in parallel.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
