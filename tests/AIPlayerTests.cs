using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;
using static AIPlayer.AIState;

// The stand-in's world is static: one level at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What AIPlayer does, played through the level that example/ builds and the stand-in's frames.
/// </summary>
public class AIPlayerTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so this initializer gives every test
    /// a fresh Level.
    /// </summary>
    private readonly Level level = new Level();

    /// <summary>
    /// Runs frames for the given seconds, or until the condition holds; says whether it held.
    /// </summary>
    private static bool Play(float seconds, Func<bool> until = null)
    {
        // Time is summed in float steps of FrameTime, so rounding can add one frame beyond seconds
        // divided by FrameTime.
        for (float time = 0; time < seconds; time += Level.FrameTime)
        {
            Engine.RunFrame(Level.FrameTime);
            // The condition is checked only after a frame has run, so a state that already holds
            // at the start still costs one frame.
            if (until != null && until())
            {
                return true;
            }
        }
        // With no condition this is always false, and callers that only pass time ignore it.
        return false;
    }

    private float DistanceTo(GameObject other)
    {
        return (other.transform.position - level.player.transform.position).magnitude;
    }

    [Fact]
    public void SwitchingOnTakesThePlayerOver()
    {
        GameObject camera = GameObject.Find("FPS Camera");
        // Turns the player off the world axes before switching on, so the last check compares
        // facings that SwitchOn has set.
        level.player.transform.forward = new Vector3(1, 0, 1);
        level.SwitchOn();

        Assert.False(level.player.GetComponent<InputControl>().enabled);
        Assert.False(level.player.GetComponent<Movement>().enabled);
        Assert.False(camera.GetComponent<SmoothMouseLook>().enabled);
        Assert.False(GameObject.Find("SnapAimingObject").GetComponent<AimingSnap>().enabled);
        Rigidbody body = level.player.GetComponent<Rigidbody>();
        Assert.True(body.isKinematic);
        Assert.Equal(RigidbodyConstraints.FreezeRotationX, body.constraints);
        Assert.True(level.player.GetComponent<NavMeshAgent>().enabled);
        // Only the player's own agent is on, while the agent on its first child stays off.
        Assert.False(level.player.transform.GetChild(0).GetComponent<NavMeshAgent>().enabled);
        Assert.True((level.player.transform.forward - camera.transform.forward).magnitude < 0.001f);
        // The first active frames run on the grid that Start made.
        Play(1);
    }

    [Fact]
    public void ChasesTheNearestEnemyInsideListenRadius()
    {
        // The enemy made last now stands nearest.
        level.farEnemy.transform.position = new Vector3(-20, 0, 30);
        level.SwitchOn();
        // Measured after SwitchOn but before any frame, so the player must close more than 5 units
        // within 2 seconds.
        float start = DistanceTo(level.farEnemy);
        Play(2);
        Assert.Same(level.farEnemy.transform, level.ai.target);
        Assert.Equal(Chase, level.ai.aiState);
        Assert.True(DistanceTo(level.farEnemy) < start - 5);
        // Once it walks off, the other enemy is the nearest, though farther than it stood before.
        level.farEnemy.transform.position = new Vector3(0, 0, 300);
        Play(1);
        Assert.Same(level.nearEnemy.transform, level.ai.target);
    }

    [Fact]
    public void IdlesBeyondListenRadius()
    {
        // Both enemies stand 400 and 500 units ahead, and the test expects them to be outside the
        // listen radius.
        level.nearEnemy.transform.position = new Vector3(0, 0, 400);
        level.farEnemy.transform.position = new Vector3(0, 0, 500);
        level.SwitchOn();
        Play(2);
        Assert.Equal(Idle, level.ai.aiState);
    }

    [Fact]
    public void GunFiresAtAnEnemyInSightFromAfar()
    {
        level.nearEnemy.transform.position = new Vector3(0, 0, 20);
        level.SwitchOn();
        // True on the first frame aiFire is set, and the distance still over 15 at that frame
        // shows the shot began from range.
        Assert.True(Play(1, () => level.weapons.activeWeapon.aiFire));
        Assert.Equal(WeaponID.Pistol, level.weapons.activeWeapon.id);
        Assert.True(DistanceTo(level.nearEnemy) > 15);
    }

    [Fact]
    public void BladeFiresOnlyOnceClose()
    {
        // With the entry at index 1 gone, the test expects the active weapon to hold fire in
        // Attack until within 3 units.
        level.weapons.weapons.RemoveAt(1);
        level.SwitchOn();
        // First phase: Attack within 20 units with no fire yet. Second phase: fire, which must
        // come under 3 units.
        Assert.True(Play(10, () => level.ai.aiState == Attack && DistanceTo(level.nearEnemy) < 20));
        Assert.False(level.weapons.activeWeapon.aiFire);
        Assert.True(Play(10, () => level.weapons.activeWeapon.aiFire));
        Assert.True(DistanceTo(level.nearEnemy) < 3);
    }

    /// <summary>
    /// The enemy has no box, so the ray from chest height never locks on it. Long walls stand in no
    /// side cell, the left one, or both.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void RetreatsFromATargetItCannotLock(int walls)
    {
        // The lone target stands straight ahead along z, 30 units away.
        Level.AddObject<Enemy>("Enemy without a box", new Vector3(0, 0, 30));
        level.nearEnemy.SetActive(false);
        level.farEnemy.SetActive(false);
        // Take gives no x, only -1, or both -1 and 1, so one wall stands only at x = -1.
        foreach (float x in new[] { -1f, 1f }.Take(walls))
        {
            Level.AddBox("Long wall", new Vector3(x, 0, 20), "Untagged").GetComponent<BoxCollider>().size = new Vector3(1, 4, 60);
        }
        level.SwitchOn();
        Assert.True(Play(20, () => level.ai.aiState == Retreat));
        Assert.False(level.weapons.activeWeapon.aiFire);
        // Recorded when Retreat begins, so the check measures only the retreat's own movement over
        // up to 6 seconds.
        Vector3 start = level.player.transform.position;
        Assert.True(Play(6, () => level.ai.aiState != Retreat));
        Assert.Equal(Idle, level.ai.aiState);
        // Left, else right, else back on a diagonal to either side.
        Vector3 moved = level.player.transform.position - start;
        // With no walls moved.x must be below -3, with one wall above 3, both with z changing by
        // under 1; with two walls z must drop below -3 while x shifts more than 3.
        Assert.True(walls == 2 ? moved.z < -3 && Math.Abs(moved.x) > 3 : moved.x * (walls == 0 ? -1 : 1) > 3 && Math.Abs(moved.z) < 1);
    }

    [Fact]
    public void WalksToHealthBeforeANearerAmmoPickupWhenSafe()
    {
        // The ammo pickup is 3 units away and health 6, so health mode is chosen over the nearer
        // pickup.
        level.healthPickup.transform.position = new Vector3(0, 0, -6);
        level.ammoPickup.transform.position = new Vector3(3, 0, 0);
        level.SwitchOn();
        Assert.True(Play(1, () => level.ai.aiState == PickupHealthMode));
        Play(3);
        Assert.True(DistanceTo(level.healthPickup) < 1);
    }

    [Fact]
    public void NoPickupNearAnEnemyUnderAttackOrOnAnotherFloor()
    {
        // Each case uses a fresh level: an enemy 15 units ahead, a call to UnderAttack, or the
        // pickup raised 4 units.
        Assert.NotEqual(PickupHealthMode, PickupModeWith(level => level.nearEnemy.transform.position = new Vector3(0, 0, 15)));
        Assert.NotEqual(PickupHealthMode, PickupModeWith(level => level.ai.UnderAttack()));
        Assert.NotEqual(PickupHealthMode, PickupModeWith(level => level.healthPickup.transform.position = new Vector3(0, 4, -6)));
    }

    /// <summary>
    /// The state after 1.5 seconds, or the first pickup mode before then, in a new level with a
    /// health pickup in reach.
    /// </summary>
    private static AIPlayer.AIState PickupModeWith(Action<Level> setup)
    {
        Level level = new Level();
        level.healthPickup.transform.position = new Vector3(0, 0, -6);
        setup(level);
        level.SwitchOn();
        // Treats every AIState ordered at or after PickupHealthMode as a pickup mode and stops on
        // the first one.
        Play(1.5f, () => level.ai.aiState >= PickupHealthMode);
        return level.ai.aiState;
    }

    [Fact]
    public void SwitchesFromTheBladeToAGunWithMoreThanTenBullets()
    {
        level.SwitchOn();
        Play(1);
        Assert.Equal(WeaponID.Pistol, level.weapons.activeWeapon.id);
    }

    [Fact]
    public void CyclesOnFromAnEmptyBladeWhenNoGunIsLoaded()
    {
        // Five bullets is not more than ten, and the added Machete is given 0 and 0.
        level.weapons.weapons[1].bulletsLeft = 5;
        level.AddWeapon(WeaponID.Machete, 0, 0);
        level.SwitchOn();
        Play(1);
        Assert.Equal(1, level.weapons.CurrentWeaponIndex);
    }

    [Fact]
    public void AnswersThePopups()
    {
        level.SwitchOn();
        Play(0.5f);
        FPSPlayer fpsPlayer = level.player.GetComponent<FPSPlayer>();
        foreach (GameObject popup in new[] { level.saveMePopup, level.removeAdsPopup })
        {
            // Zeroed before each popup, so a return to maximum can only come from answering that
            // popup.
            fpsPlayer.hitPoints = 0;
            popup.SetActive(true);
            Play(0.1f);
            Assert.Equal(fpsPlayer.maximumHitPoints, fpsPlayer.hitPoints);
            Assert.False(popup.activeSelf);
        }
        Weapon weapon = level.weapons.activeWeapon;
        // Taken before both popups open together, so ammo must rise by exactly one reward within
        // 0.1 s.
        int ammo = weapon.ammo;
        level.earnAmmoPopup.SetActive(true);
        level.rateUsPopup.SetActive(true);
        Play(0.1f);
        Assert.Equal(ammo + level.earnAmmoPopup.GetComponent<EarnAmmoScript>().ammoReward, weapon.ammo);
        Assert.False(level.earnAmmoPopup.activeSelf);
        Assert.False(level.rateUsPopup.activeSelf);
        level.resultScreen.SetActive(true);
        Play(0.1f);
        // Answering the result screen loads the scene named Level2.
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UnderAttackUntilUnderAttackTimePassesWithoutAHit()
    {
        level.SwitchOn();
        // The second hit at 1.5 s restarts the window, so getHit holds at 3 s and is clear by 4 s;
        // this passes only if the under-attack time is over 1.5 s and no more than about 2.5 s.
        level.ai.UnderAttack();
        Play(1.5f);
        level.ai.UnderAttack();
        Play(1.5f);
        Assert.True(level.ai.getHit);
        Play(1);
        Assert.False(level.ai.getHit);
    }

    [Fact]
    public void FrontCellTakesTheEnemyInFrontOfThePlayer()
    {
        level.SwitchOn();
        // Chasing the near enemy turns the player off the world's axes.
        Play(2);
        Transform player = level.player.transform;
        // One unit ahead along the player's current facing, which the chase has turned.
        level.farEnemy.transform.position = player.position + player.forward * 1;
        Play(0.05f);
        // Cell 0 holds the enemy, and the grid object gridOBJ0 carries its tag.
        Assert.Same(level.farEnemy, level.ai.detectionArray[0]);
        Assert.Equal("Enemy", GameObject.Find("gridOBJ0").tag);
        // Moved far away, so the front cell and its tag must clear within 0.05 s.
        level.farEnemy.transform.position = new Vector3(-60, 0, 60);
        Play(0.05f);
        Assert.Null(level.ai.detectionArray[0]);
        Assert.Equal("Untagged", GameObject.Find("gridOBJ0").tag);
    }
}
