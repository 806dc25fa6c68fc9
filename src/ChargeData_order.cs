/*
 * Serializable charge entry giving the money spent, the money gained, the coin amount and the
 * price.
 */
using UnityEngine;

[System.Serializable]
public class ChargeData_order {
    [SerializeField]
	public UsedMoneyType usedMoneyType;
    [SerializeField]
    public TargetMoneyType targetMoneyType;
    public int CoinsNum;
	public float PayPrices;
}
