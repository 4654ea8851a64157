/*
 * Sends email through a shared singleton using one of two .NET mail stacks. Init must run first to
 * store the sender address, the code used as the password, the host and the logger; until then
 * both send methods return false. PostEmails picks the send method from UseSMTP. Each send method
 * builds a message from a MailEntity, adding recipients and CC while skipping blank entries, and
 * sends it as UTF-8, high-priority mail that is HTML or plain text. Any exception is logged and
 * rethrown.
 */
using System;
using System.Net.Mail;
using System.Net;
using Torrolor.LANVATRA.Frame.Utility.Models;
using System.IO;
using System.Text;
using System.Linq;
using NLog;
namespace Torrolor.LANVATRA.Frame.Utility
{
    public class MailHelper
    {
        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; private set; } = 25;

        /// <summary>
        /// 是否使用SMTP
        /// </summary>
        public bool UseSMTP { get; private set; }

        /// <summary>
        /// 发送人
        /// </summary>
        public string FromPerson { get; private set; }

        /// <summary>
        /// 身份码
        /// </summary>
        public string Code { get; private set; }

        /// <summary>
        /// 主机地址
        /// </summary>
        public string Host { get; private set; }

        /// <summary>
        /// 日志记录对象
        /// </summary>
        public NLog.Logger LoggerHelper { get; set; }

        /// <summary>
        /// 初始化参数
        /// </summary>
        public void Init(bool useSMTP, string fromPerson, string code, string host, NLog.Logger loggerHelper)
        {
            // Overwrites all stored settings on the shared instance, so every later send from any
            // caller uses them; Port is not set here and stays 25.
            this.UseSMTP = useSMTP;
            this.FromPerson = fromPerson;
            this.Code = code;
            this.Host = host;
            this.LoggerHelper = loggerHelper;
        }

        /// <summary>
        /// 公开实例
        /// </summary>
        public static MailHelper Instance { get; } = new MailHelper();

        /// <summary>
        /// A private constructor means Instance is the only object, so settings are shared
        /// process-wide.
        /// </summary>
        private MailHelper()
        {

        }

        /// <summary>
        /// 排版邮件实体
        /// </summary>
        /// <param name="mails"></param>
        /// <returns></returns>
        public bool PostNetEmail(MailEntity mails)
        {
            MailMessage oMail = null;
            SmtpClient oSMTP = null;
            try
            {
                // Not-initialized state is reported as false instead of an exception; the finally
                // block still runs, with both objects still null.
                if (string.IsNullOrEmpty(FromPerson) || string.IsNullOrEmpty(Code) || string.IsNullOrEmpty(Host))
                {
                    return false;
                }
                MailAddress from = new MailAddress(FromPerson);
                oMail = new MailMessage();

                // A null list throws and is rethrown by the catch below; an empty list passes and
                // yields a message with no To address.
                if (mails.RecipientArry == null)
                {
                    throw new Exception("收件人不能为空");
                }
                if (mails.RecipientArry.Any())
                {
                    foreach (var email in mails.RecipientArry)
                    {
                        // Null or empty addresses are skipped; malformed ones make
                        // MailAddressCollection.Add throw.
                        if (!string.IsNullOrEmpty(email))
                        {
                            oMail.To.Add(email.ToString());
                        }
                    }
                }

                // CC is optional; null and empty lists are both skipped.
                if (mails.MailCcArray != null && mails.MailCcArray.Any())
                {
                    foreach (var email in mails.MailCcArray)
                    {
                        if (!string.IsNullOrEmpty(email))
                        {
                            oMail.CC.Add(email.ToString());
                        }
                    }
                }

                oMail.From = from;
                oMail.Subject = mails.MailTitle;
                oMail.SubjectEncoding = Encoding.UTF8;
                oMail.Body = mails.MailBody;
                oMail.BodyEncoding = Encoding.UTF8;
                oMail.Priority = MailPriority.High;
                oMail.IsBodyHtml = mails.IsbodyHtml;
                // Each path is opened with FileMode.Open, so a missing file throws; the attachment
                // is named by the file part only, e.g. "C:\docs\a.pdf" becomes "a.pdf".
                foreach (var filePath in mails.Files)
                {
                    var fileStream = new FileStream(filePath, FileMode.Open);
                    var fileName = Path.GetFileName(filePath);
                    oMail.Attachments.Add(new Attachment(fileStream, fileName));
                }
                // Port defaults to 25, SSL is always enabled, and FromPerson and Code serve as
                // user name and password.
                oSMTP = new SmtpClient();
                oSMTP.Port = Port;
                oSMTP.UseDefaultCredentials = false;
                oSMTP.EnableSsl = true;
                var crd = new System.Net.NetworkCredential(FromPerson, Code);
                // Asks the credential for host, port and the "NTLM" scheme; the result is what the
                // client sends.
                oSMTP.Credentials = crd.GetCredential(Host, Port, "NTLM");
                oSMTP.DeliveryMethod = SmtpDeliveryMethod.Network;
                oSMTP.Host = Host;
                oSMTP.Send(oMail);
                return true;
            }
            catch (Exception ee)
            {
                // The boolean result only separates success from missing settings, since failures
                // reach the caller as exceptions.
                LoggerHelper?.Error(ee);
                throw ee;
            }
            finally
            {
                // Disposing the message also disposes its attachments, which closes the opened
                // file streams.
                oMail?.Dispose();
                oSMTP?.Dispose();
            }

        }

