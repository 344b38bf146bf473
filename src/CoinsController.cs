/*
 * Keeps the coin balance in the wa_coins preference, starting from Utilidades.defaultCoins when it
 * is unset, and refreshes the on-screen count after every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsController : MonoBehaviour {

    public ContainersController m_uiController;
    public Text m_coinsText;
    public Text m_popUpCoins;
    // Start is called before the first frame update
    void Start()
    {
        UpdateCoins();
    }

    public void UpdateCoins() {
        m_coinsText.text = PlayerPrefs.GetInt("wa_coins", Utilidades.defaultCoins).ToString();
    }

    public void DiscountCoins(int value) {

        // There is no lower bound: subtracting more than the balance stores a negative number
        // unless IsPurchasable was checked first.
        PlayerPrefs.SetInt("wa_coins", PlayerPrefs.GetInt("wa_coins", Utilidades.defaultCoins) - value);
        UpdateCoins();
    }

    public void RaiseCoins(int value) {

        PlayerPrefs.SetInt("wa_coins", PlayerPrefs.GetInt("wa_coins", Utilidades.defaultCoins) + value);
        UpdateCoins();
        // For example, a value of 50 shows "+50 Coins" before the gain popup opens.
        m_popUpCoins.text = "+" + value + " Coins";
        m_uiController.UIGainCoins(true);
    }
    /// <summary>
    /// Same as RaiseCoins, but without the popup.
    /// </summary>
    public void RaiseCoinsNoPu(int value) {

        PlayerPrefs.SetInt("wa_coins", PlayerPrefs.GetInt("wa_coins", Utilidades.defaultCoins) + value);
        UpdateCoins();
    }

    public bool IsPurchasable(int value) {
        if (PlayerPrefs.GetInt("wa_coins", Utilidades.defaultCoins) >= value) {
            return true;
        }
        else {
            return false;
        }
    }
}
