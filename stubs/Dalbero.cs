// Stand-in for the vs.com.dalbero framework: the members that this service calls.
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;

namespace vs.com.dalbero.easbg.easbu.dci.ped.itf
{
    public interface IDCIConfiguration
    {
        NameValueCollection GlobalParamMap { get; }
    }

    public interface IDCIMessage
    {
        string MailFrom { get; set; }
        string Subject { get; set; }
        string[] SentTo { get; set; }
        string Body { get; set; }
        string[] Attachments { get; set; }
        void open(bool bFlag);
        void send(bool bFlag);
    }

    public class DCIConfiguration : IDCIConfiguration
    {
        public NameValueCollection GlobalParamMap => ConfigurationManager.AppSettings;
    }

    public class SMTPMessage : IDCIMessage
    {
        NameValueCollection m_Map;
        SmtpClient m_Client;

        public string MailFrom { get; set; }
        public string Subject { get; set; }
        public string[] SentTo { get; set; }
        public string Body { get; set; }
        public string[] Attachments { get; set; }

        public SMTPMessage(IDCIConfiguration IDCIC, object o1, object o2, object o3, bool bFlag)
        {
            m_Map = IDCIC.GlobalParamMap;
        }

        public void open(bool bFlag)
        {
            string[] sParts = m_Map["dds.message.smtp.server_endpoint"].Split(':');
            m_Client = new SmtpClient(sParts[0], int.Parse(sParts[1]));
            m_Client.Credentials = new NetworkCredential(m_Map["dds.message.smtp.account"], m_Map["dds.message.smtp.password"]);
        }

        public void send(bool bFlag)
        {
            using (MailMessage msg = new MailMessage(MailFrom, string.Join(",", SentTo), Subject, Body))
            {
                foreach (string sFile in Attachments)
                    msg.Attachments.Add(new Attachment(sFile));
                m_Client.Send(msg);
            }
        }
    }
}

namespace vs.com.dalbero.gdsbg.easbu.dci.ped.itf
{
    public interface IDCILog
    {
        void write(int nLevel, string sMsg, object oValue);
    }

    public enum DCILogLevel
    {
    }
}

namespace vs.com.dalbero.pdss.helper
{
    public static class Win32_NetHelper
    {
        // True when a TCP connection to "host:port" opens within 3 seconds.
        public static bool checkServerAvailablity(string sAddress)
        {
            string[] sParts = sAddress.Split(':');
            try
            {
                using (TcpClient client = new TcpClient())
                    return client.ConnectAsync(sParts[0], int.Parse(sParts[1])).Wait(3000);
            }
            catch
            {
                return false;
            }
        }
    }
}
