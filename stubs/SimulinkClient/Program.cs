// Stand-in for a Simulink measuring rig: registers with the SimWebLink service, publishes its
// configuration, fetches its commands once a second and answers START with data computed from
// the command's block values (signal i of graph 1: y = value of block i × x, x = 0..10).
using System;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using SimWebLinkServer.ServiceReference1;

namespace SimulinkClient
{
    class Program
    {
        static void Main(string[] args)
        {
            string uid = args[0];
            int port = Convert.ToInt32(args[1]);
            ISimWebLinkCore svc = new ChannelFactory<ISimWebLinkCore>("*").CreateChannel();
            svc.AddClient("127.0.0.1", port, uid);
            svc.SetConfiguration(uid, File.ReadAllText(args[2]));
            Console.WriteLine("Client {0} registered (127.0.0.1:{1})", uid, port);

            bool stop = false;
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop = true; };
            while (!stop)
            {
                string command = svc.GetCommand(uid);
                if (command != "")
                {
                    Console.WriteLine("Command:\n{0}", command);
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(command);
                    string simulationCommand = "";
                    foreach (XmlNode block in xmlDoc.SelectNodes("//commands/block"))
                    {
                        if (block["variable"].InnerText == "SimulationCommand") simulationCommand = block["value"].InnerText;
                    }

                    if (simulationCommand == "START")
                    {
                        string data = "SimWebLink:START";
                        int signal = 0;
                        foreach (XmlNode block in xmlDoc.SelectNodes("//Simulink/block"))
                        {
                            double value = Convert.ToDouble(block["value"].InnerText, CultureInfo.InvariantCulture);
                            for (int x = 0; x <= 10; x++)
                                data += string.Format(CultureInfo.InvariantCulture, " 1:{0}:{1}:{2};", signal, x, value * x);
                            signal++;
                        }
                        svc.SetData(uid, data + " SimWebLink:STOP");
                        Console.WriteLine("Measurement started, data sent");
                    }
                    if (simulationCommand == "STOP") Console.WriteLine("Measurement stopped");
                }
                Thread.Sleep(1000);
            }
            svc.DeleteClient(uid);
            Console.WriteLine("Client {0} deleted", uid);
        }
    }
}
