/*
 * Tests licence checking in two ways. One test acts as the licence proxy on a named pipe and
 * answers the check's HTTP request with 403. The other deserializes a distributor configuration
 * from XML. DenyOneRequest opens two pipe instances and returns the first non-empty request text
 * either one reads, and Deny serves one connection. The pipe instances are created before the
 * check starts, so the check has something to connect to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using LanmeNo.Licensing;
using Xunit;

namespace LanmeNo.Tests.Licensing
{
    public class LicensesTests
    {
        // The pipe the licence proxy listens on (Licenses.CheckForLicenseWithProxy); a local socket file here.
        private const string ProxyPipe = "64ec2906d3ea42289a13b750e52da7c8-2026";

        [Fact]
        public async Task Feature_check_asks_the_proxy_for_its_feature_and_refuses_a_denial()
        {
            Task<string> proxy = DenyOneRequest();

            // The check runs on a pool thread and Record.Exception catches what it throws, so the
            // test can then await the proxy's request text; e is null if nothing was thrown, hence
            // e?.
            Exception e = await Task.Run(() => Record.Exception(Licenses.CheckForHundeggerBvxExporterLicense));

            // The exception is matched by its type name, not by its type.
            Assert.Equal("LicenseProxyException", e?.GetType().Name);
            // The request line carries the feature name in the URL path, with each space encoded
            // as %20.
            Assert.StartsWith("GET /licenses/Hundegger%20BVX%20Exporter HTTP/1.1", await proxy);
        }

        [Fact]
        public void Distributor_configuration_reads_app_settings()
        {
            const string xml = "<configuration><appSettings><add key=\"Distributor\" value=\"Nordic\" /></appSettings></configuration>";

            // XmlSerializer maps each add element under appSettings to an AddElement with Key and
            // Value.
            var config = (DistributorConfiguration)new XmlSerializer(typeof(DistributorConfiguration)).Deserialize(new StringReader(xml));

            AddElement add = Assert.Single(config.AppSettings.Adds);
            Assert.Equal(("Distributor", "Nordic"), (add.Key, add.Value));
        }

        // Answers the first request with 403: the proxy has no licence for the feature. Two pipe instances
        // listen, as a connect left running by an earlier refused check in this process may take one.
        private static async Task<string> DenyOneRequest()
        {
            // Both instances share the pipe name with a limit of two server instances and use
            // asynchronous options, so connects and reads can be awaited.
            var servers = Enumerable.Range(0, 2).Select(_ => new NamedPipeServerStream(
                ProxyPipe, PipeDirection.InOut, 2, PipeTransmissionMode.Byte, PipeOptions.Asynchronous)).ToList();
            try
            {
                List<Task<string>> answers = servers.Select(Deny).ToList();
                while (answers.Count > 0)
                {
                    Task<string> done = await Task.WhenAny(answers);
                    // A faulted task (timeout or broken pipe) or an empty request is dropped and
                    // the next one to finish is awaited; the first non-empty request wins.
                    if (done.IsCompletedSuccessfully && done.Result.Length > 0)
                        return done.Result;
                    answers.Remove(done);
                }

                // Neither instance read anything, so the caller's StartsWith fails on the empty
                // string.
                return string.Empty;
            }
            finally
            {
                // Disposing closes both pipe instances, including one that may still be waiting
                // for a connection.
                servers.ForEach(server => server.Dispose());
            }
        }

        private static async Task<string> Deny(NamedPipeServerStream server)
        {
            // Each wait is capped at 10 seconds by WaitAsync, which throws TimeoutException, so a
            // client that never connects or never sends faults this task instead of hanging it.
            await server.WaitForConnectionAsync().WaitAsync(TimeSpan.FromSeconds(10));
            var request = new StringBuilder();
            var buffer = new byte[1024];
            int read;
            // Reads until the text holds the blank line (CRLF CRLF) that ends HTTP headers, or
            // until the client closes and a read returns 0; no request body is read.
            while (!request.ToString().Contains("\r\n\r\n") &&
                   (read = await server.ReadAsync(buffer).AsTask().WaitAsync(TimeSpan.FromSeconds(10))) > 0)
                request.Append(Encoding.ASCII.GetString(buffer, 0, read));

            // Content-Length 0 and Connection: close tell the client the response is complete,
            // with no body.
            await server.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
            return request.ToString();
        }
    }
}
