// A plain stand-in for the remote service (contract ILicenseService) that KNmLiccd calls: each
// answer is computed from the call's input, and every login is refused.
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KactusDiscovery;
using Licensing.ServiceReference;

namespace LicenseServer
{
    // Mono sends a FaultException's own message to the client only with exception detail turned on.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class LicenseServiceStandIn : ILicenseService
    {
        private readonly string[] providers;

        public LicenseServiceStandIn(string[] providers)
        {
            this.providers = providers;
        }

        /// <summary>
        /// Opens the service on net.tcp://localhost:{port}/ with the binding that ServiceWrapper uses.
        /// </summary>
        public static ServiceHost Open(int port, params string[] providers)
        {
            ServiceHost host = new ServiceHost(new LicenseServiceStandIn(providers));
            KnownTypesBehavior.AddTo(host.AddServiceEndpoint(typeof(ILicenseService), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/").Contract);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            ServiceHost host = Open(int.Parse(args[0]), args.Skip(1).ToArray());
            Console.WriteLine("Serving " + string.Join(";", args.Skip(1)) + " on port " + args[0] + "; Enter or Ctrl+C ends it.");
            // Without a console to read (started in the background), it runs until it is stopped.
            if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            host.Close();
        }

        private void Provider(string ProviderName)
        {
            if (!providers.Contains(ProviderName)) throw new FaultException("Proveedor desconocido: " + ProviderName);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Provider(ProviderName);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Provider(ProviderName);
            RecsOut = Params.Length;
            return CommandText;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Provider(ProviderName);
            return Data;
        }

        public object AS_GetProviderNames()
        {
            return string.Join(";", providers);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Provider(ProviderName);
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Provider(ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Provider(ProviderName);
            Params = CommandText;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[0];
            pStError = "Licencia rechazada: este servidor de reemplazo no concede licencias";
            return 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Console.WriteLine("ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Console.WriteLine("AsignaEmpresa " + string.Join(" ", pDataIN));
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Echo(pDataIN, out pDataOUT, out pStError);
        }

        public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Echo(pDataIn, out pDataOut, out pStError);
        }

        public int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Echo(pDataIn, out pDataOut, out pStError);
        }

        private static int Echo(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            pDataOut = pDataIn;
            pStError = "";
            return pDataIn.Length;
        }
    }
}
