/*
 * Keeps an in-memory registry of measuring clients behind a WCF service. Each client is found by
 * its UID and has an address:port identifier, a configuration XML, the last data string it posted
 * and a first-in first-out queue of command strings. StartMeasure queues a command for each client
 * whose configuration carries the same Simulink id, and clients poll GetCommand and post results
 * with SetData. Every method that touches the list locks it, and an unknown UID gets "", false or
 * no effect rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.ServiceModel;
using System.Xml;
using SimWebLinkServer;
using SimWebLinkServer.ServiceReference1;

namespace SimWebLinkServerCore
{
    /// <summary>
    /// One instance serves every call, so the client list and the server name persist between
    /// calls.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SimWebLinkCore : ISimWebLinkCore
    {
        /// <summary>
        /// Configuration and Data start as "", so the getters never return null for a known client,
        /// and an unconfigured client's "" fails to parse in GetSchemeName and matches no
        /// measurement.
        /// </summary>
        class Client
        {
            public string UID;
            public string Identifier;
            public string Configuration = "";
            public string Data = "";
            public Queue<string> Commands = new Queue<string>();
        }

        // připojení klienti v pořadí, v jakém se přihlásili
        private List<Client> clients = new List<Client>();
        private string serverName = ConfigurationManager.AppSettings["ServerName"];

        /// <summary>
        /// Callers hold the lock on clients, and AddClient refuses duplicate UIDs, so at most one
        /// client matches.
        /// </summary>
        private Client FindClient(string clientUID)
        {
            return clients.Find(c => c.UID == clientUID);
        }

        /// <summary>
        /// Gives the id attribute of the first Simulink element anywhere in the XML, for example
        /// "motor" for &lt;Simulink id="motor"&gt;. Unparsable text, a missing Simulink element or
        /// a missing id attribute each end in a caught exception and give null.
        /// </summary>
        private static string GetSchemeName(string xml)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.InnerXml = xml;
                XmlNode simulinkNode = xmlDoc.GetElementsByTagName("Simulink")[0];
                return simulinkNode.Attributes.GetNamedItem("id").InnerText;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool StartMeasure(string xml)
        {
            string scheme_name = GetSchemeName(xml);
            bool sent = false;
            lock (clients)
            {
                foreach (Client c in clients)
                {
                    // Testing scheme_name for null first keeps a command without an id from
                    // matching clients whose configuration also lacks one, since null == null
                    // would hold.
                    if (scheme_name != null && GetSchemeName(c.Configuration) == scheme_name)
                    {
                        // The same string goes to each matching client, and true means at least
                        // one got it.
                        c.Commands.Enqueue(xml);
                        sent = true;
                    }
                }
            }
            return sent;
        }

        public string Echo(string echo)
        {
            return echo;
        }

        public bool AddClient(string ipAddress, int port, string clientUID)
        {
            lock (clients)
            {
                // A repeated UID is refused, and the first registration keeps its identifier.
                if (FindClient(clientUID) != null) return false;
                clients.Add(new Client { UID = clientUID, Identifier = string.Format("{0}:{1}", ipAddress, port) });
                return true;
            }
        }

        public void DeleteClient(string clientUID)
        {
            lock (clients) clients.RemoveAll(c => c.UID == clientUID);
        }

        public int GetClientCount()
        {
            lock (clients) return clients.Count;
        }

        public string[] GetClientList()
        {
            lock (clients) return clients.ConvertAll(c => c.UID).ToArray();
        }

        public string GetIdentifier(string clientUID)
        {
            lock (clients)
            {
                Client c = FindClient(clientUID);
                return c == null ? "" : c.Identifier;
            }
        }

        public string GetData(string clientUID)
        {
            lock (clients)
            {
                Client c = FindClient(clientUID);
                return c == null ? "" : c.Data;
            }
        }

        public bool SetData(string clientUID, string data)
        {
            lock (clients)
            {
                Client c = FindClient(clientUID);
                if (c == null) return false;
                c.Data = data ?? "";
                return true;
            }
        }

        public string GetConfiguration(string clientUID)
        {
            lock (clients)
            {
                Client c = FindClient(clientUID);
                return c == null ? "" : c.Configuration;
            }
        }

        public void SetConfiguration(string clientUID, string configuration)
        {
            lock (clients)
            {
                Client c = FindClient(clientUID);
                // Unlike SetData, an unknown UID is ignored without any sign to the caller.
                if (c != null) c.Configuration = configuration ?? "";
            }
        }

        public void AddToQueue(string clientUID, string xml)
        {
            lock (clients)
            {
                Client c = FindClient(clientUID);
                if (c != null) c.Commands.Enqueue(xml);
            }
        }

        public string GetCommand(string clientUID)
        {
            lock (clients)
            {
                Client c = FindClient(clientUID);
                // An empty queue and an unknown UID both give "", which pollers read as no
                // command.
                return c == null || c.Commands.Count == 0 ? "" : c.Commands.Dequeue();
            }
        }

        public string GetServerName()
        {
            return serverName;
        }

        public void SetServerName(string serverName)
        {
            // Not locked; the next GetArchiveData uses the new name.
            this.serverName = serverName;
        }

        public DataTable GetArchiveData()
        {
            // Database drží jediné sdílené spojení
            lock (typeof(Database))
            {
                // A failed open reaches the caller as a FaultException carrying
                // Database.ErrorMessage.
                if (!Database.OpenData(serverName, "SimWebLink"))
                    throw new FaultException(Database.ErrorMessage);
                try
                {
                    DataTable myDataTable = Database.GetDataTableSql("Select * From [dbo].[archive]");
                    // A DataTable without a name cannot be serialized, so it needs one to be
                    // returned over WCF.
                    myDataTable.TableName = "archive";
                    return myDataTable;
                }
                finally
                {
                    // Closing in finally, before the lock is released, closes the shared
                    // connection even when the query throws.
                    Database.CloseData();
                }
            }
        }
    }
}
