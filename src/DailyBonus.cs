/*
 * Serializable group of one day's bonus amounts in coins and tickets, with the UI labels and
 * objects for its gift art and its claim, wait and claimed states.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DailyBonus
{
    public Text dayLabel;
    public int coins;
    public int tickets;

    public Text giftLabel;
    public GameObject giftTicketSmall;
    public GameObject giftTicketBig;
    public GameObject giftTicketMultiple;
    public GameObject giftCoinSmall;
    public GameObject giftCoinBig;

    public GameObject claimButtonGO;
    public GameObject waitGO;
    public GameObject claimedGO;
    public Text waitTimeLeftLabel;
}
