/*
 * Hosts AWS_SESImpl as a WCF service, prints its first endpoint's address, and keeps the process
 * alive in a Windows message loop.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;

namespace vs.com.galretro.cloud.amazon.service
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ServiceHost host = new ServiceHost(typeof(AWS_SESImpl));
            host.Open();
            Console.WriteLine("Program.Main(): listening on {0}", host.Description.Endpoints[0].Address);
            Application.Run();
        }
    }
}
