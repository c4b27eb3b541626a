// Stand-in for the analytics SDKs (Percent.PercentTracker, FaceBookManager, M_AppsFlyer): the calls
// the scripts make, logged.
using UnityEngine;

namespace Percent
{
    public class PercentTracker : MonoBehaviour
    {
        public void triggerInAppPurchase(string productId) { Debug.Log("Tracker: purchase " + productId); }
    }
}

public class FaceBookManager
{
    public static FaceBookManager Instance { get; } = new FaceBookManager();
    public void LogEvent(string name, float value) { Debug.Log("Facebook: " + name + " " + value); }
}

public class M_AppsFlyer
{
    public static M_AppsFlyer Instance { get; } = new M_AppsFlyer();
    public void TrackRichEvent(string name, string value, string currency) { Debug.Log("AppsFlyer: " + name + " " + value); }
}
