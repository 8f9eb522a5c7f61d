/*
 * Declares the COM-visible contract, under a fixed GUID, for the service operations that KNmLiccd
 * forwards. Most arguments are object or string so that COM variants and arrays can pass through.
 */
using System;
using System.Runtime.InteropServices;

namespace Licensing
{
    [ComVisible(true)]
    [Guid("50CDBFF5-DF99-4DCB-9792-E286A5FFF2CE")]
    public interface IKNmLiccd
    {
        /// <summary>
        /// The implementing class builds its service channel here, so this has to run before any
        /// other member.
        /// </summary>
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIn, out object pDataOut, out string pStError);
        int Progreso(object pDataIn, out object pDataOut, out string pStError);
    }
}
