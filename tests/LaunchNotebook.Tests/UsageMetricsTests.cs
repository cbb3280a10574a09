/*
 * Checks that UTLight.LogEvent posts an event as JSON over HTTPS to the metrics host given in the
 * registry. A self-signed certificate is made with the openssl tool, which must be on the path. A
 * one-shot TLS server listens on a free loopback port, and the Region value metrics points at it.
 * Only that certificate is accepted during the call. A second test logs the event with no host
 * set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Xunit;

namespace LaunchNotebook.Tests
{
    public class UsageMetricsTests
    {
        /// <summary>
        /// RegionProvider.GetUrl reads this subkey, which holds one value per service name.
        /// </summary>
        const string RegionKey = @"Software\SMART Technologies\Notebook Software\Region";

        /// <summary>
        /// The expected JSON at the end of the test lists these members in the same order and
        /// nesting, with numOfPages as a number and value as a one-element array.
        /// </summary>
        static readonly object Event = new[]
        {
            new
            {
                category = "thirdparty",
                componentId = "notebook",
                metadata = new { printTarget = "Notebook", numOfPages = 2, sourceApplication = "" },
                metricLabel = "launched",
                serviceId = "printdriver",
                type = "occurrence",
                value = new[] { 0 },
            }
        };

        static void OpenSsl(string dir, string arguments)
        {
            var info = new ProcessStartInfo("openssl", arguments) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true };
            using (Process openssl = Process.Start(info))
            {
                // Standard error is drained before waiting, so a full pipe cannot stall openssl; a
                // nonzero exit fails the test.
                openssl.StandardError.ReadToEnd();
                openssl.WaitForExit();
                Assert.Equal(0, openssl.ExitCode);
            }
        }

        static X509Certificate2 MakeCertificate()
        {
            string dir = Path.Combine(Path.GetTempPath(), "LaunchNotebookTests");
            Directory.CreateDirectory(dir);
            OpenSsl(dir, "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 1 -subj /CN=127.0.0.1");
            // Packs the key and certificate into a PFX with the password test, which the
            // constructor below loads.
            OpenSsl(dir, "pkcs12 -export -legacy -in cert.pem -inkey key.pem -out cert.pfx -passout pass:test");
            return new X509Certificate2(Path.Combine(dir, "cert.pfx"), "test");
        }

        /// <summary>
        /// Answers one HTTPS request with 200, and returns its request line, headers and body.
        /// </summary>
        static string ReceiveOneRequest(TcpListener listener, X509Certificate2 certificate)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (var ssl = new SslStream(client.GetStream()))
            {
                ssl.AuthenticateAsServer(certificate);
                var reader = new StreamReader(ssl, Encoding.ASCII);
                var request = new StringBuilder();
                int length = 0;
                // Headers end at the first empty line, or at null when the stream closes.
                for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                {
                    request.Append(line).Append("\r\n");
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    {
                        // Substring(15) skips the 15 characters of Content-Length:.
                        length = int.Parse(line.Substring(15).Trim());
                    }
                }
                var body = new char[length];
                // Read may return fewer characters than asked for, so it loops until the whole
                // body is in.
                for (int read = 0; read < length;)
                {
                    read += reader.Read(body, read, length - read);
                }
                // An empty body and Connection: close let the client finish the exchange without
                // waiting.
                byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                ssl.Write(response, 0, response.Length);
                return request.Append("\r\n").Append(body).ToString();
            }
        }

        [Fact]
        public async Task LogEventPostsTheEventAsJsonToTheMetricsHost()
        {
            X509Certificate2 certificate = MakeCertificate();
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
            // below.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task<string> received = Task.Run(() => ReceiveOneRequest(listener, certificate));

            using (RegistryKey region = Registry.LocalMachine.CreateSubKey(RegionKey))
            {
                region.SetValue("metrics", "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
                // The callback is process-wide; it accepts only the generated certificate,
                // compared by hash, and is reset in finally.
                ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) => cert.GetCertHashString() == certificate.GetCertHashString();
                try
                {
                    new UTLight().LogEvent(Event);

                    // Waits at most ten seconds; if the delay finishes first, Assert.Same fails.
                    Assert.Same(received, await Task.WhenAny(received, Task.Delay(TimeSpan.FromSeconds(10))));
                }
                finally
                {
                    ServicePointManager.ServerCertificateValidationCallback = null;
                    region.DeleteValue("metrics");
                    listener.Stop();
                }
            }

            string request = await received;
            Assert.StartsWith("POST /v2/event/prod HTTP/1.1\r\n", request);
            Assert.Contains("Content-Type: application/json\r\n", request);
            Assert.EndsWith("\r\n\r\n[{\"category\":\"thirdparty\",\"componentId\":\"notebook\"," +
                "\"metadata\":{\"printTarget\":\"Notebook\",\"numOfPages\":2,\"sourceApplication\":\"\"}," +
                "\"metricLabel\":\"launched\",\"serviceId\":\"printdriver\",\"type\":\"occurrence\",\"value\":[0]}]", request);
        }

        [Fact]
        public void LogEventWithoutAMetricsHostReturnsQuietly()
        {
            // Passes as long as no exception escapes.
            new UTLight().LogEvent(Event);
        }
    }
}
