/*
 * Sends one e-mail through an SMTP server over SSL, logging in with the sender address and
 * password. The body goes out as UTF-8 HTML, with an optional file attached by path. The method
 * returns true once Send completes and false when Send throws. The using declarations dispose both
 * the client and the message at the end of the method.
 */
using UnityEngine;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Albevo.Net
{
    public class MailSender : MonoBehaviour
    {

        public static bool SendMail(string smtp, string affix, string from, string pwd, string to, string title, string body)
        {
            using SmtpClient client = new SmtpClient();
            client.Host = smtp;
            client.EnableSsl = true;
            client.UseDefaultCredentials = false;
            NetworkCredential credential = new NetworkCredential(from, pwd);
            // The sender address doubles as the login user name.
            client.Credentials = credential;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            using MailMessage msg = new MailMessage(from, to);
            msg.Subject = title;//邮件标题 
            msg.Body = body;//邮件内容 

            msg.IsBodyHtml = true;
            msg.BodyEncoding = Encoding.UTF8;//邮件内容编码 

            if (!string.IsNullOrEmpty(affix))
            {
                Attachment attachment = new Attachment(affix, "application/octet-stream");//附件 
                msg.Attachments.Add(attachment);

            }

            // Only Send is guarded; an exception raised while building the message, such as one
            // from an unreadable attachment path, reaches the caller.
            try
            {
                client.Send(msg);//发送邮件 
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return false;
            }

            return true;
        }

    }
}
