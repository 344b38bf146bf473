/*
 * Hides this object's first child; with no children, GetChild throws.
 */
using UnityEngine;
public class DisableChild : MonoBehaviour {
    public void DisableFirstChild() {

        transform.GetChild(0).gameObject.SetActive(false);
    }

}
