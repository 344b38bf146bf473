/*
 * Hides the object this component sits on when called.
 */
using UnityEngine;

public class DisableGameObject : MonoBehaviour {

    public void DisableThis() {
        gameObject.SetActive(false);
    }
}
