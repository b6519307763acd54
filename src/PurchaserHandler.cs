using UnityEngine;

public class PurchaserHandler : MonoBehaviour
{

    public void PurchaseCoins(int amount)
    {
    }
}
