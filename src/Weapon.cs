using UnityEngine;

public class Weapon : MonoBehaviour
{
    public WeaponID id;
    /// <summary>
    /// The reserve, outside the magazine.
    /// </summary>
    public int ammo;
    /// <summary>
    /// The bullets in the magazine.
    /// </summary>
    public int bulletsLeft;
    /// <summary>
    /// True while AIPlayer pulls the trigger.
    /// </summary>
    public bool aiFire;
}
