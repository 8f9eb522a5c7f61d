namespace Licensing.ServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmLiccdWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface ILicenseService {
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmLiccdWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmLiccdWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmLiccdWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmLiccdWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/AS_GetParams", ReplyAction="http://kactus/IKNmLiccdWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmLiccdWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/AS_Execute", ReplyAction="http://kactus/IKNmLiccdWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/ProgramLogin", ReplyAction="http://kactus/IKNmLiccdWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/Generic", ReplyAction="http://kactus/IKNmLiccdWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmLiccdWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmLiccdWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmLiccdWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/GenerarRMT", ReplyAction="http://kactus/IKNmLiccdWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmLiccdWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmLiccdWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/Procesar", ReplyAction="http://kactus/IKNmLiccdWCF/ProcesarResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError);
        
        /// <summary>
        /// Acción WCF
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiccdWCF/Progreso", ReplyAction="http://kactus/IKNmLiccdWCF/ProgresoResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
}
