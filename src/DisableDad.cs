/*
 * Hides this object's parent, which also hides this object and its siblings.
 */
using UnityEngine;

public class DisableDad : MonoBehaviour {

    public void DisableParent() {
        transform.parent.gameObject.SetActive(false);
    }
}
