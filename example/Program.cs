using System;
using UnityEngine;

/// <summary>
/// Builds the level, switches the AI on and plays a minute of frames, printing a line each time the
/// AI's state, target, weapon or firing changes. The stand-in's Debug lines go to standard error.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level level = new Level();
        level.SwitchOn();
        string last = null;
        for (int frame = 0; frame < 3000; frame++)
        {
            Engine.RunFrame(Level.FrameTime);
            Weapon weapon = level.weapons.activeWeapon;
            string now = string.Format("{0}, target {1}, {2}{3}", level.ai.aiState, level.ai.target ? level.ai.target.name : "none", weapon.id, weapon.aiFire ? ", firing" : "");
            if (now != last)
            {
                Console.WriteLine("{0,6:0.00}s  {1}", Time.realtimeSinceStartup, now);
            }
            last = now;
        }
        Vector3 position = level.player.transform.position;
        Console.WriteLine("Player at ({0:0.0}, {1:0.0}, {2:0.0}) with {3} hit points", position.x, position.y, position.z, level.player.GetComponent<FPSPlayer>().hitPoints);
    }
}
