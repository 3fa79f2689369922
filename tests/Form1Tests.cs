/*
 * Tests run the Windows Forms app end to end through its own message loop. One calls the assembly
 * entry point, and a UI timer finds the opened Form1, reads the text of its single button and
 * closes it. The other points the default web proxy at a loopback listener and clicks the button.
 * It then checks the captured HTTP request line and the text held by the window that opens. Each
 * timer is started before the blocking call, so its ticks run on that call's message loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void StartOpensForm1WithItsButton()
        {
            string buttonText = null;
            int ticks = 0;
            // Ticks come every 200 ms, so after 50 ticks without a Form1 (about ten seconds)
            // ExitThread ends the loop and the asserts fail.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form1 form = Application.OpenForms.OfType<Form1>().FirstOrDefault();
                if (form != null)
                {
                    buttonText = form.Controls.OfType<Button>().Single().Text;
                    form.Close();
                }
                else if (++ticks > 50)
                {
                    Application.ExitThread();
                }
            };
            timer.Start();

            // Invoke blocks until the message loop ends, which happens once the tick handler
            // closes the form.
            typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
            timer.Dispose();

            Assert.NotNull(buttonText);
            Assert.StartsWith("Test ", buttonText);
            Assert.EndsWith(" Cloud API", buttonText);
        }

        [Fact]
        public void ClickSendsTheRequestAndShowsTheReply()
        {
            const string body = "reply from the listener";
            // Port 0 lets the system pick a free port, which is read back when the proxy is set.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string requestLine = null;
            var server = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    requestLine = reader.ReadLine();
                    // Header lines are skipped up to the blank line that ends them.
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    byte[] reply = Encoding.UTF8.GetBytes("HTTP/1.0 200 OK\r\n\r\n" + body);
                    stream.Write(reply, 0, reply.Length);
                }
            }) { IsBackground = true };
            server.Start();
            // Through a proxy the request line carries the absolute URL, which is why it is later
            // parsed as a Uri.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);

            string shown = null;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Any open form other than Form1 is treated as the reply window.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Form1));
                if (box != null)
                {
                    shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    box.Close();
                }
            };
            using (var form = new Form1())
            {
                form.Show();
                timer.Start();
                form.Controls.OfType<Button>().Single().PerformClick();
            }
            timer.Dispose();

            // The server thread must finish within five seconds.
            Assert.True(server.Join(5000));
            listener.Stop();
            string[] parts = requestLine.Split(' ');
            Assert.Equal("GET", parts[0]);
            var url = new Uri(parts[1]);
            Assert.Equal("/app/pdfdrm/web/upload.php", url.AbsolutePath);
            Assert.StartsWith("?InputFileType=WebURL&", url.Query);
            // Query values are form-encoded: a slash becomes %2F, a space becomes + and a colon
            // becomes %3A.
            Assert.Contains("ExpireAfterDate=2018%2F03%2F21+12%3A10&", url.Query);
            Assert.Contains("&TextWatermark_Rotate=45&", url.Query);
            Assert.Equal(body, shown);
        }
    }
}
