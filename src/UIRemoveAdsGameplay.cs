using UnityEngine;

/// <summary>
/// The remove-ads popup. No ad network is called here: the video is taken as watched.
/// </summary>
public class UIRemoveAdsGameplay : MonoBehaviour
{
    /// <summary>
    /// The continue-by-video choice: revives the player with full hit points and closes the popup.
    /// </summary>
    public void WatchVideo()
    {
        FPSPlayer player = FindObjectOfType<FPSPlayer>();
        player.hitPoints = player.maximumHitPoints;
        gameObject.SetActive(false);
    }
}
