using UnityEngine;

/// <summary>
/// The save-me popup, shown when the player dies.
/// </summary>
public class SaveLifeScript : MonoBehaviour
{
    /// <summary>
    /// Revives the player with full hit points and closes the popup.
    /// </summary>
    public void SaveLife()
    {
        FPSPlayer player = FindObjectOfType<FPSPlayer>();
        player.hitPoints = player.maximumHitPoints;
        gameObject.SetActive(false);
    }
}
