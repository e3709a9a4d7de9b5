/*
 * Defines message types for protobuf requests sent over HTTP, with each endpoint derived from the
 * request type's name. HttpProtocol is built for a request type T1 and a response type T2, and its
 * constructor takes the URL parts from T1's name. SetReqMsg serializes the request to bytes. A raw
 * reply is then passed to one of the SetResMsg overloads, which store its 4-byte error-code prefix
 * in error_code and keep the reply in resStream. GetResMsg decodes T2 from resStream.
 */
using System;
using System.IO;
using ProtoBuf;
using PVPClient;

namespace PVPSdk
{
    /// <summary>
    ///  Protobuf 元資料 ( abstract )
    /// </summary>
    internal class AbstractProtobufMeta { }

    /// <summary>
    ///  Protobuf 元資料
    /// </summary>
    internal class ProtobufMeta < T > : AbstractProtobufMeta where T : IExtensible
    {
        internal int error_code;
        internal T protbufMeta;
    }

    /// <summary>
    /// TCP 元資料(純 abstract 類別)
    /// </summary>
    internal abstract class AbstractSocketProtobuf
    {
        /// <summary>
        /// T值 : 非必要, 單純當心跳用
        /// </summary>
        internal string tValue { get; set; }

        /// <summary>
        /// 回應訊息
        /// </summary>
        internal int error_code = -1;
        internal bool show_loading = true;
        internal bool handle_error = true;

        /// <summary>
        /// POST BODY 內容
        /// </summary>
        internal byte[] postBody;

        /// <summary>
        /// 回應結果
        /// </summary>
        internal MemoryStream resStream;

        /// <summary>
        /// GetBroadcastMsg returns whatever ToString yields, so overriding ToString changes the
        /// broadcast text too.
        /// </summary>
        public override string ToString() { return "_Msg"; }

        /// <summary>
        /// 回傳要向 Server 廣播的的字串
        /// </summary>
        /// <returns></returns>
        internal string GetBroadcastMsg() { return ToString(); }
        internal abstract string GetRequestUrl();
        internal abstract void SetResMsg(Stream stream, long length);
        internal abstract void SetResMsg(byte[] stream, long length);
    }

    /// <summary>
    /// 指定T1, T2的通訊協議
    /// </summary>
    internal class HttpProtocol<T1, T2> : AbstractHttpProtocol where T1 : IExtensible where T2 : IExtensible
    {
        const string TAG = "[Protocol]";
        internal HttpProtocol()
        {
            // G_Signin_Req 的當前裸類別全名
            // 取出類別名
            string tClassFullName = typeof(T1).ToString();

            if (!string.IsNullOrEmpty(tClassFullName))
            {
                // 取出裸類別名, 不要命名空間名
                // ex:: ___.G_Signin_Req
                string tClassText = tClassFullName.Substring(tClassFullName.IndexOf('.') + 1);

                string[] pSplit = tClassText.Split('_');

                if (pSplit != null && pSplit.Length != 0)
                {
                    objName = pSplit[0];
                    method = pSplit[1];
                }
                else
                {

                }
            }
            else
            {

            }
            // tickTimeSpan => unix時間
            tValue = PVP.Toolkit.GetUnixTime().ToString();
        }

        internal void SetReqMsg(T1 obj)
        {
            MemoryStream msData = new MemoryStream();
            Serializer.Serialize<T1>(msData, obj);
            // Rewinds the stream so the Read below copies from the start; without this, Read would
            // return nothing.
            msData.Position = 0;

            protobufBytes = new byte[msData.Length];
            msData.Read(protobufBytes, 0, (int)msData.Length);
        }


        internal override string GetRequestUrl()
        {
			// With the example above, this is the configured HttpUri followed by G/Signin.
			string url = PVP.Config.HttpUri + objName + "/" + method;
            return url;
        }

        internal T2 GetResMsg()
        {
            if (resStream != null && resStream.Length > 0)
            {
                // Skips the 4-byte error code that the SetResMsg overloads read off the front,
                // leaving only the protobuf body. A missing or empty reply yields default(T2),
                // which is null for class types.
                resStream.Position = 4;
                T2 protLoginPlayerRes = Serializer.Deserialize<T2>(resStream);
                return protLoginPlayerRes;
            }
            return default(T2);
        }

        internal override void SetResMsg(byte[] stream, long length)
        {
            if (resStream != null)
            {
                resStream.Close();
                resStream = null;
            }

            resStream = new MemoryStream();
            resStream.Write(stream, 0, (int)length);
            
            if (length >= 4)
            {
                byte[] errBytes = new byte[4];
                System.Buffer.BlockCopy(stream, 0, errBytes, 0, 4);
                // BitConverter reads in the machine's byte order, so on little-endian hosts the
                // bytes 01 00 00 00 give error code 1. A reply shorter than 4 bytes leaves
                // error_code unchanged.
                error_code = BitConverter.ToInt32(errBytes, 0);
            }
        }

        internal override void SetResMsg(Stream stream, long length)
        {
            if (resStream != null)
            {
                resStream.Close();
                resStream = null;
            }

            resStream = new MemoryStream();
            byte[] tempBuffer = new byte[length];
            int totalLength = (int)length;
            int totalReadBytes = 0;
            int leftSize = (int)length;
            // Stream.Read may return fewer bytes than asked, so this loops until length bytes
            // arrive or the stream ends. If the stream ends early, only the bytes read so far
            // count.
            do
            {
                int readBytes = stream.Read(tempBuffer, totalReadBytes, leftSize);
                if (readBytes <= 0)
                {
                    break;
                }
                totalReadBytes += readBytes;
                leftSize -= readBytes;

            } while (leftSize > 0);

            if (totalReadBytes >= 4)
            {
                byte[] errBytes = new byte[4];
                System.Buffer.BlockCopy(tempBuffer, 0, errBytes, 0, 4);
                error_code = BitConverter.ToInt32(errBytes, 0);
            }
            // A reply of 4 bytes or less is a bare error code and leaves resStream empty, so
            // GetResMsg then returns the default.
            if (totalReadBytes > 4)
            {
                resStream.Write(tempBuffer, 0, totalReadBytes);
            }
        }


    }
}
