using UnityEngine;
using Xunit;

// The stand-in's scene, time and input are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's level, built afresh with a fixed seed.
/// </summary>
public abstract class LevelTest
{
    protected Ship ship = Level.Build(1);

    protected static T Find<T>() where T : Component => Object.FindObjectsOfType<T>()[0];

    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    /// <summary>
    /// Acquires the weapon as a pickup does, clicks the socket once it shows and lets the clone start.
    /// </summary>
    protected GameObject Mount(int weapon, int socket)
    {
        Engine.Step();
        ship.AcquireWeapon(weapon, Color.red);
        Engine.Run(1.1f);
        ship.SelectSocket(socket);
        Engine.Step();
        return ship.socket[socket].GetChild(0).gameObject;
    }

    protected static GameObject Spawn(GameObject template, float x, float y) => Object.Instantiate(template, new Vector3(x, y), Quaternion.identity);
}
