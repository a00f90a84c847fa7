// Stand-in for the Soomla store's billing (Soomla.Store): a purchase is only asked for and logged; nothing is ever paid or granted.
namespace Soomla.Store
{
    public static class StoreInventory
    {
        public static void BuyItem(string itemId) => UnityEngine.Engine.Log("purchase asked: " + itemId);
    }
}
