/*
 * Awards coins for newly invited friends: the per-friend value from Utilidades times the count,
 * and nothing for zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendsController: MonoBehaviour {
    public CoinsController m_coinsController;

    public void OnInvitePressed (int invitedFriends) {
        if (invitedFriends != 0) {
            m_coinsController.RaiseCoins (Utilidades.coinsItemInviteFriendsValue * invitedFriends);
        }
    }

}
