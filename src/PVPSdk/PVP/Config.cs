using System;

namespace PVPSdk.PVP{

    public static class Config{

        /// <summary>
        /// Where the sign-in requests go; the game server's TCP address comes from the sign-in
        /// reply. The host sets it from its settings before the SDK is used.
        /// </summary>
        public static string HttpUri = "http://127.0.0.1:8700/";
    }

    public static class Toolkit{

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static long GetUnixTime(){
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }

    public static class SocketClientExt{

        /// <summary>
        /// A copy of length bytes of data from index on.
        /// </summary>
        public static byte[] SubArray(this byte[] data, int index, int length){
            byte[] result = new byte[length];
            Buffer.BlockCopy(data, index, result, 0, length);
            return result;
        }
    }
}
