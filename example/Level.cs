/*
 * Builds the whole scene in code and returns the Ship that the driver steers. Build clears the
 * engine and reseeds the random generator, so every call starts from the same empty scene. Every
 * object goes through Make, which creates a GameObject, parents it and then places it relative to
 * that parent. Bubble, Fish, Emitter and Cannon return deactivated templates, which Build stores
 * in script fields. FlipClips turns animator triggers set on the ship into messages to the ship's
 * own components.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level as its scene would: each object with the components and fields its scripts read.
/// Inactive objects serve as prefabs, and sprites are blank placeholders.
/// </summary>
public static class Level
{
    public static Ship Build(int seed)
    {
        // Must come before any object is made: it empties the object list that Camera.main and the
        // frame loop read, and sets the frame counter to 0, so Time.time restarts at 0.
        Engine.Reset();
        // Seeded before anything else runs, so every Random draw after this point follows the
        // seed; Program passes 1.
        Random.InitState(seed);

        // The camera hangs two levels deep: CamHori at the origin, CamRoot under it at local y -5,
        // and the camera under CamRoot. This puts the camera over the ship, which also starts at y
        // -5.
        Transform camHori = Make("CamHori", null, 0, 0).transform;
        GameObject cam = Make("Main Camera", Make("CamRoot", camHori, 0, -5).transform, 0, 0);
        // Make always leaves z at 0, so the camera is pushed back to z -10 afterwards.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        // Camera.main finds the camera through this tag, and Program.Status reads the camera
        // through Camera.main.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = 5;

        GameObject shipObject = Make("Ship", null, 0, -5);
        shipObject.tag = "Player";
        shipObject.AddComponent<Collider2D>();
        Ship ship = shipObject.AddComponent<Ship>();
        ship.rigi = shipObject.AddComponent<Rigidbody2D>();
        ship.anim = shipObject.AddComponent<Animator>();
        // FlipClips reads the Animator on this same object and sends its messages here, so the
        // Ship component on this object is the one that receives FlipLeft and FlipRight.
        shipObject.AddComponent<FlipClips>();
        ship.camHori = camHori;
        ship.shipRoot = Make("ShipRoot", shipObject.transform, 0, 0).transform;
        ship.ship = Make("Hull", ship.shipRoot, 0, 0).transform;
        ship.shipSprite = ship.ship.gameObject.AddComponent<SpriteRenderer>();
        ship.left = Make("Left", ship.shipRoot, -0.5f, 0).transform;
        ship.right = Make("Right", ship.shipRoot, 0.5f, 0).transform;
        ship.thrusterRoot = Make("ThrusterRoot", ship.shipRoot, 0.5f, 0).transform;
        ship.thrusters = Make("Thrusters", Make("ThrusterPivot", ship.thrusterRoot, 0, 0).transform, 0, 0).transform;
        ship.thrusterSprite = ship.thrusters.gameObject.AddComponent<SpriteRenderer>();
        ship.thrusterPt = Make("ThrusterPt", ship.thrusters, 0.3f, 0).transform;
        ship.thrustParti = Make("ThrustParticles", ship.thrusters, 0, 0).AddComponent<ParticleSystem>();
        ship.bubblePop = Make("BubblePop", null, 0, 0).AddComponent<ParticleSystem>();
        ship.waterbubblesBG = Make("WaterBubbles", null, 0, -5).transform;
        ship.blue = new Color(0.2f, 0.6f, 1);

        // weaponPrefab and weaponSprite share one order, Pulse, Sucker, LightWave, and each sprite
        // is named after its weapon. The same sprite array is later handed to every pickup.
        ship.weaponPrefab = new[] { Emitter("Pulse", WaveEmitter.type.Pulse, "pusher"), Emitter("Sucker", WaveEmitter.type.Suck, "sucker"), Cannon() };
        ship.weaponSprite = new[] { new Sprite { name = "Pulse" }, new Sprite { name = "Sucker" }, new Sprite { name = "LightWave" } };
        ship.socketRoot = Make("SocketRoot", shipObject.transform, 0, 0).transform;
        ship.socketCanvas = Make("SocketCanvas", shipObject.transform, 0, 0);
        ship.socket = new Transform[3];
        ship.canvasSocket = new Button[3];
        // Three sockets, 120 degrees apart on a circle of radius 0.8, starting straight up: i = 0
        // gives angle 90 and offset (0, 0.8); i = 1 gives 210 and about (-0.69, -0.40); i = 2
        // gives 330 and about (0.69, -0.40).
        for (int i = 0; i < 3; i++)
        {
            float angle = 90 + 120 * i;
            Vector3 offset = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right * 0.8f;
            ship.socket[i] = Make("Socket" + i, ship.socketRoot, offset.x, offset.y).transform;
            // Turning socket i by angle - 90 (0, 120 or 240 degrees) makes its local up axis point
            // outward along its offset.
            ship.socket[i].localRotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
            GameObject button = Make("SocketButton" + i, ship.socketCanvas.transform, offset.x, offset.y);
            button.AddComponent<Image>();
            ship.canvasSocket[i] = button.AddComponent<Button>();
            Make("Wep", button.transform, 0, 0).AddComponent<Image>().enabled = false;
        }
        // The canvas is hidden only after its buttons are built. While it stays hidden,
        // Program.Play ignores clicks, because it checks activeInHierarchy first.
        ship.socketCanvas.SetActive(false);

        Transform canvas = Make("Canvas", null, 0, 0).transform;
        ship.healthUI = Make("AirSlider", canvas, 0, 0).AddComponent<Slider>();
        ship.airUI = Make("AirText", canvas, 0, 0).AddComponent<Text>();
        ship.origin = Make("Origin", canvas, 0, 0).transform;
        ship.dest = Make("Dest", canvas, 0, 1).transform;
        ship.bubbleUI = new CanvasGroup[3];
        // Each floating text's child must stay named Text, because Program.Status finds it by that
        // name. Status also lists only the floating texts that are active, so all three start
        // hidden.
        for (int i = 0; i < 3; i++)
        {
            GameObject floating = Make("FloatingText" + i, canvas, 0, 0);
            ship.bubbleUI[i] = floating.AddComponent<CanvasGroup>();
            Make("Text", floating.transform, 0, 0).AddComponent<Text>();
            floating.SetActive(false);
        }

        // The name of each pickup object is the enum name plus Pickup, for example SuckerPickup.
        Pickup(Weapon_Pickup.wep.Sucker, 3, -5, ship.weaponSprite);
        Pickup(Weapon_Pickup.wep.Randomer, -6, -12, ship.weaponSprite);
        Pickup(Weapon_Pickup.wep.Pulse, 6, -14, ship.weaponSprite);

        GameObject spawnerObject = Make("BubbleSpawner", null, 0, -20);
        spawnerObject.AddComponent<Collider2D>().size = new Vector2(20, 10);
        BubbleSpawner spawner = spawnerObject.AddComponent<BubbleSpawner>();
        spawner.bubbleAmount = 20;
        spawner.fishAmount = 5;
        // Both templates come back inactive, so the frame loop runs none of their scripts.
        spawner.Bubbles = Bubble();
        spawner.fishTank = Fish();

        GameObject eyeBall = Make("EyeBallFish", null, 5, -9);
        EyeBallFish eyeBallFish = eyeBall.AddComponent<EyeBallFish>();
        eyeBallFish.fishSprite = eyeBall.AddComponent<SpriteRenderer>();
        eyeBallFish.rigi = eyeBall.AddComponent<Rigidbody2D>();
        eyeBall.AddComponent<Collider2D>();

        GameObject jelly = Make("Jellyfish", null, -5, -12);
        jelly.AddComponent<Jellyfish>().extents = new float[] { 0, -10, -8, -30 };
        Make("JellyBody", jelly.transform, 0, 0).AddComponent<Animator>();

        GameObject enemy = Make("Enemy", null, -4, -5);
        enemy.tag = "enemy";
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Collider2D>();
        return ship;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are offsets from the parent; with a null
    /// parent they are world coordinates.
    /// </summary>
    public static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    public static GameObject Bubble()
    {
        GameObject bubble = Make("Bubble", null, 0, 0);
        bubble.tag = "Bubbles";
        bubble.AddComponent<BubbleCode>().rigi = bubble.AddComponent<Rigidbody2D>();
        bubble.AddComponent<Collider2D>();
        bubble.SetActive(false);
        return bubble;
    }

    public static GameObject Fish()
    {
        GameObject fish = Make("Fish", null, 0, 0);
        DarkCivilian civilian = fish.AddComponent<DarkCivilian>();
        civilian.fishSprite = fish.AddComponent<SpriteRenderer>();
        civilian.rigi = fish.AddComponent<Rigidbody2D>();
        fish.AddComponent<Collider2D>();
        fish.SetActive(false);
        return fish;
    }

    /// <summary>
    /// Every tuning value is the same for both wave types. Only Suck also gets a disabled 3 by 3
    /// trigger collider and a purple sprite. The wave template is a separate root object, while the
    /// particles are a child of the weapon; both carry the given tag, which Build passes as pusher
    /// or sucker.
    /// </summary>
    static GameObject Emitter(string name, WaveEmitter.type type, string tag)
    {
        GameObject weapon = Make(name, null, 0, 0);
        WaveEmitter emitter = weapon.AddComponent<WaveEmitter>();
        emitter.weapon = type;
        emitter.strength = 50;
        emitter.losingStrength = 25;
        emitter.expanseSpeed = 3;
        emitter.radius = 1;
        emitter.angleSpread = 60;
        emitter.fuzzyAngleSpread = 10;
        if (type == WaveEmitter.type.Suck)
        {
            Collider2D mouth = weapon.AddComponent<Collider2D>();
            mouth.size = new Vector2(3, 3);
            mouth.isTrigger = true;
            mouth.enabled = false;
            weapon.AddComponent<SpriteRenderer>().color = new Color(0.6f, 0.2f, 0.8f);
        }

        GameObject wave = Make(name + "Wave", null, 0, 0);
        wave.tag = tag;
        wave.AddComponent<WaveWeapon>();
        wave.AddComponent<Rigidbody2D>();
        wave.AddComponent<Collider2D>().isTrigger = true;
        wave.AddComponent<SpriteRenderer>();
        wave.SetActive(false);
        emitter.wavePrefab = wave;

        GameObject particles = Make(name + "Particles", weapon.transform, 0, 0);
        particles.tag = tag;
        FireParticles fire = particles.AddComponent<FireParticles>();
        fire.particleSystems.Add(particles.AddComponent<ParticleSystem>());
        fire.multX = fire.multY = 10;
        fire.initialY = 1;
        fire.startLength = 1;
        fire.endLength = 3;
        fire.lengthSpeed = 2;
        emitter.fireParticles = fire;
        // Deactivating the weapon last also leaves its particles child inactive in the hierarchy.
        weapon.SetActive(false);
        return weapon;
    }

    /// <summary>
    /// The bullet is its own inactive root object. The cannon keeps only the bullet's Rigidbody2D.
    /// </summary>
    static GameObject Cannon()
    {
        GameObject cannon = Make("LightWave", null, 0, 0);
        GameObject bullet = Make("Bullet", null, 0, 0);
        cannon.AddComponent<Weapon_Cannon>().bullet = bullet.AddComponent<Rigidbody2D>();
        bullet.SetActive(false);
        cannon.SetActive(false);
        return cannon;
    }

    static void Pickup(Weapon_Pickup.wep weapon, float x, float y, Sprite[] sprites)
    {
        GameObject made = Make(weapon + "Pickup", null, x, y);
        Weapon_Pickup pickup = made.AddComponent<Weapon_Pickup>();
        pickup.Weapon = weapon;
        pickup.innerSprite = Make("Inner", made.transform, 0, 0).AddComponent<SpriteRenderer>();
        pickup.icon = Make("Icon", made.transform, 0, 0).AddComponent<SpriteRenderer>();
        pickup.myLight = made.AddComponent<Light>();
        pickup.rigi = made.AddComponent<Rigidbody2D>();
        made.AddComponent<Collider2D>().isTrigger = true;
        // The wepColour entry at index 1 is the same purple the Sucker emitter is tinted with.
        // Each pickup gets a new array of these colours, but shares the sprite array.
        pickup.wepColour = new[] { new Color(1, 0.5f, 0), new Color(0.6f, 0.2f, 0.8f), new Color(1, 1, 0.5f) };
        pickup.wepSprite = sprites;
    }
}

/// <summary>
/// The ship's animator: each flip trigger plays its clip, whose event calls the ship's flip method.
/// </summary>
public class FlipClips : MonoBehaviour
{
    /// <summary>
    /// A set trigger is cleared before the message goes out, so one SetTrigger gives one call.
    /// SendMessage uses the trigger name as the method name, so the receiving methods must be named
    /// FlipLeft and FlipRight.
    /// </summary>
    void Update()
    {
        Animator anim = GetComponent<Animator>();
        foreach (string flip in new[] { "FlipLeft", "FlipRight" })
        {
            if (anim.GetBool(flip))
            {
                anim.ResetTrigger(flip);
                SendMessage(flip, null);
            }
        }
    }
}
