/*
 * Drives the service end to end. A Python debugging SMTP server prints each mail it receives, and
 * the service is called through a WCF channel while an xdotool script answers each file dialog.
 * The four calls cover a full mail, empty subject and body, a cancelled dialog, and a send after
 * the SMTP server is killed. Exactly two mails must appear.
 */
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Text.RegularExpressions;
using vs.com.galretro.cloud.amazon.itf;
using vs.com.galretro.cloud.amazon.service;
using Xunit;

public class SendTests
{
    // Waits for the file dialog, then runs the commands sKeys.
    static void Answer(string sKeys)
    {
        Process.Start("bash", "-c \"xdotool search --sync --onlyvisible --name ^Open$; sleep 1; " + sKeys + "\"");
    }

    [Fact]
    public void SendMailsTheChosenFile()
    {
        var settings = ConfigurationManager.AppSettings;
        var smtp = Process.Start(new ProcessStartInfo("python3", "-u -m smtpd -n -c DebuggingServer " + settings["dds.message.smtp.server_endpoint"]) { RedirectStandardOutput = true, UseShellExecute = false });
        string sFile = Path.GetTempFileName();
        string sChoose = "xdotool type --delay 30 " + sFile + "; xdotool key Return";
        var host = new ServiceHost(typeof(AWS_SESImpl));
        host.Open();
        IAWS_SES_API api = new ChannelFactory<IAWS_SES_API>(host.Description.Endpoints[0]).CreateChannel();
        // The script starts before send, because send blocks until the dialog closes, and its
        // --sync search waits for the window to appear.
        Answer(sChoose);
        api.send("Monthly report", "See the file.", "");
        Answer(sChoose);
        api.send("", "", "");
        Answer("xdotool key Escape");
        api.send("Cancelled", "", "");
        Answer("kill " + smtp.Id + "; " + sChoose);
        Assert.Throws<FaultException>(() => api.send("", "", ""));
        host.Close();
        // ReadToEnd returns once the killed server's output closes, and -u keeps Python from
        // buffering that output.
        string sMails = smtp.StandardOutput.ReadToEnd();
        Assert.Equal(2, Regex.Matches(sMails, "MESSAGE FOLLOWS").Count);
        Assert.Contains("Subject: Monthly report", sMails);
        Assert.Contains("See the file.", sMails);
        Assert.Contains("filename=" + Path.GetFileName(sFile), sMails);
        Assert.Contains("Subject: " + settings["message.out.Subject"], sMails);
        Assert.Contains(settings["message.out.Body"], sMails);
    }
}
