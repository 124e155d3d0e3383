namespace SimWebLinkWeb.ServiceReference1 {
    using System.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.ISimWebLinkCore")]
    public interface ISimWebLinkCore {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/StartMeasure", ReplyAction="http://tempuri.org/ISimWebLinkCore/StartMeasureResponse")]
        bool StartMeasure(string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/Echo", ReplyAction="http://tempuri.org/ISimWebLinkCore/EchoResponse")]
        string Echo([System.ServiceModel.MessageParameterAttribute(Name="echo")] string echo1);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/AddClient", ReplyAction="http://tempuri.org/ISimWebLinkCore/AddClientResponse")]
        bool AddClient(string ipAddress, int port, string clientUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/DeleteClient", ReplyAction="http://tempuri.org/ISimWebLinkCore/DeleteClientResponse")]
        void DeleteClient(string clientUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/GetClientCount", ReplyAction="http://tempuri.org/ISimWebLinkCore/GetClientCountResponse")]
        int GetClientCount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/GetData", ReplyAction="http://tempuri.org/ISimWebLinkCore/GetDataResponse")]
        string GetData(string clientUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/SetData", ReplyAction="http://tempuri.org/ISimWebLinkCore/SetDataResponse")]
        bool SetData(string clientUID, string data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/GetConfiguration", ReplyAction="http://tempuri.org/ISimWebLinkCore/GetConfigurationResponse")]
        string GetConfiguration(string clientUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/SetConfiguration", ReplyAction="http://tempuri.org/ISimWebLinkCore/SetConfigurationResponse")]
        void SetConfiguration(string clientUID, string configuration);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/GetClientList", ReplyAction="http://tempuri.org/ISimWebLinkCore/GetClientListResponse")]
        string[] GetClientList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/GetIdentifier", ReplyAction="http://tempuri.org/ISimWebLinkCore/GetIdentifierResponse")]
        string GetIdentifier(string clientUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/GetArchiveData", ReplyAction="http://tempuri.org/ISimWebLinkCore/GetArchiveDataResponse")]
        System.Data.DataTable GetArchiveData();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/GetServerName", ReplyAction="http://tempuri.org/ISimWebLinkCore/GetServerNameResponse")]
        string GetServerName();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/SetServerName", ReplyAction="http://tempuri.org/ISimWebLinkCore/SetServerNameResponse")]
        void SetServerName(string serverName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/AddToQueue", ReplyAction="http://tempuri.org/ISimWebLinkCore/AddToQueueResponse")]
        void AddToQueue(string clientUID, string xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISimWebLinkCore/GetCommand", ReplyAction="http://tempuri.org/ISimWebLinkCore/GetCommandResponse")]
        string GetCommand(string clientUID);
    }
}
