using System;
using System.Net.Http;
using System.Threading;

namespace PVPSdk
{
    /// <summary>
    /// An HTTP request: the route parts taken from the request class's name (see HttpProtocol)
    /// and the protobuf body, posted off the main thread.
    /// </summary>
    internal abstract class AbstractHttpProtocol : AbstractSocketProtobuf
    {
        private static readonly HttpClient httpClient = new HttpClient();

        internal string objName;
        internal string method;
        internal byte[] protobufBytes;

        /// <summary>
        /// Posts the body and queues onDone for the main thread. A request that fails on the
        /// network leaves error_code at -1; a sign-out in between drops onDone.
        /// </summary>
        internal void Send(int timeoutSeconds, Action onDone)
        {
            int session = PVPGlobal.session;
            Thread thread = new Thread(delegate ()
            {
                try
                {
                    using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)))
                    using (HttpResponseMessage res = httpClient.PostAsync(GetRequestUrl(), new ByteArrayContent(protobufBytes), cts.Token).Result)
                    {
                        byte[] reply = res.Content.ReadAsByteArrayAsync().Result;
                        SetResMsg(reply, reply.Length);
                    }
                }
                catch (Exception)
                {
                }
                PVPGlobal.Post(session, onDone);
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
