using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Licensing;
using LicenseServer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One instance serves every test in the class; Host is writable because the dropped-connection
    /// test replaces it.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public readonly int Port;
        public ServiceHost Host;

        public ServiceFixture()
        {
            // Port 0 lets the OS choose a free port; the listener stops so that the host can bind
            // that number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host = LicenseServiceStandIn.Open(Port, "Clientes", "Pedidos");
        }

        public void Dispose()
        {
            Host.Close();
        }
    }

    public class KNmLiccdTests : IClassFixture<ServiceFixture>, IDisposable
    {
        private readonly ServiceFixture service;
        // Each client holds a session on the service, which serves a limited number at once.
        private readonly List<KNmLiccd> clients = new List<KNmLiccd>();

        public KNmLiccdTests(ServiceFixture service)
        {
            this.service = service;
        }

        private KNmLiccd Client()
        {
            KNmLiccd client = new KNmLiccd();
            client.Set_Appserver("localhost", service.Port.ToString());
            clients.Add(client);
            return client;
        }

        /// <summary>
        /// xUnit builds a new class instance for each test, so this closes only that test's
        /// clients.
        /// </summary>
        public void Dispose()
        {
            foreach (KNmLiccd client in clients) client.Dispose();
        }

        [Fact]
        public void ProgramLogin_ReturnsTheRefusal()
        {
            object dataOut;
            string error;
            Assert.Equal(1, Client().ProgramLogin(new object[] { "admin", "secreto" }, out dataOut, out error));
            Assert.Contains("Licencia rechazada", error);
            Assert.Empty((object[])dataOut);
        }

        [Fact]
        public void AS_GetRecords_SendsCommandTextAndParams()
        {
            Midas.IAppServer client = Client();
            int recsOut;
            object parameters = new object[] { 1, "a", 2 }, ownerData = null;
            Assert.Equal("select * from clientes", client.AS_GetRecords("Clientes", -1, out recsOut, 0, "select * from clientes", ref parameters, ref ownerData));
            Assert.Equal(3, recsOut);
            Assert.Equal("", parameters);

            parameters = DBNull.Value;
            // A null CommandText comes back as an empty string, and RecsOut 1 shows that
            // DBNull.Value arrived as a one-element array.
            Assert.Equal("", client.AS_GetRecords("Clientes", -1, out recsOut, 0, null, ref parameters, ref ownerData));
            Assert.Equal(1, recsOut);
            Assert.Equal("", parameters);
        }

        [Fact]
        public void AS_ApplyUpdates_GivesNullResultAsDBNull()
        {
            int errorCount;
            object ownerData = null;
            Assert.Equal(DBNull.Value, Client().AS_ApplyUpdates("Pedidos", new object[] { 1 }, 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
        }

        [Fact]
        public void ProviderCalls_ReturnWhatTheServiceComputed()
        {
            Midas.IAppServer client = Client();
            Assert.Equal("Clientes;Pedidos", client.AS_GetProviderNames());
            object ownerData = "dueño";
            Assert.Equal("dueño", client.AS_GetParams("Clientes", ref ownerData));
            Assert.Equal("fila", client.AS_RowRequest("Clientes", "fila", 0, ref ownerData));
            object parameters = null;
            client.AS_Execute("Pedidos", "delete from pedidos", ref parameters, ref ownerData);
            Assert.Equal("delete from pedidos", parameters);
            Assert.Equal(new object[] { "a", 1 }, client.AS_DataRequest("Clientes", new object[] { "a", 1 }));
            Assert.Equal(new object[] { "" }, client.AS_DataRequest("Clientes", DBNull.Value));
        }

        [Fact]
        public void Generic_SendsArrayOrDBNull()
        {
            KNmLiccd client = Client();
            object dataOut;
            Assert.Equal(2, client.Generic(new object[] { "x", 7 }, out dataOut));
            Assert.Equal(new object[] { "x", 7 }, dataOut);
            Assert.Equal(1, client.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
        }

        [Fact]
        public void BuscarFechaServidor_ReturnsTheServiceDate()
        {
            Assert.InRange(Client().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void BuscarPathProgramaArreglo_And_GenerarRMT()
        {
            KNmLiccd client = Client();
            object dataOut;
            client.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "p", "A", "admin", out dataOut);
            Assert.Equal(new object[] { "NM001", "NM002" }, dataOut);
            Assert.Equal(3, client.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL_Procesar_Progreso_ReturnOutArrayErrorAndResult()
        {
            KNmLiccd client = Client();
            object dataOut;
            string error;
            Assert.Equal(1, client.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1" }, dataOut);
            Assert.Equal("", error);
            Assert.Equal(2, client.Procesar(new object[] { "job", 5 }, out dataOut, out error));
            Assert.Equal(new object[] { "job", 5 }, dataOut);
            Assert.Equal("", error);
            Assert.Equal(1, client.Progreso(new object[] { 9 }, out dataOut, out error));
            Assert.Equal(new object[] { 9 }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void ActualizarSalidas_And_AsignaEmpresa_ReachTheService()
        {
            KNmLiccd client = Client();
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                client.ActualizarSalidas("NM001");
                client.AsignaEmpresa(new object[] { "EMP42" });
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("NM001", printed.ToString());
            Assert.Contains("EMP42", printed.ToString());
        }

        [Fact]
        public void Fault_ReachesTheCallerAsCOMException()
        {
            int recsOut;
            object parameters = DBNull.Value, ownerData = null;
            COMException ex = Assert.Throws<COMException>(() => Client().AS_GetRecords("Nadie", -1, out recsOut, 0, "", ref parameters, ref ownerData));
            Assert.Contains("Nadie", ex.Message);
        }

        [Fact]
        public void DroppedConnection_ReconnectsOrReports()
        {
            // Each expectation below gets its own client, so every call is the first on a channel
            // to the closed host.
            KNmLiccd[] dropped = { Client(), Client(), Client(), Client() };
            object dataOut;
            string error;
            foreach (KNmLiccd client in dropped)
            {
                client.ProgramLogin(new object[] { "admin", "secreto" }, out dataOut, out error);
            }
            service.Host.Close();
            // The same port and providers let later tests still reach a service, and the fixture
            // closes this new host.
            service.Host = LicenseServiceStandIn.Open(service.Port, "Clientes", "Pedidos");

            Assert.Equal(0, dropped[0].ProgramLogin(new object[] { "admin", "secreto" }, out dataOut, out error));
            Assert.NotEmpty(error);
            // Echo would give 1 and an empty error for this input, so this 0 is again the client's
            // own report.
            Assert.Equal(0, dropped[1].Procesar(new object[] { "job" }, out dataOut, out error));
            Assert.NotEmpty(error);
            Assert.EndsWith("por favor ingrese nuevamente", Assert.Throws<COMException>(() => dropped[2].Generic(new object[] { "x" }, out dataOut)).Message);

            int recsOut;
            object parameters = DBNull.Value, ownerData = null;
            COMException ex = Assert.Throws<COMException>(() => dropped[3].AS_GetRecords("Clientes", -1, out recsOut, 0, "", ref parameters, ref ownerData));
            Assert.Contains("Licencia rechazada", ex.Message);
        }

        [Fact]
        public void Dispose_ClosesTheChannel()
        {
            KNmLiccd client = Client();
            Assert.Equal("Clientes;Pedidos", client.AS_GetProviderNames());
            // Client() recorded this client, so the class's Dispose disposes it a second time
            // after the test.
            client.Dispose();
            Assert.Throws<COMException>(() => client.AS_GetProviderNames());
        }
    }
}
