/*
 * Checks the weapons and what they act on: tests mount a weapon through LevelTest, fire it with
 * the space key, place bubbles or fish nearby, then read velocities, colours, particle state and
 * lifetimes as time advances. The last two tests build a bare holder or particle object by hand so
 * that one behaviour runs alone.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : LevelTest
{
    [Fact]
    public void PulseWaveExpandsPushesAwayFadesAndDies()
    {
        GameObject pulse = Mount(0, 0);
        BubbleCode bubble = Spawn(Find<BubbleSpawner>().Bubbles, 0, -1.5f).GetComponent<BubbleCode>();
        // The second bubble sits two units along the pulse's right, off to the side, and the wave
        // must leave it at rest.
        Vector3 side = pulse.transform.position + pulse.transform.right * 2;
        BubbleCode aside = Spawn(Find<BubbleSpawner>().Bubbles, side.x, side.y).GetComponent<BubbleCode>();
        ship.rigi.velocity = new Vector2(1, -1);
        Engine.Step();
        Press(KeyCode.Space);
        WaveWeapon wave = Find<WaveWeapon>();
        Assert.Equal(50, wave.strength);
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[2];
        Assert.Equal(1, pulse.transform.GetChild(0).GetComponent<ParticleSystem>().GetParticles(particles));
        Assert.Equal(0.2, particles[0].velocity.x, 3);
        Assert.Equal(-1.2, particles[0].velocity.y, 3);

        Engine.Run(0.5f);
        Assert.Equal(2.5, wave.transform.localScale.x, 1);
        Assert.Equal(0.75, wave.GetComponent<Renderer>().material.color.a, 1);
        Assert.Equal(new Vector2(0.2f, 0).ToString(), wave.GetComponent<Rigidbody2D>().velocity.ToString());
        Engine.Run(1);
        Assert.True(bubble.rigi.velocity.y > 0);
        Assert.Equal(Vector2.zero, aside.rigi.velocity);
        Engine.Run(0.6f);
        // FindObjectsOfType skips destroyed objects, so an empty result means the wave has
        // destroyed itself within 2.1 seconds of firing.
        Assert.Empty(Object.FindObjectsOfType<WaveWeapon>());
    }

    [Fact]
    public void SuckerWavePullsInAndItsMouthEatsBubbles()
    {
        GameObject sucker = Mount(1, 1);
        SpriteRenderer mouth = sucker.GetComponent<SpriteRenderer>();
        ParticleSystem particles = sucker.transform.GetChild(0).GetComponent<ParticleSystem>();
        BubbleCode bubble = Spawn(Find<BubbleSpawner>().Bubbles, -2, -6).GetComponent<BubbleCode>();
        EyeBallFish eye = Find<EyeBallFish>();
        eye.transform.position = new Vector3(-1.5f, -7.5f);
        // Air is lowered first so that eating a bubble shows as a rise instead of being capped at
        // 100.
        ship.Heal(-50);
        Engine.Run(0.5f);
        Assert.Contains(bubble, Object.FindObjectsOfType<BubbleCode>());
        float air = ship.healthUI.value;

        Press(KeyCode.Space);
        // The mouth's colour before the step is kept as its resting colour, to compare against
        // later.
        Color purple = mouth.color;
        Assert.True(particles.emission.enabled);
        Engine.Step();
        Assert.Equal(Color.white, mouth.color);
        Assert.DoesNotContain(bubble, Object.FindObjectsOfType<BubbleCode>());
        Assert.Equal("+2", ship.bubbleUI[0].transform.FindChild("Text").GetComponent<Text>().text);
        Engine.Step();
        // The eaten bubble is worth 2, and the gain shows one step later, a little under 2 once
        // the drain is taken off.
        Assert.InRange(ship.healthUI.value, air + 1.9f, air + 2);
        Engine.Run(1);
        Assert.True(eye.rigi.velocity.y > 0);
        Assert.Equal(Color.red, eye.fishSprite.color);
        Assert.False(particles.emission.enabled);
        Assert.Equal(1, particles.shape.length);
        Engine.Run(1);
        // Two seconds after firing, the mouth's collider is off and its resting colour is back.
        Assert.False(sucker.GetComponent<Collider2D>().enabled);
        Assert.Equal(purple, mouth.color);
        Press(KeyCode.Space);
        Engine.Run(2.1f);
        Assert.Equal(purple, mouth.color);
    }

    [Fact]
    public void CannonFiresABulletAlongItsUpThatExpires()
    {
        Transform cannon = Mount(2, 1).transform;
        Press(KeyCode.Space);
        Rigidbody2D bullet = Object.FindObjectsOfType<Rigidbody2D>().Single(b => b.gameObject.name == "Bullet");
        Engine.Run(1);
        Vector3 up = cannon.rotation * Vector3.up;
        // The bullet flies at two units per second along the cannon's up, checked to three
        // decimals, and is gone seven seconds after firing.
        Assert.Equal(up.x * 2, bullet.velocity.x, 3);
        Assert.Equal(up.y * 2, bullet.velocity.y, 3);
        Engine.Run(6);
        Assert.DoesNotContain(bullet, Object.FindObjectsOfType<Rigidbody2D>());
    }

    [Fact]
    public void PushAndSuckMoveTheirTargetsAndStunFish()
    {
        Engine.Run(0.1f);
        DarkCivilian fish = Find<DarkCivilian>();
        EyeBallFish eye = Find<EyeBallFish>();
        Vector2 force = new Vector2(1, 2);
        foreach (Rigidbody2D body in new[] { fish.rigi, eye.rigi, Find<Weapon_Pickup>().rigi, Find<BubbleCode>().rigi })
        {
            Vector2 before = body.velocity;
            body.SendMessage("Push", force);
            body.SendMessage("Suck", force);
            // Push and Suck each add the force straight to the velocity, so the two messages add
            // it twice: (1, 2) on a body at rest gives (2, 4).
            Assert.Equal(before + force + force, body.velocity);
        }
        Find<Enemy>().Hit(force);
        Assert.Equal(force, Find<Enemy>().GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(Color.red, fish.fishSprite.color);
        // The fish pushed at the start is white again 1.3 seconds later, while the eye pushed at
        // 0.6 is still red 0.7 seconds after that and white by 1.3, so the red lasts longer than
        // 0.7 and at most 1.3 seconds.
        Engine.Run(0.6f);
        eye.Push(force);
        Engine.Run(0.7f);
        Assert.Equal(Color.white, fish.fishSprite.color);
        Assert.Equal(Color.red, eye.fishSprite.color);
        Engine.Run(0.6f);
        Assert.Equal(Color.white, eye.fishSprite.color);
    }

    [Fact]
    public void EmitterHolderIsPushedByTheAxesAndTurnedByBAndV()
    {
        GameObject holder = Level.Make("EmitterHolder", null, 0, 0);
        Rigidbody2D body = holder.AddComponent<Rigidbody2D>();
        holder.AddComponent<EmitterHolder>();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", -1);
        Input.SetKey(KeyCode.B, true);
        // B turns the holder 40 degrees in half a second, 80 per second; one second of V then
        // turns it 80 degrees the other way, from 40 to 320.
        Engine.Run(0.5f);
        Assert.Equal(new Vector2(1.92f, -1.92f).ToString(), body.velocity.ToString());
        Assert.Equal(40, holder.transform.localEulerAngles.z, 2);
        Input.SetKey(KeyCode.B, false);
        Input.SetKey(KeyCode.V, true);
        Engine.Run(1);
        Assert.Equal(320, holder.transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void SuckerParticlesGrowTheirShapeOnInit()
    {
        GameObject made = Level.Make("SuckerParticles", null, 0, 0);
        SuckerParticles particles = made.AddComponent<SuckerParticles>();
        particles.system = made.AddComponent<ParticleSystem>();
        particles.startLength = 1;
        particles.endLength = 2;
        particles.lengthSpeed = 2;
        Engine.Step();
        Assert.Equal(1, particles.system.shape.length);
        particles.Init();
        // After Init the length grows at lengthSpeed from startLength, so 1 + 2 × 0.2 = 1.4; by
        // 1.2 seconds it would reach 3.4 but stops at endLength 2, with up to 0.04 over allowed.
        Engine.Run(0.2f);
        Assert.Equal(1.4, particles.system.shape.length, 3);
        Engine.Run(1);
        Assert.InRange(particles.system.shape.length, 2, 2.04f);
    }
}
