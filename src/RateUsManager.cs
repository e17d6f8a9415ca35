using UnityEngine;

/// <summary>
/// The rate-us popup.
/// </summary>
public class RateUsManager : MonoBehaviour
{
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
