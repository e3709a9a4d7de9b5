// Stand-in for the Unity engine: UnityWebRequest doing real HTTP GETs on a background task.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] m_Data;

        public byte[] data { get { return m_Data; } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; }

        public override bool isDone { get { return webRequest.isDone; } }
    }

    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient s_Client = new HttpClient();
        volatile bool m_Done;
        Result m_Result;
        string m_Error;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get { return m_Done; } }
        public Result result { get { return m_Done ? m_Result : Result.InProgress; } }
        public string error { get { return m_Done ? m_Error : null; } }

        // The request runs on a background task; isDone turns true once every result is set.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Unlike Unity, where a request finishes during the engine's frame update and sending
            // the same request twice throws InvalidOperationException, this stub sets isDone from
            // a thread-pool task at any moment and does not check for a second send.
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage response = await s_Client.SendAsync(new HttpRequestMessage(new HttpMethod(method), url));
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (downloadHandler != null) downloadHandler.m_Data = body;
                    if (response.IsSuccessStatusCode) m_Result = Result.Success;
                    else
                    {
                        m_Result = Result.ProtocolError;
                        m_Error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception)
                {
                    m_Result = Result.ConnectionError;
                    m_Error = "Cannot connect to destination host";
                }
                m_Done = true;
            });
            return new UnityWebRequestAsyncOperation(this);
        }
    }
}
