/*
 * Holds process-wide static state for the mail service: the configuration object, a log sink and
 * one shared attachment list. Each setting property looks up its key in the configuration's global
 * parameter map on every read and returns the value as text. IDCIConfiguration must therefore be
 * assigned before any setting is read, or the read throws NullReferenceException.
 */
using System.Collections.Generic;
using vs.com.dalbero.easbg.easbu.dci.ped.itf;
using vs.com.dalbero.gdsbg.easbu.dci.ped.itf;

namespace vs.com.galretro.cloud.amazon.util
{
    class DDSHelper
    {
        public static IDCIConfiguration IDCIConfiguration = null;
        public static IDCILog IDCILog = null;

        public static string MessageOutFrom => IDCIConfiguration.GlobalParamMap["message.out.MailFrom"].ToString();
        public static string MessageOutSubject => IDCIConfiguration.GlobalParamMap["message.out.Subject"].ToString();
        public static string MessageOutSentTo => IDCIConfiguration.GlobalParamMap["message.out.SentTo"].ToString();
        public static string MessageOutBody => IDCIConfiguration.GlobalParamMap["message.out.Body"].ToString();
        public static string MessageOutLoginAccount => IDCIConfiguration.GlobalParamMap["dds.message.smtp.account"].ToString();
        public static string MessageOutLoginPassword => IDCIConfiguration.GlobalParamMap["dds.message.smtp.password"].ToString();
        public static string MessageOutServerAddress => IDCIConfiguration.GlobalParamMap["dds.message.smtp.server_endpoint"].ToString();
        public static string MessageOutComponentID => IDCIConfiguration.GlobalParamMap["message.out.component.id"].ToString();
        public static List<string> MessageAttachmentQueue { get => m_MessageAttachmentQueue; }

        static List<string> m_MessageAttachmentQueue = new List<string>();
        /// <summary>
        /// True only when the stored value's text is exactly "1"; any other value gives false.
        /// </summary>
        public static bool IsDebug => IDCIConfiguration.GlobalParamMap["IsDebug"].ToString() == "1";


        /// <summary>
        /// Forwards to IDCILog with the level cast to its integer value; IDCILog must be assigned
        /// before the first call.
        /// </summary>
        public static void Log(DCILogLevel LogLevel, string sMsg, object oValue = null)
        {
            DDSHelper.IDCILog.write((int)LogLevel, sMsg, oValue);
        }
    }
}
