/// <summary>
/// The blades, None for an empty hand, and one gun.
/// </summary>
public enum WeaponID { None, Katana, Machete, BlueSword, DualBlade, GreenSaber, RedSword, Saber, Sword, Pistol };
