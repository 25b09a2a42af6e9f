/*
 * Handles the WCF send operation: it asks the user to pick one file and mails it through a message
 * component built by Spring. Each call first loads the shared configuration and waits for the
 * configured mail server to become reachable. It then refills the shared attachment queue from a
 * file dialog and passes subject, body, recipient and attachment to the component. A static flag
 * makes a call that arrives while a send is in progress return at once, and any failure reaches
 * the client as a FaultException.
 */
using Spring.Context;
using Spring.Context.Support;
using System;
using System.Linq;
using System.Net.Mail;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using vs.com.dalbero.easbg.easbu.dci.ped.itf;
using vs.com.dalbero.pdss.helper;
using vs.com.galretro.cloud.amazon.util;
using vs.com.galretro.dds.util.wcf.util;

namespace vs.com.galretro.cloud.amazon.service
{
    public class AWS_SESImpl : vs.com.galretro.cloud.amazon.itf.IAWS_SES_API
    {

        IDCIConfiguration IDCIC { get; set; }

        /// <summary>
        /// Set for the duration of a send; volatile so a value written on one service thread is
        /// seen by calls on other threads.
        /// </summary>
        static volatile bool s_IsRunning = false;


        [STAOperationBehavior]
        public void send(string sSubject, string sBody, string sAttachments)
        {
            Console.WriteLine("IAWS_SES_API.send(): called.");
            initialize();
            Console.WriteLine("IAWS_SES_API.send().thread = {0}/{1}/{2}", Thread.CurrentThread.ApartmentState, Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name);
            // This return sits outside the try, so this early exit leaves the flag as it is.
            if (s_IsRunning)
                return;
            try
            {
                s_IsRunning = true;
                if (!Win32_NetHelper.checkServerAvailablity(DDSHelper.MessageOutServerAddress))
                {
                    Console.WriteLine("IAWS_SES_API.send(): try to change network in WIFI...");
                    int nTryTimes = 20;
                    // The count drops before each reachability test. If the server is never
                    // reachable, 20 waits of 3 seconds run, about a minute, and the last test of 0
                    // leaves the count at -1. Success stops it at 0 or above.
                    while (nTryTimes-- != 0 && !Win32_NetHelper.checkServerAvailablity(DDSHelper.MessageOutServerAddress))
                    {
                        Console.WriteLine("IAWS_SES_API.send(): WIFI not ready !  (wait for 3 seconds)");
                        Thread.Sleep(3000);
                    }
                    if (nTryTimes == -1)
                    {
                        Console.WriteLine("IAWS_SES_API.send(): change network in WIFI: failed !");
                        s_IsRunning = false;
                        throw new TimeoutException();
                    }
                }


                // Attachments come only from the dialog selection; the queue is static and is
                // cleared so earlier selections are not sent again.
                DDSHelper.MessageAttachmentQueue.Clear();

                OpenFileDialog fd = new OpenFileDialog();

                if( fd.ShowDialog() == DialogResult.OK)
                {
                    Console.WriteLine("IAWS_SES_API.send(): 選擇檔案 {0}", fd.FileName);
                    DDSHelper.MessageAttachmentQueue.Add(fd.FileName);
                }
                else
                {
                    // Cancelling sends nothing; the finally block still clears the flag.
                    return;
                }

                IApplicationContext ctx = ContextRegistry.GetContext();
                // Spring passes the array as constructor arguments to the object named by the
                // configured component id; if the result is not an IDCIMessage, the cast gives
                // null and the next call throws, which is reported as a fault.
                IDCIMessage IDCIM = ctx.GetObject(DDSHelper.MessageOutComponentID, new object[] {
                   DDSHelper.IDCIConfiguration,
                   null,
                   null,
                   null,
                   false
                }) as IDCIMessage;
                IDCIM.open(true);
                IDCIM.MailFrom = DDSHelper.MessageOutFrom;
                // A null or empty subject or body falls back to the configured default.
                IDCIM.Subject = string.IsNullOrEmpty(sSubject) ? DDSHelper.MessageOutSubject : sSubject;
                IDCIM.SentTo = new string[] { DDSHelper.MessageOutSentTo };
                IDCIM.Body = string.IsNullOrEmpty(sBody) ? DDSHelper.MessageOutBody : sBody;
                IDCIM.Attachments = DDSHelper.MessageAttachmentQueue.ToArray();
                IDCIM.send(true);

                Console.WriteLine("IAWS_SES_API.send(): 郵件已傳送.");
            }
            catch(Exception exp)
            {
                Console.WriteLine("IAWS_SES_API.send(): EXP = {0}", exp.Message);
                // Wraps every failure, the timeout included, so WCF returns it to the client as a
                // SOAP fault.
                throw new FaultException(exp.Message);
            }
            finally
            {
                s_IsRunning = false;
            }


        }


        /// <summary>
        /// Loads the configuration from the Spring context on the first call only; every DDSHelper
        /// setting reads it, so this must run before any of them.
        /// </summary>
        private void initialize()
        {
            if (DDSHelper.IDCIConfiguration == null)
            {
                IApplicationContext ctx = ContextRegistry.GetContext();
                DDSHelper.IDCIConfiguration = ctx.GetObject("IDCIConfiguration") as IDCIConfiguration;



            }
        }

    }

}
