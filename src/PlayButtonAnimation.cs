/*
 * Plays button press clips on this object's Animation component, which is cached in Start; any
 * call made before Start finds the field still null.
 */
using UnityEngine;

public class PlayButtonAnimation : MonoBehaviour {

    private Animation m_buttonAnimation;

    // Use this for initialization
    void Start() {
        m_buttonAnimation = gameObject.GetComponent<Animation>();
    }

    public void PlayAnimation() {

        m_buttonAnimation.Play();
    }

    public void PlayAnimationDown() {

        m_buttonAnimation.Play("ButtonDown");
    }

    public void PlayAnimationUp() {
        m_buttonAnimation.Play("ButtonUp");
    }

}
