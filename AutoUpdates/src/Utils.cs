/*
 * HTTP helpers for the updater: a HEAD request for a download's size, a response stream that can
 * follow 301 and 302 Location headers by recursion, a UTF-8 text fetch that reports failure as
 * "#Error" plus a status, and joining of command-line arguments. EnUk fixes the culture used for
 * parsing version numbers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace AutoUpdates
{
    public static class Utils
    {
        public readonly static System.Globalization.CultureInfo EnUk = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");

        /// <summary>
        /// Returns 0 when the Content-Length header is missing, does not fit an int, or the request
        /// throws.
        /// </summary>
        public static int GetContentLength(string url)
        {
            int size = 0;
            try
            {
                var webReqPre = HttpWebRequest.Create(url);
                webReqPre.Method = "HEAD";

                var response = webReqPre.GetResponse();

                int d;
                
                if( int.TryParse(response.Headers.Get("Content-Length"), out d))
                {
                    size = d;
                }else
                {
                    size = 0;
                }

                response.Close();
            }
            catch
            {
                size = 0;
            }

            return size;
        }

        public static Stream GetPageContentStream(string url, out string actualUrl,bool allowRedirect,bool file)
        {
            actualUrl = url;

            WebRequest request;

            // File downloads keep the request's default redirect and timeout settings; other
            // requests get the caller's redirect choice and a 10 second timeout.
            if (file)
            {
                request = HttpWebRequest.Create(url);
            }
            else
            {
                request = HttpWebRequest.Create(url);

                HttpWebRequest webCastRequest = request as HttpWebRequest;

                if (webCastRequest != null)
                {
                    webCastRequest.AllowAutoRedirect = allowRedirect;
                    webCastRequest.Timeout = 10000;
                }
            }

            HttpWebResponse response = request.GetResponse() as HttpWebResponse;

            //Try solving for redirects. i.e stream the content at the location
            if (response.StatusCode == HttpStatusCode.MovedPermanently || response.StatusCode == HttpStatusCode.Found)
            {
                try
                {

                    string tmpLocation = response.GetResponseHeader("Location");
                   
                    // The redirect body is read and discarded so the response is consumed before
                    // recursing.
                    using (var strr = new StreamReader(response.GetResponseStream()))
                    {
                        string content = strr.ReadToEnd();


                        return GetPageContentStream(tmpLocation, out actualUrl, allowRedirect, file);
                    }
                }
                catch (Exception)
                {
                    //the content stream of this response is already read and closed
                    throw;
                }
            }
            
            // The caller owns the returned stream and must dispose it.
            return response.GetResponseStream();
        }

        /// <summary>
        /// Decodes as UTF-8 unless a byte order mark says otherwise. A WebException whose message
        /// contains "404" maps to NotFound404, any other failure to UnknownError, and both return
        /// "#Error".
        /// </summary>
        public static string GetPageContent(string url, out string actualUrl, out UrlCheckResults pStatus, bool allowRedirect)
        {
            pStatus = UrlCheckResults.Success;

            actualUrl = "";

            string result;
            try
            {
                   
                    using (StreamReader strr = new StreamReader(GetPageContentStream(url, out actualUrl, allowRedirect, false), Encoding.UTF8, true))
                    {
                        result = strr.ReadToEnd();
                        strr.Close();
                    }
                    
            }
            catch (WebException webEx)
            {
                if (webEx.Message.Contains("404"))
                {
                    pStatus = UrlCheckResults.NotFound404;
                }
                else
                {
                    pStatus = UrlCheckResults.UnknownError;
                }

                Console.WriteLine(webEx.Message);

                result = "#Error";

            }
            catch (Exception ex)
            {
                pStatus = UrlCheckResults.UnknownError;
                result = "#Error";
                Console.WriteLine(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// E.g. {"a","b","c"} from index 1 gives "b c"; a null array or a start past the end gives
        /// an empty string.
        /// </summary>
        public static string GetArgStr(string[] pArgs, int pStartIndex)
        {
            var sb = new StringBuilder();

            if(pArgs != null)
            {
                for(int i = pStartIndex;i < pArgs.Length;i++)
                {
                    string tmp = pArgs[i];

                    sb.Append(tmp);
                    sb.Append(" ");
                }
            }

            string final = sb.ToString().Trim();

            return final;
        }
    }
}
