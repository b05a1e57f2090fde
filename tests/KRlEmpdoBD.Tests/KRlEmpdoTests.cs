/*
 * Runs KRlEmpdo against an in-process AppServer.KRlEmpdoWCF host and checks what reaches the
 * caller: returned values, server faults, lost sessions, timeouts and arguments of the wrong
 * shape, each surfacing as a COMException whose message the tests inspect. Each test gets its own
 * host on a free loopback port, opened by the constructor and aborted by Dispose. Join logs in
 * first, because the server faults every other call on a session that has not run ProgramLogin.
 * SlowCalls takes over Console output, which the server writes once per call, in order to delay
 * chosen calls.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using System.Threading;
using KRlEmpdoBD;
using Xunit;
namespace KRlEmpdoBD.Tests
{
    public class KRlEmpdoTests : IDisposable
    {
        private int port;
        private ServiceHost host;
        private SlowCalls slow;

        public KRlEmpdoTests()
        {
            // Port 0 lets the operating system choose a free port; the listener is stopped
            // straight away so that the host can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = AppServer.KRlEmpdoWCF.Open(port);
        }

        public void Dispose()
        {
            // Abort ends the host at once without waiting for open client sessions to close.
            host.Abort();
        }

        // Drops every session, as a server restart does.
        private void RestartServer()
        {
            // The new host has no sessions, so logins are lost, but the static packet dictionary
            // survives; because of that, each test uses its own provider name.
            host.Abort();
            host = AppServer.KRlEmpdoWCF.Open(port);
        }

        // Takes the lines that the server prints, counts the calls of one name and holds each of
        // them for a while, so that the client's wait runs out after the server got the call.
        private class SlowCalls : TextWriter
        {
            public string Name;
            public int Count;

            /// <summary>
            /// TextWriter declares Encoding abstract, so a subclass must supply one.
            /// </summary>
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }

            /// <summary>
            /// Only WriteLine(string) is overridden, and matching or not, the line is never
            /// printed, so the server log is silent while this writer is set.
            /// </summary>
            public override void WriteLine(string value)
            {
                // The "(" keeps a name from matching a longer call name that begins with it.
                if (value.StartsWith(Name + "("))
                {
                    Count++;
                    // The server prints before running the call, so 1500 ms here outlasts the
                    // client's 500 ms wait while the call is already on the server.
                    Thread.Sleep(1500);
                }
            }
        }

        // Joined with a channel that waits half a second for an answer, while the server holds each
        // call of this name for longer.
        private KRlEmpdo JoinSlow(string name)
        {
            slow = new SlowCalls { Name = name };
            // Console.SetOut is process-wide; the timeout test restores the old writer in its
            // finally block.
            Console.SetOut(slow);
            KRlEmpdo server = Join();
            // Reads KRlEmpdo's private channel field by its name "com", so renaming that field
            // breaks this helper.
            IContextChannel channel = (IContextChannel)typeof(KRlEmpdo)
                .GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
            // Set after Join, so the login itself runs with the default timeout.
            channel.OperationTimeout = TimeSpan.FromMilliseconds(500);
            return server;
        }

        // Made and joined as the COM client does it.
        private KRlEmpdo Join()
        {
            KRlEmpdo server = new KRlEmpdo();
            server.Set_Appserver("localhost", port.ToString());
            object dataOut;
            string error;
            Assert.Equal(0, server.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
            return server;
        }

        [Fact]
        public void ProgramLogin_ReturnsUserOrServerError()
        {
            KRlEmpdo server = Join();
            object dataOut;
            string error;
            // A second login on the same session also succeeds; dataOut holds only the user name.
            Assert.Equal(0, server.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, (object[])dataOut);
            Assert.Equal(1, server.ProgramLogin(new object[] { "ana", "" }, out dataOut, out error));
            Assert.Contains("contrasena", error);
        }

        [Fact]
        public void ApplyUpdates_ThenGetRecords_ReturnsPackets()
        {
            KRlEmpdo server = Join();
            int errors, recsOut;
            object ownerData = "dueno";
            // The server returns null here; the test expects the client to hand DBNull.Value to
            // the caller instead.
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("clientes", new byte[] { 1, 2 }, 0, out errors, ref ownerData));
            server.AS_ApplyUpdates("clientes", new byte[] { 3 }, 0, out errors, ref ownerData);
            object parameters = DBNull.Value;
            // Count -1 takes every packet: {1,2} and {3} are joined into {1,2,3}, and RecsOut is
            // 2, one per stored packet.
            object packet = server.AS_GetRecords("clientes", -1, out recsOut, 0, null, ref parameters, ref ownerData);
            Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])packet);
            Assert.Equal(2, recsOut);
            // The test expects parameters sent as DBNull.Value to come back as an empty string.
            Assert.Equal("", parameters);
            Assert.Equal("dueno", ownerData);
        }

        [Fact]
        public void ProviderCalls_ReachTheServer()
        {
            KRlEmpdo server = Join();
            int errors;
            object ownerData = "dueno";
            server.AS_ApplyUpdates("empleados", new byte[] { 1 }, 0, out errors, ref ownerData);
            // Contains rather than Equal, since other tests add their own providers to the same
            // static dictionary.
            Assert.Contains("empleados", ((string)server.AS_GetProviderNames()).Split(','));
            Assert.Equal("dueno", server.AS_GetParams("empleados", ref ownerData));
            Assert.Equal("fila", server.AS_RowRequest("empleados", "fila", 1, ref ownerData));
            // The server returns Data[0]; the expected "" means the DBNull argument reaches the
            // server as an array whose first item is "".
            Assert.Equal("", server.AS_DataRequest("empleados", DBNull.Value));
            object parameters = null;
            server.AS_Execute("empleados", "DELETE", ref parameters, ref ownerData);
            Assert.Equal("DELETE", parameters);
        }

        [Fact]
        public void ProgramCalls_ReachTheServer()
        {
            KRlEmpdo server = Join();
            object dataOut;
            string error;
            Assert.Equal(2, server.Generic(new object[] { "a", 1 }, out dataOut));
            Assert.Equal(new object[] { "a", 1 }, (object[])dataOut);
            // DBNull.Value reaches the server as { "" }, so the echoed length is 1.
            Assert.Equal(1, server.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
            Assert.Equal(1, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])dataOut);
            Assert.Equal("", error);
            Assert.Equal(2, server.DiviPol(new object[] { "05", "001" }, out dataOut, out error));
            Assert.Equal(new object[] { "05", "001" }, (object[])dataOut);
            server.BuscarPathProgramaArreglo(new object[] { "NOMINA" }, "", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "NOMINA" }, (object[])dataOut);
            Assert.Equal(3, server.GenerarRMT(new object[] { 1, 2, 3 }));
            server.AsignaEmpresa(new object[] { "01" });
            server.ActualizarSalidas("NOMINA");
            // The server answers with its own DateTime.Now; one minute either way allows for the
            // round trip.
            Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void Dispose_ClosesTheChannel()
        {
            KRlEmpdo server = Join();
            server.Dispose();
            COMException ex = Assert.Throws<COMException>(() => server.BuscarFechaServidor());
            // The message begins with the full type name of the underlying exception.
            Assert.StartsWith("System.ObjectDisposedException", ex.Message);
        }

        [Fact]
        public void ServerFault_BecomesCOMException()
        {
            KRlEmpdo server = new KRlEmpdo();
            server.Set_Appserver("localhost", port.ToString());
            // No ProgramLogin ran, so the server faults, and its text, which names ProgramLogin,
            // is expected in the COMException.
            COMException ex = Assert.Throws<COMException>(() => server.BuscarFechaServidor());
            Assert.Contains("ProgramLogin", ex.Message);
        }

        [Fact]
        public void LostSession_LogsInAgainOrTellsTheUser()
        {
            KRlEmpdo server = Join();
            RestartServer();
            int recsOut;
            object parameters = DBNull.Value;
            object ownerData = null;
            // After a restart the test expects this provider call to succeed, with 0 records,
            // because "vacio" is never written.
            server.AS_GetRecords("vacio", -1, out recsOut, 0, "", ref parameters, ref ownerData);
            Assert.Equal(0, recsOut);
            RestartServer();
            object dataOut;
            // After another restart a program call is expected to fail and tell the user to log in
            // again.
            COMException ex = Assert.Throws<COMException>(() => server.Generic(new object[] { "a" }, out dataOut));
            Assert.Contains("ingrese nuevamente", ex.Message);
        }

        [Fact]
        public void Timeout_IsReportedAndNotSentAgain()
        {
            TextWriter output = Console.Out;
            try
            {
                int errors;
                object ownerData = null;
                KRlEmpdo server = JoinSlow("AS_ApplyUpdates");
                COMException ex = Assert.Throws<COMException>(() => server.AS_ApplyUpdates("pagos", new byte[] { 1 }, 0, out errors, ref ownerData));
                Assert.StartsWith("System.TimeoutException", ex.Message);
                // A count of 1 shows that the timed-out call reached the server once and was not
                // sent again.
                Assert.Equal(1, slow.Count);
                object dataOut;
                string error;
                // JoinSlow makes a new SlowCalls, so Count starts again from zero for EjecutarSQL.
                server = JoinSlow("EjecutarSQL");
                ex = Assert.Throws<COMException>(() => server.EjecutarSQL(new object[] { "INSERT" }, out dataOut, out error));
                Assert.StartsWith("System.TimeoutException", ex.Message);
                Assert.Equal(1, slow.Count);
            }
            finally
            {
                Console.SetOut(output);
            }
        }

        [Fact]
        public void NotAnArray_NamesTheExceptionType()
        {
            KRlEmpdo server = Join();
            object dataOut;
            // A string goes where an array is expected; the test expects the message to begin with
            // the RuntimeBinderException type name.
            COMException ex = Assert.Throws<COMException>(() => server.BuscarPathProgramaArreglo("NOMINA", "", "A", "ana", out dataOut));
            Assert.StartsWith("Microsoft.CSharp.RuntimeBinder.RuntimeBinderException", ex.Message);
        }
    }
}
