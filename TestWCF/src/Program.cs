/*
 * Hosts one SimWebLinkCore object as a WCF service from a console, serving until a key is pressed,
 * and prints the error and stack trace if anything fails.
 */
using System;
using SimWebLinkServerCore;
using System.ServiceModel;

namespace TestWCF
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                SimWebLinkCore myObject = new SimWebLinkCore();
                ServiceHost myHost = new ServiceHost(myObject);
                myHost.Open();
                Console.Write("Service is up and running\n");
                // Blocks here; the host accepts calls only until this returns and Close runs.
                Console.ReadKey();
                myHost.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("Service is not running.\nError: {0}\nStackTrace: {1}", e.Message, e.StackTrace);
                Console.ReadKey();
            }
        }
    }
}
