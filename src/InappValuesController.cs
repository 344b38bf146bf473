using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class InappValuesController : MonoBehaviour
{
    public Text itemValueTxt, itemPriceTxt;
    public int index;

    void Start()
    {
        if (index == 1)
        {
            itemValueTxt.text = 100 + " Coins";
            itemPriceTxt.text = "$0.99";
        }
        else if (index == 2)
        {
            itemValueTxt.text = 220 + " Coins";
            itemPriceTxt.text = "$1.99";
        }
        else if (index == 3)
        {
            itemValueTxt.text = 550 + " Coins";
            itemPriceTxt.text = "$4.99";
        }
        else if (index == 4)
        {
            itemValueTxt.text = 1200 + " Coins";
            itemPriceTxt.text = "$9.99";
        }
        else if (index == 5)
        {
            itemValueTxt.text = 3000 + " Coins";
            itemPriceTxt.text = "$19.99";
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
