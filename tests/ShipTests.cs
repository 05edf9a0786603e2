/*
 * Checks the player's ship in the built level: flight and how the hull turns, the camera, air,
 * contact with enemies and bubbles, floating texts, pickups, socket mounting and the line-driven
 * player. Tests drive the ship through Input axes and keys, direct calls such as Heal or
 * SelectSocket, and moves of its position, then advance time and read back transforms, colours and
 * UI values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShipTests : LevelTest
{
    [Fact]
    public void FlightTurnsTheHullTiltsAndTurnsTheSockets()
    {
        // Half a second of right input must move the ship right with thrust playing, flip the hull
        // to x scale -1 and put the thruster at the left point; reversing flips both back.
        Input.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        Assert.True(ship.transform.position.x > 0);
        Assert.True(ship.thrustParti.isPlaying);
        Assert.Equal(-1, ship.shipRoot.localScale.x);
        Assert.Equal(ship.left.localPosition, ship.thrusterRoot.localPosition);
        Input.SetAxis("Horizontal", -1);
        Engine.Run(1);
        Assert.Equal(1, ship.shipRoot.localScale.x);
        Assert.Equal(ship.right.localPosition, ship.thrusterRoot.localPosition);
        Input.SetAxis("Horizontal", 0);
        // With no horizontal input the thrust stops; SlowVertical tilts the hull to 350 degrees,
        // that is -10, and HoriArrows turns the sockets to 260, that is -100, with the socket
        // canvas copying that turn.
        Input.SetAxis("SlowVertical", 1);
        Input.SetAxis("HoriArrows", 1);
        Engine.Run(0.5f);
        Assert.False(ship.thrustParti.isPlaying);
        Assert.Equal(350, ship.ship.localEulerAngles.z, 2);
        Assert.Equal(260, ship.socketRoot.localEulerAngles.z, 2);
        Assert.Equal(ship.socketRoot.localRotation, ship.socketCanvas.transform.localRotation);
    }

    [Fact]
    public void CameraFollowsWithinItsBoundsAndShakesBackToRest()
    {
        Transform cam = Camera.main.transform;
        ship.transform.position = new Vector3(3, -8);
        for (int second = 0; second < 3; second++)
        {
            Engine.Run(1);
            Assert.Equal(-8, ship.waterbubblesBG.position.y);
        }
        Assert.Equal(3, cam.position.x, 2);
        Assert.Equal(-8, cam.position.y, 2);
        // A ship far out at (20, 5) must leave the camera where it was at (3, -8), so the camera's
        // bounds stop it short of the ship.
        ship.transform.position = new Vector3(20, 5);
        Engine.Run(1);
        Assert.Equal(3, cam.position.x, 2);
        Assert.Equal(-8, cam.position.y, 2);
        // N starts a shake that tilts the camera's local rotation, and five seconds bring it back
        // to exactly identity.
        Press(KeyCode.N);
        Assert.NotEqual(Quaternion.identity, cam.localRotation);
        Engine.Run(5);
        Assert.Equal(Quaternion.identity, cam.localRotation);
    }

    [Fact]
    public void AirDrainsShowsAndHealsWithinBounds()
    {
        Engine.Run(2);
        // Two seconds of drain leave air at 99, checked to one decimal, and the text shows it as a
        // whole percent.
        Assert.Equal(99, ship.healthUI.value, 1);
        Assert.Equal("99%", ship.airUI.text);
        ship.Heal(50);
        Engine.Step();
        Assert.Equal(100, ship.healthUI.value);
        ship.Heal(-500);
        Engine.Step();
        Assert.Equal("00%", ship.airUI.text);
    }

    [Fact]
    public void EnemyContactHurtsAndBubbleContactPops()
    {
        Engine.Step();
        ship.transform.position = Find<Enemy>().transform.position;
        Engine.Run(0.1f);
        Text text = ship.bubbleUI[0].transform.FindChild("Text").GetComponent<Text>();
        // 94.9, checked to one decimal, is the five lost to the enemy plus a little drain; the
        // same hit writes a red -5, tints the hull red and shakes the camera.
        Assert.Equal(94.9, ship.healthUI.value, 1);
        Assert.Equal("-5", text.text);
        Assert.Equal(Color.red, text.color);
        Assert.Equal(Color.red, ship.shipSprite.color);
        Assert.NotEqual(Quaternion.identity, Camera.main.transform.localRotation);
        Engine.Run(0.2f);
        Assert.Equal(Color.white, ship.thrusterSprite.color);

        GameObject bubble = Spawn(Find<BubbleSpawner>().Bubbles, 0, 0);
        // Half a unit below a bubble at the origin the ship overlaps it, so one step pops it: the
        // pop effect moves to the bubble's spot and plays, and the bubble is destroyed.
        ship.transform.position = new Vector3(0, -0.5f);
        Engine.Step();
        Assert.Equal(Vector3.zero, ship.bubblePop.transform.position);
        Assert.True(ship.bubblePop.isPlaying);
        Assert.DoesNotContain(bubble.GetComponent<BubbleCode>(), Object.FindObjectsOfType<BubbleCode>());
    }

    [Fact]
    public void FloatingTextsTakeTurnsAndFade()
    {
        Engine.Step();
        foreach (int worth in new[] { 6, -5, 4, 2 })
        {
            // The fourth text lands back in slot 0 while slot 1 still shows the second; positive
            // worth gets a plus sign and the ship's blue, negative worth shows red.
            ship.PrepBubble(worth);
        }
        Text first = ship.bubbleUI[0].transform.FindChild("Text").GetComponent<Text>();
        Text second = ship.bubbleUI[1].transform.FindChild("Text").GetComponent<Text>();
        Assert.Equal("+2", first.text);
        Assert.Equal(ship.blue, first.color);
        Assert.Equal("-5", second.text);
        Assert.Equal(Color.red, second.color);
        Engine.Run(0.5f);
        Assert.InRange(ship.bubbleUI[1].alpha, 0.4f, 0.6f);
        Engine.Run(0.6f);
        Assert.All(ship.bubbleUI, ui => Assert.False(ui.gameObject.activeSelf));
    }

    [Fact]
    public void PickupShowsItsWeaponAndGivesThePlayerTheOneShowing()
    {
        Weapon_Pickup[] pickups = Object.FindObjectsOfType<Weapon_Pickup>();
        // The pickups are taken in the order FindObjectsOfType returns them: the first shows
        // weapon 1 in its colour, and the second cycles.
        Weapon_Pickup sucker = pickups[0], randomer = pickups[1];
        Engine.Step();
        Assert.Equal(sucker.wepColour[1], sucker.innerSprite.color);
        Assert.Same(ship.weaponSprite[1], sucker.icon.sprite);
        int shown = System.Array.IndexOf(ship.weaponSprite, randomer.icon.sprite);
        Engine.Run(1.5f);
        // After 1.5 seconds the cycling pickup shows the next of three weapons, wrapping round, so
        // one that showed 2 now shows 0.
        Assert.Same(ship.weaponSprite[(shown + 1) % 3], randomer.icon.sprite);
        Assert.Equal(randomer.wepColour[(shown + 1) % 3], randomer.innerSprite.color);

        Find<Enemy>().transform.position = randomer.transform.position;
        Engine.Step();
        Assert.True(randomer.gameObject.activeSelf);
        ship.transform.position = randomer.transform.position;
        Engine.Step();
        Assert.False(randomer.gameObject.activeSelf);
        // The socket canvas must stay hidden at 0.5 seconds and show by 1.1, with the camera
        // zoomed to size 1.5; choosing socket 0 then mounts an object named after the weapon shown
        // when the pickup was taken.
        Engine.Run(0.5f);
        Assert.False(ship.socketCanvas.activeSelf);
        Engine.Run(0.6f);
        Assert.Equal(1.5f, Camera.main.orthographicSize);
        Assert.True(ship.socketCanvas.activeSelf);
        ship.SelectSocket(0);
        Assert.Equal(ship.weaponSprite[(shown + 1) % 3].name, ship.socket[0].GetChild(0).gameObject.name);
    }

    [Fact]
    public void SocketChoiceMountsTheWeaponAndZoomsBackOut()
    {
        // Mount passes red, so the socket button takes that colour; the canvas hides, and a second
        // later the camera is back at size 5.
        GameObject weapon = Mount(1, 2);
        Image button = ship.canvasSocket[2].GetComponent<Image>();
        Image icon = ship.canvasSocket[2].transform.FindChild("Wep").GetComponent<Image>();
        Assert.Equal("Sucker", weapon.name);
        Assert.True(weapon.activeInHierarchy);
        Assert.Equal(ship.socket[2].position, weapon.transform.position);
        Assert.Same(ship.weaponSprite[1], icon.sprite);
        Assert.True(icon.enabled);
        Assert.Equal(Color.red, button.color);
        Assert.False(ship.socketCanvas.activeSelf);
        Engine.Run(1);
        Assert.Equal(5, Camera.main.orthographicSize);
    }

    [Fact]
    public void StartReadsLinesAndClicksOnlyAShownCanvas()
    {
        Assert.True(Program.Parse("0.5 Horizontal=-1 Space click=2", out float seconds, out Dictionary<string, float> axes, out List<KeyCode> keys, out int click));
        Assert.Equal((0.5f, -1f, KeyCode.Space, 2), (seconds, axes["Horizontal"], keys[0], click));
        // Rejected lines are a bare word, a word not taken as a key, an axis name not accepted,
        // and click 3 where 2 passes.
        Assert.All(new[] { "x", "1 Jump", "1 Speed=2", "1 click=3" }, line => Assert.False(Program.Parse(line, out _, out _, out _, out _)));
        // Clicking socket 0 before any canvas shows must mount nothing, and the axes set for the
        // play must be back at 0 afterwards.
        Program.Play(ship, 0.1f, axes, keys, 0);
        Assert.Equal(0, ship.socket[0].childCount);
        Assert.Equal(0, Input.GetAxis("Horizontal"));
    }
}