        /// <summary>
        /// 排版邮件实体
        /// </summary>
        /// <param name="mails"></param>
        /// <returns></returns>
        public bool PostWebEmail(MailEntity mails)
        {
            try
            {
                if (string.IsNullOrEmpty(FromPerson) || string.IsNullOrEmpty(Code) || string.IsNullOrEmpty(Host))
                {
                    return false;
                }
                System.Web.Mail.MailMessage oMail = new System.Web.Mail.MailMessage();

                if (mails.RecipientArry == null)
                {
                    throw new Exception("收件人不能为空");
                }
                if (mails.RecipientArry.Any())
                {
                    foreach (var email in mails.RecipientArry)
                    {
                        if (!string.IsNullOrEmpty(email))
                        {
                            oMail.To = oMail.To + email.ToString() + ";";
                        }
                    }
                }
                if (mails.MailCcArray != null && mails.MailCcArray.Any())
                {
                    foreach (var email in mails.MailCcArray)
                    {
                        if (!string.IsNullOrEmpty(email))
                        {
                            oMail.Cc = oMail.Cc + email.ToString() + ";";
                        }
                    }
                }
                // The sender here is a plain string and also becomes the login name below.
                oMail.From = FromPerson;
                oMail.Subject = mails.MailTitle;
                oMail.BodyEncoding = Encoding.UTF8;
                oMail.Body = mails.MailBody;
                oMail.Priority = System.Web.Mail.MailPriority.High;
                oMail.BodyFormat = mails.IsbodyHtml ? System.Web.Mail.MailFormat.Html : System.Web.Mail.MailFormat.Text;
                // These CDO fields turn on authentication with FromPerson and Code and use port
                // 465 with SSL, so the Port property is not used on this path.
                oMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1"); //   basic (clear-text) authentication
                oMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", oMail.From);
                oMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", Code);
                oMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpserverport", 465);
                oMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpusessl", "true");
                // SmtpServer is a static setting, so it applies to every System.Web.Mail send in
                // the process.
                System.Web.Mail.SmtpMail.SmtpServer = Host;
                System.Web.Mail.SmtpMail.Send(oMail);
                return true;
            }
            catch (Exception ee)
            {
                LoggerHelper?.Error(ee);
                throw ee;
            }
        }
        /// <summary>
        /// UseSMTP true routes to the System.Web.Mail path and false to the SmtpClient path.
        /// </summary>
        public bool PostEmails(MailEntity mails)
        {
            if (UseSMTP)
            {
                return PostWebEmail(mails);
            }
            else
            {
                return PostNetEmail(mails);
            }
        }
    }
}
