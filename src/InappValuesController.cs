/*
 * On Start, fills a shop entry's coin amount and price labels from the Utilidades item values
 * chosen by index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class InappValuesController : MonoBehaviour
{
    public Text itemValueTxt, itemPriceTxt;
    /// <summary>
    /// Values 1 to 5 select an item's coin value and price. Values 6 and 7 set only the value
    /// label, to "10 Coins", and leave the price text as it is. Any other number changes neither
    /// label.
    /// </summary>
    public int index;

    void Start()
    {
        if (index == 1)
        {
            itemValueTxt.text = Utilidades.coinsItemValue1 + " Coins";
            itemPriceTxt.text = Utilidades.coinsItemPrice1;
        }
        else if (index == 2)
        {
            itemValueTxt.text = Utilidades.coinsItemValue2 + " Coins";
            itemPriceTxt.text = Utilidades.coinsItemPrice2;
        }
        else if (index == 3)
        {
            itemValueTxt.text = Utilidades.coinsItemValue3 + " Coins";
            itemPriceTxt.text = Utilidades.coinsItemPrice3;
        }
        else if (index == 4)
        {
            itemValueTxt.text = Utilidades.coinsItemValue4 + " Coins";
            itemPriceTxt.text = Utilidades.coinsItemPrice4;
        }
        else if (index == 5)
        {
            itemValueTxt.text = Utilidades.coinsItemValue5 + " Coins";
            itemPriceTxt.text = Utilidades.coinsItemPrice5;
        }

        else if (index == 6)
        {
            itemValueTxt.text = 10 + " Coins";
        }
        else if (index == 7)
        {
            itemValueTxt.text = 10 + " Coins";
        }
    }
}
