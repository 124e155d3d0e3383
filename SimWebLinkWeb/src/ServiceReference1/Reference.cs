namespace SimWebLinkWeb.ServiceReference1 {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SimWebLinkCoreClient : System.ServiceModel.ClientBase<SimWebLinkWeb.ServiceReference1.ISimWebLinkCore>, SimWebLinkWeb.ServiceReference1.ISimWebLinkCore {
        public SimWebLinkCoreClient() {
        }
        
        public SimWebLinkCoreClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SimWebLinkCoreClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SimWebLinkCoreClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SimWebLinkCoreClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool StartMeasure(string xml) {
            return base.Channel.StartMeasure(xml);
        }
        
        public string Echo(string echo1) {
            return base.Channel.Echo(echo1);
        }
        
        public bool AddClient(string ipAddress, int port, string clientUID) {
            return base.Channel.AddClient(ipAddress, port, clientUID);
        }
        
        public void DeleteClient(string clientUID) {
            base.Channel.DeleteClient(clientUID);
        }
        
        public int GetClientCount() {
            return base.Channel.GetClientCount();
        }
        
        public string GetData(string clientUID) {
            return base.Channel.GetData(clientUID);
        }
        
        public bool SetData(string clientUID, string data) {
            return base.Channel.SetData(clientUID, data);
        }
        
        public string GetConfiguration(string clientUID) {
            return base.Channel.GetConfiguration(clientUID);
        }
        
        public void SetConfiguration(string clientUID, string configuration) {
            base.Channel.SetConfiguration(clientUID, configuration);
        }
        
        public string[] GetClientList() {
            return base.Channel.GetClientList();
        }
        
        public string GetIdentifier(string clientUID) {
            return base.Channel.GetIdentifier(clientUID);
        }
        
        public System.Data.DataTable GetArchiveData() {
            return base.Channel.GetArchiveData();
        }
        
        public string GetServerName() {
            return base.Channel.GetServerName();
        }
        
        public void SetServerName(string serverName) {
            base.Channel.SetServerName(serverName);
        }
        
        public void AddToQueue(string clientUID, string xml) {
            base.Channel.AddToQueue(clientUID, xml);
        }
        
        public string GetCommand(string clientUID) {
            return base.Channel.GetCommand(clientUID);
        }
    }
}
