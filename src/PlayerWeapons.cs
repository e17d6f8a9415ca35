using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons the player carries, on "FPS Weapons". The one at CurrentWeaponIndex is in hand.
/// </summary>
public class PlayerWeapons : MonoBehaviour
{
    public List<Weapon> weapons = new List<Weapon>();

    public List<Weapon> Weapons
    {
        get { return weapons; }
    }

    public int CurrentWeaponIndex { get; private set; }

    public Weapon activeWeapon
    {
        get { return weapons[CurrentWeaponIndex]; }
    }

    /// <summary>
    /// Takes the next weapon, back to the first after the last.
    /// </summary>
    public void SwitchToNext()
    {
        CurrentWeaponIndex = (CurrentWeaponIndex + 1) % weapons.Count;
    }
}
