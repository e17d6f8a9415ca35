using System;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// The stand-in's world is static: one level at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of AIPlayer, played through the level that example/ builds and the stand-in's frames.
/// </summary>
public class AIPlayerTests
{
    private readonly Level level = new Level();

    /// <summary>
    /// Runs frames for the given seconds, or until the condition holds; says whether it held.
    /// </summary>
    private static bool Play(float seconds, Func<bool> until = null)
    {
        for (float time = 0; time < seconds; time += Level.FrameTime)
        {
            Engine.RunFrame(Level.FrameTime);
            if (until != null && until())
            {
                return true;
            }
        }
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
        Assert.False(level.player.transform.GetChild(0).GetComponent<NavMeshAgent>().enabled);
        Assert.True((level.player.transform.forward - camera.transform.forward).magnitude < 0.001f);
        // The first active frames run on the grid that Start made.
        Play(1);
    }
}
