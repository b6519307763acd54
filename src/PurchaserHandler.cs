using UnityEngine;

public class PurchaserHandler : MonoBehaviour
{

    // 1000, 2000, 6000 or 10000 coins: the products "coins1k" to "coins10k".
    public void PurchaseCoins(int amount)
    {
        // Integer division: 6000 gives "coins6k", and 1500 gives "coins1k".
        GetComponent<CompleteProject.Purchaser>().BuyConsumable("coins" + amount / 1000 + "k");
    }
}
