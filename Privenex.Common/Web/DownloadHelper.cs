/*
 * Sends a form POST on a worker thread and hands back either the decoded answer or the exception
 * through a callback. Cookies from the ICookieStore are loaded into a new CookieContainer for each
 * request, and the container's cookies are written back after the answer, so the store carries
 * them from call to call. Decoding goes through an IDeserializer; the JSON one reads
 * SerializationHelper.JsonConverter, which must be set before the first request. Log is optional,
 * and null skips all logging.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Privenex.Common.Abstractions;

namespace Privenex.Common.Web
{
    public static class DownloadHelper
    {
        public static ILog Log { get; set; }

        public class RawResult
        {
            public Exception Exception { get; set; }
        }

        /// <summary>
        /// Either Data or, when the request or decoding failed, Exception.
        /// </summary>
        public class Result<T> : RawResult
        {
            public T Data { get; set; }
        }

        public interface IDeserializer
        {
            T Deserialize<T>(string text);
        }

        public class JsonDeserializer : IDeserializer
        {
            public T Deserialize<T>(string text)
            {
                return SerializationHelper.JsonConverter.DeserializeObject<T>(text);
            }
        }

        /// <summary>
        /// Posts the fields as a form on a worker thread, sending the store's cookies and keeping
        /// the answer's, and calls back there with the decoded answer or the failure.
        /// </summary>
        public static void PostDataAsync<T>(string url, IDictionary<string, string> data, IDeserializer deserializer,
            ICookieStore cookieStore, Action<Result<T>> callback)
        {
            Task.Run(async () =>
            {
                var result = new Result<T>();
                try
                {
                    var uri = new Uri(url);
                    // A new container for each request, so one call's cookies reach another only
                    // through the store.
                    var cookies = new CookieContainer();
                    cookies.Add(cookieStore.GetCookies(uri));
                    using (var client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }))
                    using (var response = await client.PostAsync(uri, new FormUrlEncodedContent(data)))
                    {
                        var text = await response.Content.ReadAsStringAsync();
                        // Cookies are saved before the status check, so cookies set by an error
                        // answer are kept as well.
                        cookieStore.AddCookies(cookies.GetCookies(uri));
                        if (Log != null)
                        {
                            // The whole body is logged before the status check, so failing answers
                            // also show up in the debug log.
                            Log.Debug("POST {0}: {1} {2}", url, (int)response.StatusCode, text);
                        }

                        // A non-success status throws here, and the catch turns it into
                        // result.Exception while Data stays at its default.
                        response.EnsureSuccessStatusCode();
                        result.Data = deserializer.Deserialize<T>(text);
                    }
                }
                catch (Exception e)
                {
                    if (Log != null)
                    {
                        Log.Error("POST {0} failed: {1}", url, e.Message);
                    }

                    result.Exception = e;
                }

                // Runs once, on the worker thread and outside the try, so an exception thrown by
                // the callback is not caught here.
                callback(result);
            });
        }
    }
}
