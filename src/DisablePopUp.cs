/*
 * Hides this popup and then its parent container in one call.
 */
using UnityEngine;

public class DisablePopUp : MonoBehaviour {
    public void DisableThisPopUp() {

        gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }
}
