/*
 * Posts one usage event. The object is serialized to JSON and sent as an HTTPS POST to the metrics
 * host from the region provider, with a fixed path. Every error is swallowed, including timeouts
 * and the WebException that GetResponse throws for non-success status codes, so callers never see
 * a failure.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using SMARTDesktopServices;

namespace LaunchNotebook
{
    class UTLight
    {
        public void LogEvent(object o)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string json = serializer.Serialize(o);
            PostEventData(json);
        }

        private void PostEventData(string json)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BuildURL());
                request.Method = "POST";
                request.ContentType = "application/json";
                // ASCII encoding turns any non-ASCII character into '?'. ContentLength must be set
                // before the request stream is opened.
                byte[] data = new ASCIIEncoding().GetBytes(json);
                request.ContentLength = data.Length;
                // 3000 ms bounds how long the calling thread blocks.
                request.Timeout = 3000;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                // The response body is never read; it is disposed at once.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                { }
            }
            catch (Exception)
            { }
        }

        private string BuildURL()
        {
            return Protocol + Host + Path;
        }

        private string Protocol
        {
            get { return "https://"; }
        }

        private string Host
        {
            get { return RegionProvider.GetInstance().GetUrl("metrics"); }
        }

        private string Path
        {
            get { return "/v2/event/prod"; }
        }
    }
}
