/*
 * Runs pyftpdlib as a child process for the FTP tests. The constructor makes a fresh folder, finds
 * a free loopback port, starts the server on it, and waits until a TCP connection succeeds.
 * Dispose kills the process if it still runs and deletes the folder with everything uploaded into
 * it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SketchChim.Tests.Part001
{
   /// <summary>
   /// An FTP server on this machine for the tests: Debian's python3-pyftpdlib, serving a fresh
   /// folder to one user with write rights.
   /// </summary>
   public sealed class LocalFtpServer : IDisposable
   {
      public const string User = "sweep";
      public const string Password = "chimney";

      private readonly Process process;

      public string Folder { get; }
      public int Port { get; }

      public LocalFtpServer()
      {
         Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"))).FullName;
         var probe = new TcpListener(IPAddress.Loopback, 0);
         probe.Start();
         // Port 0 lets the system pick a free port; the listener is stopped so pyftpdlib can bind
         // it, though another process could take it first.
         Port = ((IPEndPoint)probe.LocalEndpoint).Port;
         probe.Stop();
         // -w grants write rights to the one user, and -d makes Folder the served root.
         process = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {Port} -w -d \"{Folder}\" -u {User} -P {Password}")
         {
            UseShellExecute = false,
            RedirectStandardError = true,
            RedirectStandardOutput = true
         });
         // Both redirected streams are read as they arrive so the child never blocks on a full
         // pipe.
         process.BeginErrorReadLine();
         process.BeginOutputReadLine();
         // Up to 100 tries, 100 ms apart, about 10 seconds; a process that has exited ends the
         // wait early.
         for (int i = 0; i < 100; i++)
         {
            try
            {
               using (new TcpClient("127.0.0.1", Port))
               {
                  return;
               }
            }
            catch (SocketException)
            {
               if (process.HasExited)
                  break;
               Thread.Sleep(100);
            }
         }
         // Reached when the server exited or accepted no connection within the tries.
         throw new InvalidOperationException("pyftpdlib did not start (apt-get install python3-pyftpdlib)");
      }

      public void Dispose()
      {
         if (!process.HasExited)
            process.Kill();
         process.Dispose();
         Directory.Delete(Folder, true);
      }
   }
}
