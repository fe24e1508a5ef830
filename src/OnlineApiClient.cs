/*
 * Client for a JSON-over-HTTP service. Each public method fills a request model, and PostAsync
 * serializes it, POSTs it to BaseUrl plus a relative endpoint, and deserializes the reply. The
 * reply type always derives from OnlineApiResponse. Errors are not thrown: network, HTTP and
 * parsing failures come back as a response with success false and a message. LoginAsync yields a
 * token that the other calls send. One endpoint serves listing, completing and removing requests,
 * told apart by the action field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace DorraBex
{
    internal sealed class OnlineApiClient
    {
        /// <summary>
        /// Runs once, before first use of the type, and ORs TLS 1.2 into the enabled protocols
        /// without removing existing ones. Any exception is swallowed so that type initialization
        /// still succeeds.
        /// </summary>
        static OnlineApiClient()
        {
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch
            {
            }
        }

        private readonly JavaScriptSerializer serializer = new JavaScriptSerializer();

        public OnlineApiClient(string baseUrl)
        {
            // Normalized once here, so PostAsync can join it with a single "/".
            BaseUrl = NormalizeBaseUrl(baseUrl);
            // Lifts the serializer's default length limit so large song imports or request lists
            // are not rejected.
            serializer.MaxJsonLength = int.MaxValue;
        }

        public string BaseUrl { get; private set; }

        public async Task<OnlineLoginResponse> LoginAsync(string username, string password)
        {
            OnlineLoginRequest request = new OnlineLoginRequest();
            request.username = username;
            request.password = password;
            return await PostAsync<OnlineLoginResponse>("api/login.php", request);
        }

        public async Task<OnlineApiResponse> LogoutAsync(string token)
        {
            OnlineLogoutRequest request = new OnlineLogoutRequest();
            request.token = token;
            return await PostAsync<OnlineApiResponse>("api/logout.php", request);
        }

        public async Task<OnlineImportResponse> ImportSongsAsync(string token, List<OnlineSongSyncItem> songs)
        {
            OnlineImportRequest request = new OnlineImportRequest();
            request.token = token;
            request.songs = songs;
            return await PostAsync<OnlineImportResponse>("api/import_songs.php", request);
        }

        /// <summary>
        /// Uses the same endpoint as complete and remove; only action "list" distinguishes it.
        /// </summary>
        public async Task<OnlineRequestsResponse> GetRequestsAsync(string token)
        {
            OnlineRequestListRequest request = new OnlineRequestListRequest();
            request.token = token;
            request.action = "list";
            return await PostAsync<OnlineRequestsResponse>("api/requests.php", request);
        }

        public async Task<OnlineApiResponse> CompleteRequestAsync(string token, long requestId)
        {
            OnlineRequestActionRequest request = new OnlineRequestActionRequest();
            request.token = token;
            request.action = "complete";
            request.request_id = requestId;
            return await PostAsync<OnlineApiResponse>("api/requests.php", request);
        }

        public async Task<OnlineApiResponse> RemoveRequestAsync(string token, long requestId)
        {
            OnlineRequestActionRequest request = new OnlineRequestActionRequest();
            request.token = token;
            request.action = "remove";
            request.request_id = requestId;
            return await PostAsync<OnlineApiResponse>("api/requests.php", request);
        }

        private async Task<T> PostAsync<T>(string relativePath, object payload) where T : OnlineApiResponse, new()
        {
            string url = BaseUrl + "/" + relativePath.TrimStart('/');
            string json = serializer.Serialize(payload);

            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                client.Headers[HttpRequestHeader.Accept] = "application/json";

                try
                {
                    string responseText = await client.UploadStringTaskAsync(new Uri(url), "POST", json);
                    T response = serializer.Deserialize<T>(responseText);
                    // Covers a body that deserializes to null; the caller still receives a
                    // non-null failure object.
                    if (response == null)
                    {
                        T failure = new T();
                        failure.success = false;
                        failure.message = "The server returned an empty response.";
                        return failure;
                    }

                    return response;
                }
                catch (WebException ex)
                {
                    string serverText = ReadWebExceptionMessage(ex);
                    T failure = new T();
                    failure.success = false;
                    failure.message = serverText;
                    return failure;
                }
                catch (Exception ex)
                {
                    T failure = new T();
                    failure.success = false;
                    failure.message = ex.Message;
                    return failure;
                }
            }
        }

        /// <summary>
        /// Prefers the server's response body over the exception text. An empty or whitespace body,
        /// or any error while reading, falls back to ex.Message.
        /// </summary>
        private static string ReadWebExceptionMessage(WebException ex)
        {
            try
            {
                if (ex.Response != null)
                {
                    using (Stream stream = ex.Response.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                string text = reader.ReadToEnd();
                                if (!string.IsNullOrWhiteSpace(text))
                                {
                                    return text;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return ex.Message;
        }

        public static string NormalizeBaseUrl(string baseUrl)
        {
            baseUrl = string.IsNullOrWhiteSpace(baseUrl) ? "https://www.songrequests.example" : baseUrl.Trim();
            while (baseUrl.EndsWith("/", StringComparison.Ordinal))
            {
                baseUrl = baseUrl.Substring(0, baseUrl.Length - 1);
            }
            return baseUrl;
        }
    }
}
