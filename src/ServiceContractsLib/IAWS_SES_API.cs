/*
 * Defines the single WCF operation clients call to send a mail with a subject and body.
 */
using System.ServiceModel;
using vs.com.dalbero.easbg.easbu.dci.ped.itf;

namespace vs.com.galretro.cloud.amazon.itf
{
    [ServiceContract(
        Name = "IAWS_SES_API",
        Namespace = "http://www.cloudvendor.example/cloud/amazon/ses")]
    public interface IAWS_SES_API
    {

        [OperationContract]
        void send(string sSubject, string sBody, string sAttachments);
    }
}
