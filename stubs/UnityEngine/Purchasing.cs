// Stand-in for the Unity engine (UnityEngine.Purchasing, Unity IAP): only named by a using in src; no purchases are made.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult { Complete, Pending }
}
