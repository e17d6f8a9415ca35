using UnityEngine;

/// <summary>
/// The earn-ammo popup.
/// </summary>
public class EarnAmmoScript : MonoBehaviour
{
    public int ammoReward = 30;

    /// <summary>
    /// Adds the reward to the reserve of the weapon in hand and closes the popup.
    /// </summary>
    public void RewardAmmo()
    {
        FindObjectOfType<PlayerWeapons>().activeWeapon.ammo += ammoReward;
        gameObject.SetActive(false);
    }
}
