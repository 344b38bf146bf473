/*
 * Closes the gains popup, and also its parent unless the store popup is still active.
 */
using UnityEngine;

public class DisableGains : MonoBehaviour {
    public GameObject m_storePopUp;
    public void DisableGainsPopUp() {
        if (!m_storePopUp.activeSelf) {
            transform.parent.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }
}
