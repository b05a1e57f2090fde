#pragma warning disable 1591

namespace KRlEmpdoBD.ServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKRlEmpdoWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKRlEmpdoWCF {
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKRlEmpdoWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/AS_GetRecords", ReplyAction="http://kactus/IKRlEmpdoWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/AS_DataRequest", ReplyAction="http://kactus/IKRlEmpdoWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKRlEmpdoWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/AS_GetParams", ReplyAction="http://kactus/IKRlEmpdoWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/AS_RowRequest", ReplyAction="http://kactus/IKRlEmpdoWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/AS_Execute", ReplyAction="http://kactus/IKRlEmpdoWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/ProgramLogin", ReplyAction="http://kactus/IKRlEmpdoWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/Generic", ReplyAction="http://kactus/IKRlEmpdoWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKRlEmpdoWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/ActualizarSalidas", ReplyAction="http://kactus/IKRlEmpdoWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKRlEmpdoWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/GenerarRMT", ReplyAction="http://kactus/IKRlEmpdoWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/AsignaEmpresa", ReplyAction="http://kactus/IKRlEmpdoWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/EjecutarSQL", ReplyAction="http://kactus/IKRlEmpdoWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKRlEmpdoWCF/DiviPol", ReplyAction="http://kactus/IKRlEmpdoWCF/DiviPolResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int DiviPol(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
}

#pragma warning restore 1591
