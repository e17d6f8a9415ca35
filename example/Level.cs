using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: builds the first level in code, with the names, components and child indexes
/// that AIPlayer looks up in the scene. Program plays it, and the tests reuse it.
/// </summary>
public class Level
{
    public const float FrameTime = 0.02f;

    public GameObject player;
    public AIPlayer ai;
    public PlayerWeapons weapons;
    public GameObject nearEnemy;
    public GameObject farEnemy;
    public GameObject wall;
    public GameObject healthPickup;
    public GameObject ammoPickup;
    public GameObject weaponPickup;
    public GameObject cubePickup;
    public GameObject earnAmmoPopup;
    public GameObject saveMePopup;
    public GameObject removeAdsPopup;
    public GameObject rateUsPopup;
    public GameObject resultScreen;

    public Level()
    {
        // Loading the scene first clears what an earlier level left.
        SceneManager.LoadScene("Level1");
        new GameObject("PlayerAIPersistent").AddComponent<AIPlayerPersistent>();

        player = new GameObject("Player");
        player.AddComponent<Rigidbody>();
        // Off while a person plays: switching the AI on turns it on.
        player.AddComponent<NavMeshAgent>().enabled = false;
        player.AddComponent<InputControl>();
        player.AddComponent<Movement>();
        player.AddComponent<FPSPlayer>();
        ai = player.AddComponent<AIPlayer>();
        AddChildren(player, 1).GetChild(0).gameObject.AddComponent<NavMeshAgent>();

        new GameObject("FPS Camera").AddComponent<SmoothMouseLook>();
        new GameObject("SnapAimingObject").AddComponent<AimingSnap>();
        weapons = new GameObject("FPS Weapons").AddComponent<PlayerWeapons>();
        AddWeapon(WeaponID.Katana, 0, 0);
        AddWeapon(WeaponID.Pistol, 60, 12);

        GameObject ui = new GameObject("UI");
        ui.AddComponent<UIManager>();
        Transform popups = AddChildren(ui, 8).GetChild(0);
        AddChildren(popups.gameObject, 13);
        earnAmmoPopup = AddPopup<EarnAmmoScript>(popups.GetChild(9));
        saveMePopup = AddPopup<SaveLifeScript>(popups.GetChild(10));
        removeAdsPopup = AddPopup<UIRemoveAdsGameplay>(popups.GetChild(12));
        rateUsPopup = AddPopup<RateUsManager>(ui.transform.GetChild(7));

        resultScreen = new GameObject("UI (Result Screen)");
        Transform screen = AddChildren(resultScreen, 1).GetChild(0);
        screen.gameObject.AddComponent<ResultScreenController>();
        AddChildren(AddChildren(screen.gameObject, 12).GetChild(11).gameObject, 3);
        resultScreen.SetActive(false);

        nearEnemy = AddBox("Near enemy", new Vector3(30, 0, 30), "Enemy");
        nearEnemy.AddComponent<Enemy>();
        farEnemy = AddBox("Far enemy", new Vector3(-60, 0, 60), "Enemy");
        farEnemy.AddComponent<Enemy>();
        wall = AddBox("Wall", new Vector3(-10, 0, 10), "Untagged");
        healthPickup = AddObject<HealthPickup>("Health pickup", new Vector3(0, 0, -15));
        ammoPickup = AddObject<AmmoPickupC17>("Ammo pickup", new Vector3(15, 0, -15));
        weaponPickup = AddObject<WeaponPickupC17>("Weapon pickup", new Vector3(-15, 0, -15));
        cubePickup = AddObject<CubePickup>("Cube", new Vector3(-15, 0, 0));
    }

    /// <summary>
    /// Runs the first frame, where Start runs, then switches the AI on as the game does.
    /// </summary>
    public void SwitchOn()
    {
        Engine.RunFrame(FrameTime);
        ai.isActive = true;
        ai.InitParameters();
    }

    public void AddWeapon(WeaponID id, int ammo, int bulletsLeft)
    {
        Weapon weapon = new GameObject(id.ToString()).AddComponent<Weapon>();
        weapon.transform.parent = weapons.transform;
        weapon.id = id;
        weapon.ammo = ammo;
        weapon.bulletsLeft = bulletsLeft;
        weapons.weapons.Add(weapon);
    }

    /// <summary>
    /// A solid box, tall enough to stop AIPlayer's ray from chest height.
    /// </summary>
    public static GameObject AddBox(string name, Vector3 position, string tag)
    {
        GameObject box = AddObject<BoxCollider>(name, position);
        box.GetComponent<BoxCollider>().size = new Vector3(1, 4, 1);
        box.tag = tag;
        return box;
    }

    public static GameObject AddObject<T>(string name, Vector3 position) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.AddComponent<T>();
        gameObject.transform.position = position;
        return gameObject;
    }

    /// <summary>
    /// Blank placeholders, so that the children that AIPlayer reads stand at the indexes it reads.
    /// </summary>
    private static Transform AddChildren(GameObject parent, int count)
    {
        for (int i = 0; i < count; i++)
        {
            new GameObject(parent.name + " child").transform.parent = parent.transform;
        }
        return parent.transform;
    }

    private static GameObject AddPopup<T>(Transform slot) where T : Component, new()
    {
        slot.gameObject.AddComponent<T>();
        slot.gameObject.SetActive(false);
        return slot.gameObject;
    }
}
