/*
 * Sends the audio of a WAV file to a remote dictation HTTP endpoint and turns the reply into a
 * RecognitionResults value. Recognize hashes the speaker name into an id with GetHashString, puts
 * that id with the app id and key into the upload URL, reads the PCM samples with NAudio and posts
 * them as the request body. The HTTP status of the reply then picks the RecognitionStatus.
 * Failures while building or sending the request become FatalError results, and status codes
 * outside the switch are thrown to the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using System.Diagnostics;
using NAudio.Wave;
using Eleven.Common;

namespace NuanceRecognizer
{
    public static class NuanceRecognizer
    {
        // Client Configuration
        private const int MaxTimeout = 40000;       //maximum Timeout in milliseconds

        // Server Configuration
        private static readonly string Host = System.Configuration.ConfigurationManager.AppSettings["NuanceHost"] ?? "https://dictation.nuancemobility.net:443";
        private const string UploadURL = "/NMDPAsrCmdServlet/dictation?appId={0}&appKey={1}&id={2}";
        private const string AppId = "YOUR_APP_ID";
        private const string AppKey = "YOUR_APP_KEY";

        private static byte[] GetHash(string inputString)
        {
            HashAlgorithm algorithm = SHA1.Create();
            return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        public static string GetHashString(string inputString)
        {
            try
            {
                var sb = new StringBuilder();
                foreach (byte b in GetHash(inputString))
                    sb.Append(b.ToString("X2"));

                var hash = sb.ToString();
                // SHA-1 yields 20 bytes, which is 40 hex characters, so this always keeps the
                // first 39 of them.
                if (hash.Length >= 40)
                    hash = hash.Substring(0, 39);
                return hash;
            }
            catch (Exception exc)
            {
                Trace.WriteLine("Hash generation failed for string: " + inputString + ", exc: " + exc.Message);
                // The caller gets this literal string as the speaker id, not a hash of it.
                return "anonymous";
            }
        }


        public static RecognitionResults Recognize(string fileName, string speaker, LanguageClass language, Action<string> logError = null, int sampleRate = 16000)
        {
            // A null language throws, while a missing file below comes back as a result instead.
            if (language == null) throw new ArgumentNullException("language", "Language can not be null");


            if (!File.Exists(fileName))
            {
                return new RecognitionResults(RecognitionStatus.UnrecoverableError, "Unable to recognize - file does not exist");
            }

            var speakerId = GetHashString(speaker);
            Trace.WriteLine("Hash: " + speakerId);

            HttpWebRequest request;
            try
            {
                //Create Uri for sending request to
                var uri = new Uri(Host);
                // The hex hash is sent as the id query value, so the speaker name itself never
                // appears in the URL.
                uri = new Uri(uri, string.Format(UploadURL, AppId, AppKey, speakerId));

                //create the request
                request = (HttpWebRequest)WebRequest.Create(uri);

                //setup the request
                request.Method = "POST";
                // Sends the body at once instead of waiting for a 100 Continue reply from the
                // server.
                request.ServicePoint.Expect100Continue = false;
                request.KeepAlive = true;
                request.Timeout = MaxTimeout;
                request.ReadWriteTimeout = MaxTimeout;

                //set the topic and language
                request.Headers.Add("Accept-Topic", "Dictation");
                request.Headers.Add("Accept-Language", language.Key);

                //context info
                request.ContentType = "audio/x-wav;codec=pcm;bit=16;rate=" + sampleRate;
                request.Accept = "text/plain";
                request.Headers.Add("X-Dictation-NBestListSize", "1");

                //read data
                byte[] data;
                using (var reader = new WaveFileReader(fileName))
                {
                    // Checked because the byte array and the Read count below take an int length.
                    if (reader.Length > int.MaxValue)
                    {
                        return new RecognitionResults(RecognitionStatus.RecoverableError, "File size too large: " + fileName + " => " + reader.Length);
                    }

                    // WaveFileReader.Length is the size of the data chunk, so only the raw PCM
                    // samples are posted and the RIFF header is left out.
                    request.ContentLength = reader.Length;
                    data = new byte[reader.Length];
                    reader.Read(data, 0, (int)reader.Length);
                }

                // Write the request
                using (var requestStream = request.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                    requestStream.Flush();
                }
            }
            catch (Exception exc)
            {
                // Any failure in this block, including an unreadable WAV file or a refused
                // connection, is reported as FatalError with the full exception text.
                Trace.WriteLine("Nuance request composition failed");
                return new RecognitionResults(RecognitionStatus.FatalError, exc.ToString());
            }


            HttpWebResponse response;

            //get response
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                // Errors such as DNS failure, timeout or a dropped connection carry no HTTP status
                // and end here.
                if (ex.Status != WebExceptionStatus.ProtocolError)
                {
                    Trace.WriteLine("Most probably network error!");
                    return new RecognitionResults(RecognitionStatus.FatalError, ex.Status.ToString());
                }
                // A protocol error still has an HTTP reply, for example 503, which then goes
                // through the switch below like a normal response.
                response = ex.Response as HttpWebResponse;
                if (response == null) return new RecognitionResults(RecognitionStatus.FatalError, "Request webException has no response");
            }

            RecognitionResults recognitionResults;
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:      // Accepted 200 OK

                    using (var dataStream = response.GetResponseStream())
                    {
                        if (dataStream == null)
                        {
                            recognitionResults = new RecognitionResults(RecognitionStatus.FatalError, "Nuance response stream is null");
                        }
                        else
                        {
                            using (var reader = new StreamReader(dataStream))
                            {
                                // Only carriage returns, line feeds and spaces at both ends are
                                // removed; inner line breaks stay in the text.
                                var text = reader.ReadToEnd().Trim(new[] { '\r', '\n', ' ' });
                                recognitionResults = new RecognitionResults(RecognitionStatus.Ok, text);
                            }
                        }
                    }
                    break;

                case HttpStatusCode.NoContent: // No content (recognized nothing)
                case HttpStatusCode.NotAcceptable:
                case HttpStatusCode.InternalServerError:
                    // A 204, 406 or 500 reply all mean the audio produced no text, so the result
                    // carries an empty string.
                    recognitionResults = new RecognitionResults(RecognitionStatus.NotRecognized, "");
                    break;

                    //Error responses
                case HttpStatusCode.Forbidden:
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.NotImplemented:     //501 not implemented
                case HttpStatusCode.ServiceUnavailable:
                case HttpStatusCode.GatewayTimeout: //504 gateway timeout
                    recognitionResults = new RecognitionResults(RecognitionStatus.FatalError, "Nuance response: " + response.StatusCode + ", " + response.StatusDescription);
                    break;

                default:
                    // Any other status, such as 400 or 401, leaves this method as an exception
                    // that holds the response, not as a result.
                    throw new WebException("Unexpected nuance response code", null, WebExceptionStatus.UnknownError, response);
            }

            response.Close();
            return recognitionResults;
        }

        public static RecognitionResults Recognize(string fileName, LanguageClass language, int sampleRate = 16000)
        {
            // With the fixed speaker, the id sent is the truncated hash of that word, so all
            // anonymous calls share one id.
            return Recognize(fileName, "anonymous", language, null, sampleRate);
        }

    }
}
