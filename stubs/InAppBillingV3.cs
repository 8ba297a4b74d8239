// Stand-in for the Android billing plugin (a billing service, not rebuilt), reached through
// AndroidJavaObject under its Java class name. It knows no prices and answers every purchase
// "failed", as the device does: a second later, by a message to the InAppManager object. Only a
// test's own call to answerPaid makes it answer "success".
using UnityEngine;

namespace com.quarilia.framework
{
    public class InAppBillingV3
    {
        static bool mPaid;

        public InAppBillingV3(string key) { }

        /// <summary>For tests only: purchases from now on answer "success".</summary>
        public static void answerPaid(bool paid) { mPaid = paid; }

        public void init() { }
        public void onDestroy() { }
        public void addInAppProductId(string productId, bool unique) { }
        public bool hasProductsInfo() { return false; }
        public void fetchProductsInfo() { }
        public string getProductPrice(string productId) { return null; }

        public void addInappBuyRequest(string productId)
        {
            string answer = productId + (mPaid ? ";success" : ";failed");
            Engine.after(1f, () => Engine.find("InAppManager").SendMessage("onTransactionComplete", answer));
        }
    }
}
