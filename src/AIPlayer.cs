/*
 * Drives the player's own character without user input: once active, it turns off mouse look,
 * input and movement, makes the rigidbody kinematic and steers through a NavMeshAgent. Each frame
 * Update throttles a scan of pickups and enemies through refreshTargets, findObjects and
 * selectClosestTarget, which fill squared-distance fields and the target. stateMachine then reads
 * those fields and the agent's remaining path distance to choose an AIState, and raycastTarget,
 * Retreat, FindItems and CicleWeapons act on that state. A nine-box trigger grid, made in Start
 * and moved with the player, tells stateMachine and raycastTarget whether an enemy is right in
 * front. playerStatus polls UI popups and answers them itself, and InitParameters, which
 * re-fetches every reference, is called again after most such events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Controller that plays in place of the user by driving the player with a navigation agent.
/// </summary>
public class AIPlayer : MonoBehaviour
{
    /// <summary>
    /// stateMachine sets Idle, Chase, Attack, CicleWeapons and FindItems from the distance to the
    /// target, and sets the four Pickup modes from its pickup checks; Retreat comes from
    /// SetNoTarget. In Retreat or any Pickup mode the distance rules are skipped, so those states
    /// are left only by a later pickup check, by Update seeing the agent reach its pickup, or by
    /// RetreatTime.
    /// </summary>
    public enum AIState { Idle, Chase, Attack, Retreat, Reload, Melee, Dead, FindItems, CicleWeapons, PickupHealthMode, PickupAmmoMode, PickupWeaponMode, PickupDroppedCubeMode };
    [Space(10)]
    [Header("AI internal")]
    [SerializeField][ReadOnly]
    public Transform target;
    [SerializeField][ReadOnly]
    private GameObject RaycastHitObject;
    [HideInInspector]
    public int[] ways = new int[] { 1, -1 };
    private NavMeshAgent agent;
    private Rigidbody _rb;

    private GameObject playerCamera;
    private InputControl playerInputControl;
    private Movement playerMovement;
    private GameObject aimSnapObj;
    private GameObject FPSWeaponObj;
    private PlayerWeapons playerWeapon;
    private Weapon activeWeapon;
    private FPSPlayer fpsPlayer;

    [SerializeField][ReadOnly]
    private GameObject UI;
    private GameObject removeAdsPopup;
    private GameObject saveMePopup;
    private GameObject rateUsPopup;
    private GameObject IAPPopup;
    [SerializeField][ReadOnly]
    private UIRemoveAdsGameplay IAPSave;
    [SerializeField][ReadOnly]
    private SaveLifeScript saveLifeScript;

    private GameObject earnAmmoPopup;
    private EarnAmmoScript earnAmmoScript;

    private GameObject UIResultScreen;
    private GameObject continueButton;

    private ResultScreenController resultScreenController;

    /// <summary>
    /// Vertical gap to the target, refreshed by SetNoTarget while a target exists. Update turns to
    /// face the target only while it is under 4, and SetNoTarget counts lost-lock time only while
    /// it is under 5.
    /// </summary>
    [SerializeField]
    private float deltaYpos;
    private float deltaHealthYpos;
    private float deltaWeaponYpos;
    private float deltaAmmoYpos;
    private float deltaCubeYpos;

    private GameObject AIPlayerP;
    private AIPlayerPersistent AIPP;
    private Scene scene;
    private string level;

    [SerializeField][ReadOnly]
    private Vector3 initPos;

    [Space(10)]
    [Header("Stadistics")]
    [SerializeField][ReadOnly]
    private int dieCounter = 0;
    [SerializeField][ReadOnly]
    private int ammoCounter = 0;
    [SerializeField][ReadOnly]
    private float timeInSeconds;

    [SerializeField][ReadOnly]
    private List<Weapon> weapons;


    GameObject GridPivot;
    /// <summary>
    /// Unit offsets for the nine grid boxes, index by index: 0 front (0,1), 1 front-right, 2 right
    /// (1,0), 3 back-right, 4 back (0,-1), 5 back-left, 6 left (-1,0), 7 front-left and 8 centre
    /// (0,0). createColliderGrid scales each by gridSize. stateMachine and raycastTarget check
    /// cells 0 and 8 for the Enemy tag to detect an enemy ahead or on top.
    /// </summary>
    float[] gridX = new float[] { 0f, 1, 1, 1, 0, -1, -1, -1, 0 };
    float[] gridZ = new float[] { 1, 1, 0, -1, -1, -1, 0, 1, 0 };
    [SerializeField][ReadOnly]
    private GameObject[] gridObjects = new GameObject[9];
    [SerializeField][ReadOnly]
    public GameObject[] detectionArray = new GameObject[9];


    [SerializeField][ReadOnly]
    private GameObject[] healthPickups;
    [SerializeField][ReadOnly]
    private GameObject[] ammoPickups;
    [SerializeField][ReadOnly]
    private GameObject[] weaponPickups;
    [SerializeField][ReadOnly]
    private GameObject[] droppedCubesPickups;
    [SerializeField][ReadOnly]
    private GameObject[] enemies;

    [SerializeField][ReadOnly]
    private GameObject closestHeathPickup;
    [SerializeField][ReadOnly]
    private GameObject closestAmmoPickup;
    [SerializeField][ReadOnly]
    private GameObject closestWeaponPickup;
    [SerializeField][ReadOnly]
    private GameObject closestDroppedCubePickup;
    [SerializeField][ReadOnly]
    private GameObject closestEnemy;
    [SerializeField][ReadOnly]
    public bool isActive = false;
    [SerializeField][ReadOnly]
    private bool canRetreat = true;
    [SerializeField][ReadOnly]
    private bool isMelee;
    [SerializeField][ReadOnly]
    private bool isDead = false;
    [SerializeField][ReadOnly]
    private bool isSafeToPickup = true;
    /// <summary>
    /// Starts true and is cleared by WeaponsStatus once a non-melee weapon with more than 10
    /// bullets is found. Until then, a melee bot near a weapon pickup goes for it even while hit or
    /// with an enemy close.
    /// </summary>
    [SerializeField][ReadOnly]
    private bool isFirstTimeWeapon = true;
    [SerializeField][ReadOnly]
    private bool needAmmo = false;
    [SerializeField][ReadOnly]
    private bool IAPdead = false;
    [SerializeField][ReadOnly]
    private bool resultScreenOpen = false;

    [SerializeField][ReadOnly]
    private bool currentWeaponNoEmpty;
    /// <summary>
    /// Set by raycastTarget when the ray loses the enemy, and cleared when it finds one or in the
    /// Idle and Chase cases. SetNoTarget turns time spent with it set into a switch to Retreat.
    /// </summary>
    [SerializeField][ReadOnly]
    private bool TargetNoLocked;
    [SerializeField][ReadOnly]
    private bool aiFire;
    [ReadOnly]
    public bool getHit;

    private Vector3 direction;
    private Vector3 inaccuracyDirection;
    [ReadOnly]
    public AIState aiState = AIState.Idle;

    [Space(10)]
    [Header("Configuration")]

    [SerializeField][Range(100, 500)]
    private float listenRadius = 350;
    [SerializeField][Range(10, 200)]
    public float attackRadius = 25;
    [SerializeField][Range(0, 6)]
    private int rechargeWeapon = 2;
    [SerializeField]
    private float speed = 3.5f;
    [SerializeField]
    private float angularSpeed = 120.0f;
    [SerializeField]
    private float acceleration = 8.0f;
    [SerializeField]
    private float stopDistance = 1.0f;
    [SerializeField]
    private float stopDistanceMin = 4.0f;
    [SerializeField]
    private float stopDistanceMinMelee = 1.0f;
    [SerializeField]
    private float stopDistanceMax = 10.0f;
    [SerializeField]
    private float zPosOffset = 2.0f;
    [SerializeField]
    private float PickupProximity = 10.0f;
    private float minimalSquareDistanceToPickup;
    /// <summary>
    /// Compared directly with the squared cube distance, so the default 5 means within about 2.24
    /// units, not 5.
    /// </summary>
    [SerializeField]
    private float minimalSquareDistanceToDroppedCube = 5.0f;
    [SerializeField]
    private int minimumAmmoPercentage;
    [SerializeField]
    private int minimumHealth = 1;
    /// <summary>
    /// Also compared with a squared distance: the default 400 allows pickups only when the nearest
    /// enemy is more than 20 units away.
    /// </summary>
    [SerializeField]
    private float safeMinimumDistance = 400f;
    [SerializeField][Range(0, 1.5f)]
    public float inaccuracy = 0.1f;
    [SerializeField]
    public float UnderAttackTime = 2f;
    /// <summary>
    /// Gate for dieCounter. It is cleared when a death is counted and set again two seconds later
    /// by DieCounterTime, so popups seen again within those two seconds are not counted.
    /// </summary>
    private bool canUseCounterTime = true;


    private Coroutine counterTime;
    [SerializeField]
    private float retreatMaxTime = 4f;
    [SerializeField]
    private float retreatMaxDistance = 5f;
    private Coroutine retreatTimer;
    private Coroutine underAttackTimer;
    [SerializeField]
    private float timeNoLockMax = 5f;
    /// <summary>
    /// Seconds spent in Attack without a lock. SetNoTarget adds to it and zeroes it only when it
    /// sees a lock; once it passes timeNoLockMax the state moves to Retreat.
    /// </summary>
    [SerializeField][ReadOnly]
    private float timeNoLock = 0f;
    [SerializeField]
    private float stuckDistance = 4f;
    /// <summary>
    /// distanceToTarget and remainingDistanceToTarget hold the agent's path distance in units. The
    /// pickup and enemy distance fields below hold squared straight-line distances from
    /// selectClosestTarget. Infinity means nothing has been measured or nothing is in range.
    /// </summary>
    [SerializeField][ReadOnly]
    private float distanceToTarget = float.PositiveInfinity;
    [SerializeField][ReadOnly]
    private float distanceToHealthPickup = float.PositiveInfinity;
    [SerializeField][ReadOnly]
    private float distanceToAmmoPickup = float.PositiveInfinity;
    private float distanceToWeaponPickup = float.PositiveInfinity;
    [SerializeField][ReadOnly]
    private float remainingDistanceToTarget;
    [SerializeField][ReadOnly]
    private float distanceToEnemy = float.PositiveInfinity;
    [SerializeField][ReadOnly]
    private float distanceToDroppedCubes = float.PositiveInfinity;
    /// <summary>
    /// refreshTargets adds deltaTime here and rescans once the total passes maxTime, 0.2 seconds.
    /// </summary>
    private float time;
    private float maxTime = 0.2f;
    private Vector3 retreatDestination = Vector3.zero;
    [SerializeField]
    private Vector3 heightOffset = new Vector3(0, 1f, 0);
    [SerializeField]
    private float lateralDistance = 2.0f;

    [SerializeField]
    private float gridSize = 1.0f;

    /// <summary>
    /// The InitParameters call here returns without work because isActive has just been set false.
    /// References are filled once isActive is true and InitParameters runs again.
    /// </summary>
    private void Start()
    {
        isActive = false;
        InitParameters();
        scene = SceneManager.GetActiveScene();
        // The level string drops the first five characters of the scene name, so the name must be
        // at least five characters long or Substring throws.
        level = scene.name.Substring(5);
        Debug.Log("Active scene is '" + level + "'.");
        createColliderGrid();
    }

    private void DataTest()
    {
    }

    /// <summary>
    /// Re-reads every component and scene reference on each call, takes the player off user
    /// control, hands movement to the NavMeshAgent and resets initPos to the current position.
    /// Popups are reached by child index under the UIManager object, so reordering that hierarchy
    /// changes which object each field holds. It does nothing while isActive is false.
    /// </summary>
    public void InitParameters()
    {
        if (isActive)
        {
            Debug.Log("Player AI init parameters");
            AIPlayerP = GameObject.Find("PlayerAIPersistent");
            AIPP = AIPlayerP.GetComponent<AIPlayerPersistent>();

            _rb = GetComponent<Rigidbody>();
            agent = GetComponent<NavMeshAgent>();
            playerInputControl = GetComponent<InputControl>();
            playerMovement = GetComponent<Movement>();
            fpsPlayer = GetComponent<FPSPlayer>();

            playerCamera = GameObject.Find("FPS Camera");
            aimSnapObj = GameObject.Find("SnapAimingObject");
            FPSWeaponObj = GameObject.Find("FPS Weapons");
            playerWeapon = FPSWeaponObj.GetComponent<PlayerWeapons>();

            // With mouse look, input, movement and aim snapping off, only the agent and this
            // script move the body and camera. A kinematic rigidbody is not pushed around by
            // physics.
            playerCamera.GetComponent<SmoothMouseLook>().enabled = false;
            playerCamera.transform.forward = this.transform.forward;

            _rb.constraints = RigidbodyConstraints.FreezeRotationX;
            _rb.isKinematic = true;


            playerInputControl.enabled = false;
            playerMovement.enabled = false;
            aimSnapObj.GetComponent<AimingSnap>().enabled = false;

            initPos = this.transform.position;


            UI = FindObjectOfType<UIManager>().gameObject;
            saveMePopup = UI.transform.GetChild(0).GetChild(10).gameObject;
            saveLifeScript = UI.transform.GetChild(0).GetChild(10).GetComponent<SaveLifeScript>();

            earnAmmoPopup = UI.transform.GetChild(0).GetChild(9).gameObject;
            earnAmmoScript = UI.transform.GetChild(0).GetChild(9).GetComponent<EarnAmmoScript>();

            removeAdsPopup = UI.transform.GetChild(0).GetChild(12).gameObject;
            rateUsPopup = UI.transform.GetChild(7).gameObject;
            agent.enabled = true;
            // The agent on the first child is turned off, leaving the one on this object as the
            // only enabled agent of the two.
            this.transform.GetChild(0).GetComponent<NavMeshAgent>().enabled = false;

            IAPPopup = UI.transform.GetChild(0).GetChild(12).gameObject;
            IAPSave = IAPPopup.GetComponent<UIRemoveAdsGameplay>();

            // FindObject is used here because it also sees inactive objects. The next line reads
            // the result's name, so the object must exist.
            UIResultScreen = FindObject("UI (Result Screen)");
            Debug.LogFormat("UIResultScreen: {0}", UIResultScreen.name);
            continueButton = UIResultScreen.transform.GetChild(0).GetChild(11).GetChild(2).gameObject;
            resultScreenController = UIResultScreen.transform.GetChild(0).GetComponent<ResultScreenController>();
        }
    }

    /// <summary>
    /// Searches every loaded Transform, including inactive ones, and returns the first whose name
    /// matches exactly; it logs and returns null when none does. It walks the whole list on every
    /// call, so its cost grows with the number of loaded objects, and InitParameters calls it
    /// often.
    /// </summary>
    private static GameObject FindObject(string name)
    {
        Transform[] trs = Resources.FindObjectsOfTypeAll<Transform>();
        foreach (Transform t in trs)
        {
            if (t.name == name)
            {
                Debug.LogFormat("{0} found", name);
                return t.gameObject;
            }
        }

        Debug.LogFormat("{0} not found", name);
        return null;
    }

    /// <summary>
    /// Order matters here. refreshTargets and SetNoTarget update the distances, target and
    /// deltaYpos before the per-state navigation runs. The agent settings copy stopDistance as the
    /// Pickup branches have just set it. Changes that stateMachine and raycastTarget make to the
    /// state and to stopDistance reach the agent on the next frame.
    /// </summary>
    private void Update()
    {
        if (isActive)
        {
            refreshTargets();
            SetNoTarget();
            timer();
            DataTest();



            // GridPivot is made once, by createColliderGrid in Start. The nine trigger boxes
            // are its children, so moving and turning the pivot keeps them around the player in
            // local front/right/back/left slots.
            GridPivot.transform.position = gameObject.transform.position;
            GridPivot.transform.forward = gameObject.transform.forward;

            if (activeWeapon)
            {

                // Mirrors the weapon's fire flag into this component's aiFire; nothing in this
                // class reads it.
                aiFire = activeWeapon.aiFire;
            }

            if (target)
            {
                if (aiState == AIState.Chase || aiState == AIState.Attack)
                {
                    // Chase and Attack re-aim the agent at the target's current position every
                    // frame, so a moving enemy is followed.
                    agent.SetDestination(target.position);
                }
                else if (aiState == AIState.PickupHealthMode)
                {
                    // Each Pickup mode stops firing and uses a stopping distance of 0 so the agent
                    // walks onto the item. It also rescans every frame instead of waiting for the
                    // refreshTargets throttle.
                    if (activeWeapon)
                    {
                        activeWeapon.aiFire = false;
                    }

                    stopDistance = 0;
                    findObjects();
                    selectClosestTarget();

                    if (closestHeathPickup != null && distanceToHealthPickup < minimalSquareDistanceToPickup)
                    {
                        agent.SetDestination(closestHeathPickup.transform.position);
                        Debug.LogFormat("Going to the Health pickup");
                    }
                    else
                    {
                        // An item out of range keeps no stored distance until the next
                        // selectClosestTarget pass measures it again.
                        distanceToHealthPickup = float.PositiveInfinity;
                    }

                    // Arrival is judged by path distance in units, not by the squared distances
                    // used to choose the pickup. Coming within 1 unit returns to Idle so
                    // stateMachine can choose again.
                    if (agent.remainingDistance < 1)
                    {
                        aiState = AIState.Idle;
                    }
                }
                else if (aiState == AIState.PickupDroppedCubeMode)
                {
                    if (activeWeapon)
                    {
                        activeWeapon.aiFire = false;
                    }

                    stopDistance = 0;
                    findObjects();
                    selectClosestTarget();

                    // The test uses the cube threshold in squared units, about 2.24 units by
                    // default, plus the cube's active flag.
                    if (closestDroppedCubePickup != null && distanceToDroppedCubes < minimalSquareDistanceToDroppedCube && closestDroppedCubePickup.activeSelf)
                    {
                        agent.SetDestination(closestDroppedCubePickup.transform.position);
                    }
                    else
                    {
                        distanceToDroppedCubes = float.PositiveInfinity;
                    }
                    if (agent.remainingDistance < 1)
                    {
                        aiState = AIState.Idle;
                    }
                }
                else if (aiState == AIState.PickupWeaponMode)
                {
                    if (activeWeapon)
                    {
                        activeWeapon.aiFire = false;
                    }

                    stopDistance = 0;
                    findObjects();
                    selectClosestTarget();

                    // Same pattern as health, using the weapon fields. The first-weapon rule in
                    // stateMachine can set this mode even while getHit is set or an enemy is near.
                    if (closestWeaponPickup != null && distanceToWeaponPickup < minimalSquareDistanceToPickup)
                    {
                        agent.SetDestination(closestWeaponPickup.transform.position);
                        Debug.LogFormat("Going to the Weapon pickup");
                    }
                    else
                    {
                        distanceToWeaponPickup = float.PositiveInfinity;
                    }
                    if (agent.remainingDistance < 1)
                    {
                        aiState = AIState.Idle;
                    }
                }
                else if (aiState == AIState.PickupAmmoMode)
                {
                    if (activeWeapon)
                    {
                        activeWeapon.aiFire = false;
                    }

                    stopDistance = 0;
                    findObjects();
                    selectClosestTarget();

                    if (closestAmmoPickup != null && distanceToAmmoPickup < minimalSquareDistanceToPickup)
                    {
                        agent.SetDestination(closestAmmoPickup.transform.position);
                        Debug.LogFormat("Going to the Ammo pickup");
                    }
                    else
                    {
                        distanceToAmmoPickup = float.PositiveInfinity;
                    }
                    if (agent.remainingDistance < 1)
                    {
                        aiState = AIState.Idle;
                    }
                }
            }
            // The camera follows the body's facing every frame. In Attack, while the vertical gap
            // is under 4, body and camera both turn straight at the target, tilting up or down
            // with it.
            playerCamera.transform.forward = transform.forward;

            if(target && aiState == AIState.Attack && deltaYpos <4)
            {
                direction = (target.position - transform.position).normalized;
                playerCamera.transform.forward = direction;
                transform.forward = direction;
            }

            // stopDistance is shared: the Pickup branches and FindItems set 0, and raycastTarget
            // sets 1, 0 or stopDistanceMax. Whatever value it holds at this point is what the
            // agent receives.
            agent.speed = speed;
            agent.angularSpeed = angularSpeed;
            agent.acceleration = acceleration;
            agent.stoppingDistance = stopDistance;

            stateMachine();

            // Any cached closest object that was destroyed has its stored distance reset to
            // infinity, so no check acts on it before the next search.
            if (null == target)
            {
                distanceToEnemy = float.PositiveInfinity;
                // Each refreshTargets call here adds another deltaTime to the throttle timer and
                // runs playerStatus again, so a frame with several missing objects reaches the
                // 0.2-second rescan sooner.
                refreshTargets();
            }
            if (null == closestHeathPickup)
            {
                distanceToHealthPickup = float.PositiveInfinity;
                refreshTargets();
            }
            if (null == closestAmmoPickup)
            {
                distanceToAmmoPickup = float.PositiveInfinity;
                refreshTargets();
            }
            if (null == closestWeaponPickup)
            {
                distanceToWeaponPickup = float.PositiveInfinity;
                refreshTargets();
            }
            if (null == closestDroppedCubePickup)
            {
                distanceToDroppedCubes = float.PositiveInfinity;
                refreshTargets();
            }
        }
    }

    /// <summary>
    /// Throttled rescan. time grows by deltaTime on each call; once it passes maxTime it is set
    /// back to 0, and the full search, the melee check and the weapon choice run. At 60 frames per
    /// second with one call per frame, that happens about every 12 to 13 frames. playerStatus runs
    /// on every call regardless.
    /// </summary>
    private void refreshTargets()
    {
        time += Time.deltaTime;
        if (time > maxTime)
        {
            time = 0;
            findObjects();
            selectClosestTarget();
            isMelee = IsMeleeWeapon(playerWeapon.activeWeapon);
            Debug.LogFormat("<color=orange>Refresh Targets</color>");
            WeaponsStatus();
        }

        playerStatus();
    }

    /// <summary>
    /// Editor-only circles: the outer sphere is listenRadius and the inner one attackRadius, both
    /// in units, matching the path-distance bands stateMachine uses.
    /// </summary>
    void OnDrawGizmos()
    {
        if (isActive)
        {
            Gizmos.color = new Color(0.2f, 0.3f, 0);
            Gizmos.DrawWireSphere(transform.position, listenRadius);
            Gizmos.color = new Color(0.2f, 0.3f, 0.4f);
            Gizmos.DrawWireSphere(transform.position, attackRadius);
        }
    }

    /// <summary>
    /// Rebuilds all five arrays from scratch on each call using FindObjectsOfType, which lists only
    /// active objects, so a picked-up or destroyed item drops out on the next scan. With none of a
    /// kind, the array is empty, not null. It runs every frame in Pickup modes and on each rescan,
    /// and every call searches the whole scene.
    /// </summary>
    void findObjects()
    {
        HealthPickup[] healthP = GameObject.FindObjectsOfType<HealthPickup>();
        AmmoPickupC17[] ammoP = GameObject.FindObjectsOfType<AmmoPickupC17>();
        WeaponPickupC17[] weaponP = GameObject.FindObjectsOfType<WeaponPickupC17>();
        CubePickup[] droppedCubeP = GameObject.FindObjectsOfType<CubePickup>();
        Enemy[] enemiesClss = GameObject.FindObjectsOfType<Enemy>();

        healthPickups = new GameObject[healthP.Length];
        ammoPickups = new GameObject[ammoP.Length];
        weaponPickups = new GameObject[weaponP.Length];
        droppedCubesPickups = new GameObject[droppedCubeP.Length];
        enemies = new GameObject[enemiesClss.Length];

        for (int i = 0; i < healthPickups.Length; i++)
        {
            healthPickups[i] = healthP[i].gameObject;
        }

        for (int i = 0; i < ammoPickups.Length; i++)
        {
            ammoPickups[i] = ammoP[i].gameObject;
        }
        for (int i = 0; i < weaponPickups.Length; i++)
        {
            weaponPickups[i] = weaponP[i].gameObject;
        }
        for (int i = 0; i < droppedCubesPickups.Length; i++)
        {
            droppedCubesPickups[i] = droppedCubeP[i].gameObject;
        }
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i] = enemiesClss[i].gameObject;
        }
    }

    /// <summary>
    /// A weapon counts as melee when its id is one of the blade ids or None, so an empty hand is
    /// treated as melee and triggers the weapon-seeking rules. The weapon must not be null, since
    /// its id is read directly.
    /// </summary>
    private bool IsMeleeWeapon(Weapon weapon)
    {
        if (
                weapon.id == WeaponID.Katana
                || weapon.id == WeaponID.Machete
                || weapon.id == WeaponID.None
                || weapon.id == WeaponID.BlueSword
                || weapon.id == WeaponID.DualBlade
                || weapon.id == WeaponID.GreenSaber
                || weapon.id == WeaponID.RedSword
                || weapon.id == WeaponID.Saber
                || weapon.id == WeaponID.Sword
                )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Updates deltaYpos and, in Attack with a vertical gap under 5, times how long the lock has
    /// been lost. After timeNoLockMax seconds (5 by default, about 250 frames at 50 frames per
    /// second) it switches to Retreat.
    /// </summary>
    private void SetNoTarget()
    {
        if (target)
        {
            deltaYpos = Mathf.Abs(target.position.y - transform.position.y);

            if (aiState == AIState.Attack && deltaYpos < 5f)
            {
                if (TargetNoLocked)
                {
                    timeNoLock += Time.deltaTime;
                    if (timeNoLock > timeNoLockMax)
                    {
                        Debug.LogWarning("Target no reachable");
                        aiState = AIState.Retreat;
                    }
                }
                else
                {
                    Debug.LogWarning("Target reachable");
                    timeNoLock = 0;
                }
            }
        }
    }

    /// <summary>
    /// Polls UI popups on every call and answers them itself. A save-me or remove-ads popup counts
    /// as a death and calls SaveLife; the IAP popup calls WatchVideo; the earn-ammo popup calls
    /// RewardAmmo; the rate-us popup is closed; and a visible continue button on an open result
    /// screen moves to the next level. Each flag is cleared before its action, so it is handled in
    /// the same call that set it.
    /// </summary>
    private void playerStatus()
    {
        if (saveMePopup.activeSelf)
        {
            isDead = true;
        }

        if (earnAmmoPopup.activeSelf)
        {
            needAmmo = true;
        }

        // removeAdsPopup and IAPPopup are the same child, index 12, so that popup triggers both
        // the isDead and the IAPdead handling in one call. canUseCounterTime keeps dieCounter to a
        // single increment.
        if (removeAdsPopup.activeSelf)
        {
            isDead = true;
        }

        if (continueButton.activeSelf)
        {
            if (UIResultScreen.activeSelf)
            {
                resultScreenOpen = true;
                Debug.Log("continue button visible");
            }
        }

        if (IAPPopup.activeSelf)
        {
            IAPdead = true;
        }

        if (rateUsPopup.activeSelf)
        {
            rateUsPopup.GetComponent<RateUsManager>().Close();
        }


        if (isDead)
        {
            isDead = false;
            saveLifeScript.SaveLife();
            InitParameters();

            if (canUseCounterTime)
            {
                canUseCounterTime = false;
                dieCounter++;
                counterTime = StartCoroutine(DieCounterTime());
            }
        }

        if (IAPdead)
        {
            IAPdead = false;
            IAPSave.WatchVideo();
            InitParameters();

            if (canUseCounterTime)
            {
                canUseCounterTime = false;
                dieCounter++;
                counterTime = StartCoroutine(DieCounterTime());
            }
        }

        if (needAmmo)
        {
            needAmmo = false;
            earnAmmoScript.RewardAmmo();
            ammoCounter++;
            level = scene.name.Substring(5);
            InitParameters();
        }

        if (resultScreenOpen)
        {
            resultScreenOpen = false;
            resultScreenController.NextLevel();
        }
    }

    /// <summary>
    /// Reopens the dieCounter gate once WaitForRealSeconds(2f) completes.
    /// </summary>
    IEnumerator DieCounterTime()
    {
        yield return new WaitForRealSeconds(2f);
        canUseCounterTime = true;
    }

    /// <summary>
    /// True while the active weapon has either reserve ammo or bullets in its magazine.
    /// stateMachine stores the result in currentWeaponNoEmpty on each call.
    /// </summary>
    private bool checkAmmo()
    {
        if (playerWeapon.activeWeapon.ammo > 0 || playerWeapon.activeWeapon.bulletsLeft > 0)
        {
            return true;
        }
        else { return false; }
    }

    /// <summary>
    /// Runs once per frame from Update, and once more from FindItems. It refreshes the path
    /// distance, the stop distance and the pickup threshold, then lets the pickup rules override
    /// the state in a fixed priority. Unless retreating or picking up, it then chooses a state from
    /// the distance bands, and finally runs the chosen state's action.
    /// </summary>
    private void stateMachine()
    {
        Debug.LogFormat("<color=green><b>FINITE STATE MACHINE CALL</b></color>");
        currentWeaponNoEmpty = checkAmmo();

        if (target)
        {
            // remainingDistance is the agent's path length to its current destination, which is
            // the target only while Chase or Attack set it. In Pickup and Retreat it measures the
            // distance to the item or the retreat point instead.
            distanceToTarget = agent.remainingDistance;
            remainingDistanceToTarget = agent.remainingDistance;
        }

        if (isMelee)
        {
            stopDistanceMax = stopDistanceMinMelee;
        }
        else
        {
            // stopDistanceMax feeds raycastTarget, which copies it into stopDistance when an enemy
            // is found. An enemy counts as adjacent when cell 0 or 8 reads Enemy and its squared
            // distance is below gridSize squared, 1 unit by default. With default settings, both
            // outcomes give 1.
            if ((gridObjects[0].tag == "Enemy" || gridObjects[8].tag == "Enemy") && aiState == AIState.Attack && distanceToEnemy < gridSize * gridSize)
            {
                stopDistanceMax = stopDistanceMinMelee;
            }
            else
            {
                stopDistanceMax = 1;
            }
        }


        // The pickup distances are squared, so the threshold is squared too: the default
        // PickupProximity of 10 gives 100, meaning a pickup counts as near within 10 units.
        minimalSquareDistanceToPickup = PickupProximity * PickupProximity;

        if (distanceToEnemy > safeMinimumDistance)
        {
            isSafeToPickup = true;
        }
        else
        {
            isSafeToPickup = false;
        }

        // Pickup priority: first weapon, health, dropped cube, weapon, ammo. The first-weapon rule
        // ignores getHit and enemy distance. Every later rule needs no recent hit, no enemy within
        // the safe distance, a found item and a state other than Attack. The first match wins.
        if (isMelee && distanceToWeaponPickup < minimalSquareDistanceToPickup && isFirstTimeWeapon)
        {
            aiState = AIState.PickupWeaponMode;
            Debug.LogFormat("Pickup first weapon");
        }
        else if (!getHit && distanceToHealthPickup < minimalSquareDistanceToPickup && isSafeToPickup && null != closestHeathPickup && healthPickups.Length != 0 && aiState != AIState.Attack)
        {
            aiState = AIState.PickupHealthMode;
            Debug.LogFormat("Pickup closest health pickup");
        }
        else if (!getHit && distanceToDroppedCubes < minimalSquareDistanceToDroppedCube && isSafeToPickup && null != closestDroppedCubePickup && aiState != AIState.Attack)
        {
            aiState = AIState.PickupDroppedCubeMode;
            Debug.LogFormat("<color=blue>Pickup closest cube</color>");
        }
        else if (!getHit && distanceToWeaponPickup < minimalSquareDistanceToPickup && isSafeToPickup && null != closestWeaponPickup && weaponPickups.Length != 0 && aiState != AIState.Attack)
        {
            aiState = AIState.PickupWeaponMode;
            Debug.LogFormat("Pickup closest weapon");
        }
        else if (!getHit && distanceToAmmoPickup < minimalSquareDistanceToPickup && isSafeToPickup && null != closestAmmoPickup && ammoPickups.Length != 0 && aiState != AIState.Attack)
        {
            aiState = AIState.PickupAmmoMode;
            Debug.LogFormat("Pickup closest Ammo");
        }

        // While getHit holds, references and targets are refreshed every frame, bypassing the
        // refreshTargets throttle.
        if (getHit)
        {
            InitParameters();
            findObjects();
            selectClosestTarget();
        }

        // With a melee weapon in hand and more than two weapons carried, CicleWeapons runs outside
        // Attack, but it switches only when reserve ammo is exactly 0.
        if (isMelee && playerWeapon.Weapons.Count > 2 && aiState != AIState.Attack)
        {
            CicleWeapons();
        }

        // Distance bands in path units, with defaults: beyond 350 is Idle. Between 25 and 350 is
        // Chase when health is above minimumHealth or the weapon has rounds. 25 or less is Attack
        // with a melee weapon, or with a loaded weapon and enough health. An empty gun instead
        // rolls Random.Range(0, rechargeWeapon); with the default 2 this returns 0 or 1, so
        // CicleWeapons is chosen about half the time, and otherwise the state is left as it was.
        if (aiState != AIState.Retreat && aiState != AIState.PickupHealthMode && aiState != AIState.PickupAmmoMode && aiState != AIState.PickupWeaponMode && aiState != AIState.PickupDroppedCubeMode) 
        {
            if (distanceToTarget > listenRadius)
            {
                aiState = AIState.Idle; //IDLE MODE
            }
            else if (distanceToTarget < listenRadius && distanceToTarget > attackRadius)
            {
                if (fpsPlayer.hitPoints > minimumHealth || currentWeaponNoEmpty)
                {
                    aiState = AIState.Chase; //CHASE MODE
                }
                else if (!currentWeaponNoEmpty)
                {
                    int chance = UnityEngine.Random.Range(0, rechargeWeapon);
                    if (chance == 0)
                    {
                        aiState = AIState.CicleWeapons;
                        Debug.Log("Cicle weapons");
                    }
                    else
                    {
                        Debug.Log("Recharging Weapon");
                    }
                }
                else
                {
                    aiState = AIState.FindItems;
                    Debug.Log("Player Find Items"); //FIND ITEM MODE
                }

            }
            else if (distanceToTarget <= attackRadius)
            {
                if (isMelee)
                {
                    aiState = AIState.Attack; // Attack Mode close Combat
                    Debug.Log("Player Attack with Melee weapon");
                }
                else
                {
                    if (currentWeaponNoEmpty && fpsPlayer.hitPoints > minimumHealth)
                    {
                        aiState = AIState.Attack;// Attack Mode close Combat
                        Debug.Log("Player Attack");
                    }
                    else if (!currentWeaponNoEmpty)
                    {
                        int chance = UnityEngine.Random.Range(0, rechargeWeapon);
                        if (chance == 0)
                        {
                            aiState = AIState.CicleWeapons;
                            Debug.Log("Cicle weapons");
                        }
                        else
                        {
                            Debug.Log("Recharging Weapon");
                        }
                    }
                    else if (fpsPlayer.hitPoints < minimumHealth)
                    {
                        aiState = AIState.FindItems;
                        Debug.Log("Player Find Items"); //FIND ITEM MODE
                    }
                }
            }
        }
        else
        {

            // In Retreat or a Pickup mode the bands are skipped. Outside Retreat, once the path
            // distance reaches 0, objects are rescanned and refreshTargets advances its throttle.
            if (distanceToTarget <= 0 && aiState != AIState.Retreat)
            {
                findObjects();
                refreshTargets();
                Debug.Log("Player Reset");
            }
        }

        // Idle and Chase clear the lock flag and stop firing. Attack takes the current weapon,
        // fires through raycastTarget and turns toward the target. Retreat sets a retreat point
        // once per retreat and ends with firing off. FindItems and CicleWeapons stop firing after
        // their action. Dead does nothing.
        switch (aiState)
        {
            case AIState.Idle:
                TargetNoLocked = false;
                if (activeWeapon)
                {
                    activeWeapon.aiFire = false;
                }
                break;
            case AIState.Chase:
                TargetNoLocked = false;
                if (activeWeapon)
                {
                    activeWeapon.aiFire = false;
                }
                break;
            case AIState.Attack:
                // activeWeapon is assigned only here, so the other states keep using the weapon
                // that was held the last time Attack ran.
                activeWeapon = playerWeapon.activeWeapon;
                raycastTarget();

                // LookAt turns the whole body, including pitch, toward the target's pivot.
                transform.LookAt(target);
                break;
            case AIState.Retreat:
                Retreat();
                raycastTarget();
                if (activeWeapon)
                {
                    activeWeapon.aiFire = false;
                }
                break;
            case AIState.FindItems:
                FindItems();
                if (activeWeapon)
                {
                    activeWeapon.aiFire = false;
                }
                break;
            case AIState.CicleWeapons:
                CicleWeapons();
                if (activeWeapon)
                {
                    activeWeapon.aiFire = false;
                }
                break;
            case AIState.Dead:
                break;
        }


    }

    /// <summary>
    /// Switches once to the next weapon, and only when the held one has no reserve ammo; bullets
    /// still in the magazine are not considered. InitParameters then refreshes the references.
    /// currentWeaponIndex is the index from before the switch and is used only in the log.
    /// </summary>
    private void CicleWeapons()
    {
        int currentWeaponIndex = playerWeapon.CurrentWeaponIndex;

        if (playerWeapon.activeWeapon.ammo == 0)
        {
            playerWeapon.SwitchToNext();
            Debug.LogFormat("<color=green><b>Cicling weapon: {0}, Weapon: {1}</b></color>", currentWeaponIndex, playerWeapon.activeWeapon.id);
        }

        InitParameters();
    }

    /// <summary>
    /// Each call measures every distance field afresh, as a squared minimum over the objects just
    /// found, so objects that moved are compared where they stand now. A pickup also needs a
    /// vertical gap under 4.
    /// </summary>
    private void selectClosestTarget()
    {
        distanceToHealthPickup = float.PositiveInfinity;
        distanceToAmmoPickup = float.PositiveInfinity;
        distanceToWeaponPickup = float.PositiveInfinity;
        distanceToDroppedCubes = float.PositiveInfinity;
        distanceToEnemy = float.PositiveInfinity;

        for (int i = 0; i < healthPickups.Length; i++)
        {
            Transform t = healthPickups[i].GetComponent<Transform>();
            // Running minimum: the old best is held in the Aux value while the new squared
            // distance is tried. If the new distance is not smaller, or the item is 4 or more
            // units above or below, the old best is restored. Example: items at squared 50 (height
            // gap 1) then 30 (gap 6) leave 50 and the first item.
            float distanceToHealthPickupAux = distanceToHealthPickup;
            distanceToHealthPickup = (t.position - transform.position).sqrMagnitude;
            deltaHealthYpos = Mathf.Abs(t.position.y - transform.position.y);

            if (distanceToHealthPickup < distanceToHealthPickupAux && deltaHealthYpos < 4f)
            {
                // The closest fields are only overwritten here, never cleared. When no item
                // qualifies, the previous object stays while its distance reads infinity, and
                // checks that also test the distance ignore it.
                closestHeathPickup = healthPickups[i];
            }
            else
            {
                distanceToHealthPickup = distanceToHealthPickupAux;
            }
        }

        for (int i = 0; i < ammoPickups.Length; i++)
        {
            Transform t = ammoPickups[i].GetComponent<Transform>();
            float distanceToAmmoPickupAux = distanceToAmmoPickup;
            distanceToAmmoPickup = (t.position - transform.position).sqrMagnitude;
            deltaAmmoYpos = Mathf.Abs(t.position.y - transform.position.y);

            if (distanceToAmmoPickup < distanceToAmmoPickupAux && deltaAmmoYpos < 4f)
            {
                closestAmmoPickup = ammoPickups[i];
            }
            else
            {
                distanceToAmmoPickup = distanceToAmmoPickupAux;
            }
        }

        for (int i = 0; i < weaponPickups.Length; i++)
        {
            Transform t = weaponPickups[i].GetComponent<Transform>();
            float distanceToWeaponPickupAux = distanceToWeaponPickup;
            distanceToWeaponPickup = (t.position - transform.position).sqrMagnitude;
            deltaWeaponYpos = Mathf.Abs(t.position.y - transform.position.y);

            if (distanceToWeaponPickup < distanceToWeaponPickupAux && deltaWeaponYpos < 4f)
            {
                closestWeaponPickup = weaponPickups[i];
            }
            else
            {
                distanceToWeaponPickup = distanceToWeaponPickupAux;
            }
        }

        for (int i = 0; i < droppedCubesPickups.Length; i++)
        {
            Transform t = droppedCubesPickups[i].GetComponent<Transform>();
            float distanceToDroppedCubesAux = distanceToDroppedCubes;
            distanceToDroppedCubes = (t.position - transform.position).sqrMagnitude;
            deltaCubeYpos = Mathf.Abs(t.position.y - transform.position.y);

            if (distanceToDroppedCubes < distanceToDroppedCubesAux && deltaCubeYpos < 4f )
            {
                closestDroppedCubePickup = droppedCubesPickups[i];
            }
            else
            {
                distanceToDroppedCubes = distanceToDroppedCubesAux;
            }
        }

        for (int i = 0; i < enemies.Length; i++)
        {
            Transform t = enemies[i].GetComponent<Transform>();
            float distanceEnemyAux = distanceToEnemy;
            distanceToEnemy = (t.position - transform.position).sqrMagnitude;

            // Enemies have no height filter, and the nearest one also becomes target, so target
            // can switch to another enemy on any rescan.
            if (distanceToEnemy < distanceEnemyAux)
            {
                closestEnemy = enemies[i];
                target = closestEnemy.transform;
            }
            else
            {
                distanceToEnemy = distanceEnemyAux;
            }
        }

    }
    /// <summary>
    /// Decides firing and lock state in steps. Grid and distance checks may fire first; then a ray
    /// cast from heightOffset above the body, along its forward, up to attackRadius, confirms or
    /// loses the lock. distanceToEnemy is squared, so it is compared with attackRadius squared: the
    /// default 25 becomes 625.
    /// </summary>
    private void raycastTarget()
    {
        RaycastHit hit;
        Vector3 raycastPos = transform.position + heightOffset;

        Debug.DrawRay(raycastPos, transform.forward * attackRadius, Color.green);

        // Fires without the ray in three cases: cell 0 or 8 reads Enemy in Attack within
        // attackRadius; such a cell reads Enemy in Retreat; or in Attack the path distance is
        // under 2 and the enemy is within about 3.16 units (squared 10).
        if ((gridObjects[0].tag == "Enemy" || gridObjects[8].tag == "Enemy") && aiState == AIState.Attack && distanceToEnemy <= attackRadius * attackRadius)
        {
            activeWeapon.aiFire = true;
            stopDistance = 1;
        }
        else if ((gridObjects[0].tag == "Enemy" && aiState == AIState.Retreat ) || (gridObjects[8].tag == "Enemy" && aiState == AIState.Retreat))
        {
            activeWeapon.aiFire = true;
        }
        else if (remainingDistanceToTarget < 2f && aiState == AIState.Attack && distanceToEnemy <= 10)
        {
            Debug.LogWarningFormat("<color=blue>Fire the weapon, ENEMY TO CLOSE!!</color>");
            activeWeapon.aiFire = true;
            stopDistance = 1;
        }

        if (Physics.Raycast(raycastPos, transform.forward, out hit, attackRadius))
        {
            // RaycastHitObject records what the ray hit; nothing in this class reads it.
            RaycastHitObject = hit.transform.gameObject;
            // An enemy in cell 0 within about 5.5 units (squared 30), combined with a ray that
            // hits something else, is read as the target being around a corner. The lock is marked
            // lost, references and targets are refreshed, firing stops and stopDistance becomes 0
            // so the agent walks right up.
            if (gridObjects[0].tag == "Enemy" && distanceToEnemy <= 30)
            {
                Debug.LogWarning("Target is in the inner grid");
                if (distanceToEnemy <= attackRadius * attackRadius)
                {
                    Debug.LogWarning("Target is in range");
                    if (hit.transform.gameObject.tag != "Enemy")
                    {
                        Debug.LogWarning("Target is behind the corner, raycast get no target");
                        TargetNoLocked = true;
                        InitParameters();
                        refreshTargets();
                        SetNoTarget();
                        activeWeapon.aiFire = false;
                        stopDistance = 0;
                        
                    }
                }
            }
            else
            {
                // Otherwise, a ray on an enemy, or cell 0 or 8 reading Enemy, restores the lock.
                // Ranged weapons fire at once; melee weapons fire only when the hit is within
                // stopDistanceMax or the enemy is in one of those cells. stopDistance then takes
                // stopDistanceMax.
                if (hit.transform.gameObject.tag == "Enemy" || gridObjects[0].tag == "Enemy" || gridObjects[8].tag == "Enemy")
                {
                    TargetNoLocked = false;
                    Debug.LogFormat("<color=red>Found an Enemy: {0}</color>", hit.transform.gameObject.name);

                    if (isMelee)
                    {
                        if (hit.distance <= stopDistanceMax || gridObjects[0].tag == "Enemy" || gridObjects[8].tag == "Enemy")
                        {
                            activeWeapon.aiFire = true;//Hit with melee weapon
                            Debug.LogFormat("<color=blue>Hit with the melee weapon</color>");
                        }
                    }
                    else
                    {
                        activeWeapon.aiFire = true;
                        Debug.LogFormat("<color=blue>Fire the weapon</color>");
                    }

                    stopDistance = stopDistanceMax;
                }

            }

        }
        else if (gridObjects[0].tag != "Enemy" && aiState == AIState.Attack && distanceToEnemy <= stuckDistance * stuckDistance)

        {
            activeWeapon.aiFire = false;
            TargetNoLocked = true;
            if (null == target)
            {
                distanceToEnemy = float.PositiveInfinity;
                distanceToAmmoPickup = float.PositiveInfinity;
                distanceToHealthPickup = float.PositiveInfinity;
                distanceToWeaponPickup = float.PositiveInfinity;
                distanceToDroppedCubes = float.PositiveInfinity;
                refreshTargets();
                InitParameters();
            }
        }
        else
        {
            activeWeapon.aiFire = false;
            TargetNoLocked = true;
            if (null == target)
            {
                distanceToEnemy = float.PositiveInfinity;
                distanceToAmmoPickup = float.PositiveInfinity;
                distanceToHealthPickup = float.PositiveInfinity;
                distanceToWeaponPickup = float.PositiveInfinity;
                distanceToDroppedCubes = float.PositiveInfinity;
                refreshTargets();
                InitParameters();
            }
        }
    }



    /// <summary>
    /// Chooses one retreat point per retreat: canRetreat is cleared here and set again by
    /// RetreatTime, so the per-frame calls in the Retreat state do not replace the destination.
    /// Side steps go retreatMaxDistance along the body's right axis. The fallback vector is in
    /// world axes, and scaling (1, 0, -1) by 5 puts the point about 7.07 units away.
    /// </summary>
    void Retreat()
    {
        activeWeapon.aiFire = false;

        if (canRetreat)
        {
            Vector3 retreatRandomDestination = new Vector3();

            // Grid cell 6 is the left slot and 2 the right one. The bot backs off to whichever
            // side has no object in its cell, else to a random back diagonal.
            if (detectionArray[6] == null)
            {
                retreatRandomDestination = (transform.right * -1) * retreatMaxDistance + transform.position;
            }
            else if (detectionArray[2] == null)
            {
                retreatRandomDestination = (transform.right * 1) * retreatMaxDistance + transform.position;
            }
            else
            {
                retreatRandomDestination = new Vector3(ways[UnityEngine.Random.Range(0, ways.Length)], 0, -1) * retreatMaxDistance + transform.position;
            }

            agent.SetDestination(retreatRandomDestination);
            Debug.LogFormat("Retreating...");
            canRetreat = false;
            retreatTimer = StartCoroutine(RetreatTime());
        }
    }

    /// <summary>
    /// After retreatMaxTime seconds (4 by default), the agent is sent back toward the target, the
    /// state returns to Idle and canRetreat opens for the next retreat. With distanceToTarget at
    /// infinity, the next stateMachine pass lands in Idle unless a target exists, whose path
    /// distance replaces it.
    /// </summary>
    IEnumerator RetreatTime()
    {
        yield return new WaitForSeconds(retreatMaxTime);
        Debug.Log("Reatreat time finished");
        distanceToTarget = float.PositiveInfinity;
        if (target)
        {
            agent.SetDestination(target.position);
        }

        aiState = AIState.Idle;
        InitParameters();
        canRetreat = true;
    }

    /// <summary>
    /// Heads for health when health is below minimumHealth. Otherwise, when the magazine is below
    /// minimumAmmoPercentage of the reserve, it heads for ammo, or for a weapon when no ammo pickup
    /// is known. Failing both, it rescans, switches to Chase and reruns stateMachine at once.
    /// Example: at 30 percent with 90 reserve rounds the threshold is 27, so 20 bullets sends it
    /// for ammo. Dividing by 100f keeps 30/100 from becoming 0 in integer math. With
    /// minimumAmmoPercentage at 0 the ammo branch never runs.
    /// </summary>
    void FindItems()
    {
        Debug.Log("Finding items");
        float playerHealth = fpsPlayer.hitPoints;
        int bulletsLeft = playerWeapon.activeWeapon.bulletsLeft;
        int ammoLeft = playerWeapon.activeWeapon.ammo;
        stopDistance = 0;
        if (playerHealth < minimumHealth)
        {
            if (null != closestHeathPickup)
            {
                agent.SetDestination(closestHeathPickup.transform.position);
                Debug.LogFormat("Finding Health pickup... distance: {0}", distanceToHealthPickup);
            }
        }
        else if (bulletsLeft < (ammoLeft) * (minimumAmmoPercentage / 100f))
        {
            if (null != closestAmmoPickup)
            {
                agent.SetDestination(closestAmmoPickup.transform.position);
                Debug.LogFormat("Finding Ammo pickup... distance: {0}", distanceToAmmoPickup);
            }
            else if (null != closestWeaponPickup)
            {
                agent.SetDestination(closestWeaponPickup.transform.position);
                Debug.LogFormat("Finding Weapon pickup... distance: {0}", distanceToWeaponPickup);
            }
        }
        else
        {
            findObjects();
            refreshTargets();
            aiState = AIState.Chase;
            stateMachine();
        }
    }

    /// <summary>
    /// When the held weapon is empty or melee, scans all weapons and keeps the index of the last
    /// non-melee one with more than 10 bullets in its magazine, which also clears
    /// isFirstTimeWeapon. It then calls SwitchToNext until that index is current, giving up after
    /// 100 switches. Example: a Katana, a gun with 12 bullets and a gun with 30 bullets picks index
    /// 2.
    /// </summary>
    private void WeaponsStatus()
    {
        weapons = playerWeapon.weapons;
        int currentWeaponIndex = playerWeapon.CurrentWeaponIndex;
        int whileCounter = 100;

        if (!currentWeaponNoEmpty || isMelee)
        {
            for (int i = 0; i < weapons.Count; i++)
            {
                if (!IsMeleeWeapon(weapons[i]))
                {

                    if (weapons[i].bulletsLeft > 10)
                    {
                        isFirstTimeWeapon = false;
                        currentWeaponIndex = i;
                    }
                }
            }
        }

        if (currentWeaponIndex != playerWeapon.CurrentWeaponIndex)
        {
            do
            {                
                whileCounter--;
                playerWeapon.SwitchToNext();
                Debug.LogFormat("Changing weapon: Current {0}, desired {1}", playerWeapon.CurrentWeaponIndex, currentWeaponIndex);

            } while (currentWeaponIndex != playerWeapon.CurrentWeaponIndex && whileCounter >0);
        }
    }

    /// <summary>
    /// Public entry point for hit reports. It sets getHit and restarts its timer, so getHit clears
    /// UnderAttackTime seconds after the last hit. Example: with the default 2, hits at 0 s and 1.5
    /// s keep it set until 3.5 s. While it is set, stateMachine blocks every pickup mode except the
    /// first-weapon rule and refreshes every frame.
    /// </summary>
    public void UnderAttack()
    {
        getHit = true;
        if(underAttackTimer != null)
        {
            StopCoroutine(underAttackTimer);
        }
        underAttackTimer = StartCoroutine(ImUnderAttack());
    }

    IEnumerator ImUnderAttack()
    {
        yield return new WaitForSeconds(UnderAttackTime);
        getHit = false;
    }

    /// <summary>
    /// Counts play time while active; playerStatus clears isDead within the same call that sets it.
    /// </summary>
    private void timer()
    {
        if (isActive && !isDead)
        {
            timeInSeconds += Time.deltaTime;
        }
    }

    /// <summary>
    /// Builds nine trigger boxes, gridSize wide and 2 high, on a new pivot parented to the AIPlayer
    /// that FindObjectOfType returns. The pivot starts at the world origin and keeps that position
    /// when parented, so each box sits at its gridX/gridZ offset times gridSize from the pivot.
    /// Update then moves the pivot onto the player. Each box gets a gravity-free, fully frozen
    /// Rigidbody, since Unity sends trigger messages only when one object of the pair has a
    /// Rigidbody. A second call would build another pivot and overwrite gridObjects.
    /// </summary>
    private void createColliderGrid()
    {

        GridPivot = new GameObject("Grid");
        GridPivot.transform.parent = FindObjectOfType<AIPlayer>().transform;

        for (int i = 0; i < gridObjects.Length; i++)
        {
            GameObject gridObj = new GameObject("gridOBJ" + i);
            gridObj.AddComponent<BoxCollider>();
            gridObj.GetComponent<BoxCollider>().size = new Vector3(gridSize, 2f, gridSize);
            gridObj.GetComponent<BoxCollider>().isTrigger = true;
            gridObj.AddComponent<Rigidbody>();
            gridObj.GetComponent<Rigidbody>().useGravity = false;
            gridObj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            gridObj.AddComponent<GridObjectController>();

            gridObj.transform.position = new Vector3(GridPivot.transform.position.x + gridX[i] * gridSize, GridPivot.transform.position.y, GridPivot.transform.position.z + gridZ[i] * gridSize);
            gridObj.transform.parent = GridPivot.transform;

            gridObjects[i] = gridObj;
            // Layer 2 is Unity's built-in Ignore Raycast layer, which keeps raycastTarget's ray
            // from stopping on these boxes.
            gridObj.layer = 2;

            Debug.LogFormat("<color=green><b>Grid Object {0} created</b></color>", gridObj.name);
            
        }
        
    }

    void ClearLog()
    {
    }
}
