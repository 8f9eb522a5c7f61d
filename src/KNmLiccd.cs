/*
 * Exposes a COM object that forwards app-server and service calls to a WCF session channel,
 * converting COM variants such as DBNull into the arrays the contract expects. Set_Appserver
 * builds the channel and must run first. The input to ProgramLogin is kept so that
 * InicializaServer can rebuild the channel and log in again with it. A service fault becomes a
 * COMException carrying its message. A communication error or timeout leads, depending on the
 * method, to one reconnect and retry, a COMException with the Message text, or an error result.
 * Dispose closes or aborts the channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;
using Licensing.ServiceReference;

namespace Licensing
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("A105F84C-C754-4CFD-9893-260D3EF5829C")]
    [ProgId("KNmLiccdBD.KNmLiccd")]
    public class KNmLiccd : IKNmLiccd, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Client channel for the service contract; each Set_Appserver call replaces it, including
        /// the calls made by InicializaServer.
        /// </summary>
        private ILicenseService com;
        /// <summary>
        /// Text placed after the exception type name when a call times out or, in several methods,
        /// loses its connection.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Login input from the last ProgramLogin call, replayed by InicializaServer when it
        /// reconnects; it is null until ProgramLogin has run.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These receive the output and error text of the replayed login; the error text becomes
        /// the COMException message.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Host and port from the last Set_Appserver call, reused by InicializaServer to build a
        /// fresh channel.
        /// </summary>
        private string g_host;
        private string g_port;
        #region IAppServer Members

        public KNmLiccd()
        {

        }

        /// <summary>
        /// Rebuilds the channel from the saved host and port, then repeats the last login with the
        /// saved input, so a retried call runs in a new logged-in session. A login result of 1 is
        /// raised as a COMException with the service's error text; any other result lets the caller
        /// continue.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1) { throw new COMException(g_Txterror); }
        }

        /// <summary>
        /// Host and port are saved before the channel is built so that a later reconnect can reuse
        /// them.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            // Replaces the channel held in com; a channel it replaces is aborted.
            if (com != null) ((IClientChannel)com).Abort();
            ServiceWrapper<ILicenseService> factory = new ServiceWrapper<ILicenseService>(host, port);
            com = factory.Channel;
        }


        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A communication error leads to one reconnect and resend. An exception thrown inside that
        /// catch block is not handled by its sibling catch clauses, so it leaves the method
        /// unwrapped.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so its catch has to stay ahead
            // of the reconnect branch; otherwise service faults would trigger a retry.
            try
            {
                var ob = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value, so the COM caller receives DBNull instead of
                // a null reference.
                if (ob == null) return DBNull.Value; else return ob;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                var ob = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (ob == null) return DBNull.Value; else return ob;
            }
            catch (TimeoutException ex)
            {
                // The service may already have applied the delta, so it is not sent again; the
                // channel is rebuilt for the next call and the caller gets the error.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Any other exception, such as a failed cast, is reported as its full type name
                // followed directly by its message.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// Adapts the COM arguments to the contract, which types Params as object[].
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null command text is sent as an empty string.
            if (CommandText == null) { CommandText = ""; }

            // DBNull params become "", and any value that is not already an array is wrapped in a
            // one-element array. DBNull gives {""}, the value 5 gives {5}, and an object[] passes
            // through unchanged.
            if (Params is DBNull) { Params = ""; }
            object[] par;
            if ((Params is object[]) && !(Params is DBNull)) { par = (object[])Params; }
            else { par = new object[] { Params }; }

            try
            {
                var ob = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref par, ref OwnerData);
                // The caller gets "" back in Params, whatever the service wrote into par.
                Params = "";
                return ob;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException)
            {
                InicializaServer();
                var ob = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref par, ref OwnerData);
                Params = "";
                return ob;
            }
            catch (TimeoutException)
            {
                // Unlike AS_ApplyUpdates, a timeout here also leads to a reconnect and one
                // repeated request.
                InicializaServer();
                var ob = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref par, ref OwnerData);
                Params = "";
                return ob;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// A communication error gets one reconnect and retry, while a timeout is reported without
        /// reconnecting.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] a;
            // The cast runs before the try block, so non-DBNull Data that is not an object[]
            // raises an InvalidCastException that reaches the caller unwrapped.
            if (!(Data is DBNull)) a = (object[])Data; else a = new object[] { "" };
            try
            {
                return com.AS_DataRequest(ProviderName, a);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, a);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same handling as AS_DataRequest: one retry after a communication error, and a timeout
        /// reported with Message.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same error handling as AS_GetProviderNames; OwnerData is passed through by reference.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Has no retry or reconnect: both a communication error and a timeout become a
        /// COMException, and the channel is left as it is.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion

        #region IKNmLiccd Members


        /// <summary>
        /// Logs in through the service. A communication error or timeout is not thrown: the method
        /// returns 0, sets p_data_out to the boxed integer 0 and puts the exception message in
        /// p_txtError.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the cast and the call, so InicializaServer replays it
                // whatever the outcome of this login.
                g_data_in = p_data_in;
                object[] inicio = (object[])p_data_in;
                object[] outicio;
                int resultado = com.ProgramLogin(inicio, out outicio, out p_txtError);
                p_data_out = outicio;
                return resultado;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }


        /// <summary>
        /// DBNull input becomes {""}, and the cast of any other input runs outside the try block.
        /// Communication errors and timeouts both raise a COMException with Message, with no
        /// reconnect.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arrDataIn;
            if (pDataIN is DBNull) { arrDataIn = new object[1] { "" }; }
            else { arrDataIn = (object[])pDataIN; }
            try
            {
                object[] outicio;
                int resultado = com.Generic(arrDataIn, out outicio);
                pDataOUT = outicio;
                return resultado;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }

            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// Like the next four methods, this one neither retries nor reconnects; its COM error text
        /// joins the exception type name and the message with two spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try { return com.BuscarFechaServidor(); }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }

        }


        public void ActualizarSalidas(string pStCodProg)
        {
            try { com.ActualizarSalidas(pStCodProg); }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }


        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The program array must arrive as an object[]; the service's output array is
                // returned as pDataOUT.
                object[] arrPrograma = (object[])pArrPrograma;
                object[] outicio;
                com.BuscarPathProgramaArreglo(arrPrograma, pStParams, pStTipUsua, pStCodUsua, out outicio);
                pDataOUT = outicio;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }


        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] arrData = (object[])pDataIN;
                return com.GenerarRMT(arrData);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }


        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] arrData = (object[])pDataIN;
                com.AsignaEmpresa(arrData);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        /// <summary>
        /// A communication error gets one reconnect and one resend, while a timeout only
        /// reconnects.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] arrDataIn = (object[])pDataIN;
                object[] outicio;
                int resultado = com.EjecutarSQL(arrDataIn, out outicio, out pStError);
                pDataOUT = outicio;
                return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException)
            {
                InicializaServer();
                // The input is cast again because arrDataIn from the try block is out of scope
                // inside the catch block.
                object[] arrDataIn = (object[])pDataIN;
                object[] outicio;
                int resultado = com.EjecutarSQL(arrDataIn, out outicio, out pStError);
                pDataOUT = outicio;
                return resultado;
            }
            catch (TimeoutException ex)
            {
                // The service may already have run the statement, so it is not sent again.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        /// <summary>
        /// Like ProgramLogin, this reports a communication error or timeout through its results
        /// rather than an exception. It returns 0, sets pDataOut to the boxed integer 0 and
        /// pStError to the exception message, and does not reconnect.
        /// </summary>
        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {

                object[] arrData = (object[])pDataIn;
                object[] outicio;
                int resultado = com.Procesar(arrData, out outicio, out pStError);
                pDataOut = outicio;
                return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            {
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {

                pDataOut = 0;
                pStError = ex.Message;
                return 0;

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// A communication error and a timeout both lead to a reconnect and one repeated request.
        /// If that repeat fails, the later catch clauses do not wrap the exception.
        /// </summary>
        public int Progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] arrData = (object[])pDataIn;
                object[] outicio;
                int resultado = com.Progreso(arrData, out outicio, out pStError);
                pDataOut = outicio;
                return resultado;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException)
            {
                InicializaServer();
                object[] arrData = (object[])pDataIn;
                object[] outicio;
                int resultado = com.Progreso(arrData, out outicio, out pStError);
                pDataOut = outicio;
                return resultado;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] arrData = (object[])pDataIn;
                object[] outicio;
                int resultado = com.Progreso(arrData, out outicio, out pStError);
                pDataOut = outicio;
                return resultado;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// A faulted channel is aborted, because Close on a faulted WCF channel throws; in any
        /// other state the channel is closed.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                IClientChannel channel = (IClientChannel)com;
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }

        #endregion
    }
}
