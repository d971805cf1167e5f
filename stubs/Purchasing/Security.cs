// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): accepts only receipts the stand-in store issued; the tangles hold no key data.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message)
            : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    // The obfuscated store keys of a real build are not part of this project: these hold none.
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class CrossPlatformValidator
    {
        private readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.appBundleId = appBundleId;
        }

        /// <summary>The receipt's purchases, if the stand-in store issued it for this app; otherwise IAPSecurityException.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            StandInReceipt receipt = StandInReceipts.Find(unityIAPReceipt);
            if (receipt == null)
            {
                throw new IAPSecurityException("Receipt was not issued by the store");
            }
            if (receipt.bundleId != appBundleId)
            {
                throw new IAPSecurityException("Receipt is for another app: " + receipt.bundleId);
            }
            return new IPurchaseReceipt[] { receipt };
        }
    }

    internal class StandInReceipt : IPurchaseReceipt
    {
        public string transactionID { get; set; }
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string bundleId;
    }

    /// <summary>The receipts the stand-in store has issued in this world.</summary>
    internal static class StandInReceipts
    {
        private static readonly Dictionary<string, StandInReceipt> issued = new Dictionary<string, StandInReceipt>();
        private static int count;

        public static string Issue(string productId)
        {
            count++;
            StandInReceipt receipt = new StandInReceipt
            {
                transactionID = "STANDIN." + count,
                productID = productId,
                purchaseDate = DateTime.UtcNow,
                bundleId = Application.identifier
            };
            // Shaped like a unified store receipt: Store, TransactionID, Payload.
            string payload = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "productId", receipt.productID },
                { "packageName", receipt.bundleId },
                { "purchaseTime", receipt.purchaseDate.ToString("o") }
            });
            string text = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "Store", "StandInStore" },
                { "TransactionID", receipt.transactionID },
                { "Payload", payload }
            });
            issued[text] = receipt;
            return text;
        }

        public static StandInReceipt Find(string receipt)
        {
            StandInReceipt found;
            return receipt != null && issued.TryGetValue(receipt, out found) ? found : null;
        }
    }
}
