/*
 * Exposes a static call that sends a Google Play purchase payload and its signature to the game
 * server for checking.
 */
using PVPClient;

namespace PVPSdk
{
    public class Payment
    {
        /// <summary>
        /// 驗證google play billing回傳值
        /// </summary>
        public static void CheckGooglePlayBilling(string inAppPurchaseData, string inAppDataSignature)
        {
            PVP.ICM.gameServerClient.OpPaymentCheckGooglePlayBilling(inAppPurchaseData, inAppDataSignature, 5, 5);
        }

    }
}
