/*
 * Drives the level scene through scripted key input and frame waits, then checks how it behaves.
 * The areas covered are loading in place of the menu, the rig's forward flight with the ship
 * chasing the reticle, braking against a meter, player and turret shots, crashing and respawning,
 * the end sequence, and three ways back to the title. Every test starts with ToLevel, which goes
 * through the title screen first. Level and Rig are getters, evaluated on every access, so after a
 * respawn or a return to the title they show whatever the game manager holds at that moment.
 * Children collects spawned clones by name, and RunUntilLogged advances frames until a log line
 * appears.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using Xunit;

public class LevelTests : World
{
    /// <summary>
    /// Not cached: a test that keeps reading Level after a crash sees the respawned level, not the
    /// destroyed one.
    /// </summary>
    static LevelController Level { get { return GameManager.Instance.levelController; } }
    static arwingCamera Rig { get { return Level.arwingCam; } }

    /// <summary>
    /// Play on the title; the level runs from the next frame.
    /// </summary>
    void ToLevel()
    {
        ToTitle();
        // The highlight starts on Play, as MenuTests checks, so Return on the title starts the
        // level.
        Run("Return");
    }

    /// <summary>
    /// Only direct children are scanned, and names must match exactly, so spawned prefabs are
    /// looked up with the "(Clone)" suffix Unity appends on instantiation.
    /// </summary>
    static List<Transform> Children(Transform parent, string name)
    {
        List<Transform> found = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
            if (parent.GetChild(i).name == name)
                found.Add(parent.GetChild(i));
        return found;
    }

    void RunUntilLogged(string line)
    {
        // Advances one frame at a time for at most 900 frames, stopping as soon as the line is
        // logged; if it never appears, the Assert.Contains below fails rather than the loop
        // running on.
        for (int i = 0; i < 900 && !Logs.Contains(line); i++)
            Run("wait 1");
        Assert.Contains(line, Logs);
    }

    /// <summary>
    /// The title state shared by the end, Escape and controller exit tests. The object named by
    /// GameManager.STAR_FOX is gone, the menu is loaded with its title panel active and navigation
    /// on, the team logo is fully transparent, and canQuit is off again.
    /// </summary>
    static void AssertOnTitle()
    {
        Assert.Null(Find(GameManager.STAR_FOX));
        Assert.NotNull(Find("Menu"));
        Assert.True(Find("TitleScreen").activeSelf);
        Assert.True(GameManager.Instance.controller.nav.canUse);
        Assert.Equal(0, GameManager.Instance.controller.teamLogo.color.a);
        Assert.False(GameManager.Instance.canQuit);
    }

    [Fact]
    public void PlayLoadsTheLevelInPlaceOfTheMenu()
    {
        ToLevel();
        Assert.Null(Find("Menu"));
        Assert.NotNull(Find(GameManager.STAR_FOX));
        Assert.True(GameManager.Instance.canQuit);
        // The level's song must be playing and looping as soon as the level is up.
        AudioSource music = SoundManager.Instance.GetSource("SpaceAdventure");
        Assert.True(music.isPlaying && music.loop);
    }

    [Fact]
    public void RigFliesForwardAndTheShipFollowsTheReticle()
    {
        ToLevel();
        float z = Rig.transform.position.z;
        Run("wait 30");
        // The rig moves forwardSpeed per unit of time with no easing, so 30 frames should add 30 ×
        // forwardSpeed × Host.Step on z, checked to two decimals; for example, a speed of 100 and
        // a step of 0.02 gives 60 units.
        Assert.Equal(z + 30 * Rig.forwardSpeed * Host.Step, Rig.transform.position.z, 2);

        Transform ship = Level.shipObject.transform;
        // The ship holds a fixed 20 units ahead of the rig on z.
        Assert.Equal(20, ship.position.z - Rig.transform.position.z, 2);
        PlayerCrosshair reticle = ship.GetComponent<arwingScript>().crosshair;
        // Holding D for 10 frames pushes the reticle past x = 10, and the ship follows it to the
        // right, turning so that rotation.y is positive.
        Run("D 10");
        Assert.True(reticle.transform.position.x > 10);
        Assert.True(ship.position.x > 5 && ship.rotation.y > 0);
        // The on-screen crosshair sits at the screen projection of the reticle's child marker,
        // matched to one decimal on each axis.
        Vector3 screen = Rig.cam.WorldToScreenPoint(reticle.childCrosshair.position);
        Assert.Equal(screen.x, Level.guiCrosshair.position.x, 1);
        Assert.Equal(screen.y, Level.guiCrosshair.position.y, 1);

        Run("D 150");
        // A long hold must clamp the reticle at the right edge of the camera view: viewport x runs
        // from 0 to 1 across the screen, and here it ends between 0.99 and 1.001.
        Assert.InRange(Rig.cam.WorldToViewportPoint(reticle.transform.position).x, 0.99f, 1.001f);
    }

    [Fact]
    public void ARigWithoutALevelControllerStillSpawnsTheShip()
    {
        Boot();
        Run("wait 1");
        // A rig added after boot, with no level loaded, still creates its player ship on the next
        // frame; the camera is assigned before that frame runs.
        arwingCamera rig = new GameObject("Rig").AddComponent<arwingCamera>();
        rig.cam = rig.gameObject.AddComponent<Camera>();
        Run("wait 1");
        Assert.NotNull(rig.player);
    }

    [Fact]
    public void BrakeSlowsTheRigWhileTheMeterLasts()
    {
        ToLevel();
        Run("Z 10");
        // Holding Z pins the rig's z velocity to min, and the meter drains by timeUse each frame
        // from timeLimit; for example, a limit of 5 and a use of 0.05 leaves 4.5 after these 10
        // frames.
        Assert.Equal(Rig.min, Rig.rigidBody.velocity.z);
        Assert.Equal(Rig.timeLimit - 10 * Rig.timeUse, Level.guiSlider.value, 3);

        // Holding Z for 200 more frames empties the meter to 0. Once released, the speed is back
        // at 100 within 20 frames, and the meter then refills by timeCharge per frame, measured
        // over a 10-frame window.
        Run("Z 200");
        Assert.Equal(0, Level.guiSlider.value);
        Run("wait 20");
        Assert.Equal(100, Rig.forwardSpeed);
        float meter = Level.guiSlider.value;
        Run("wait 10");
        Assert.Equal(meter + 10 * Rig.timeCharge, Level.guiSlider.value, 4);
    }

    [Fact]
    public void EachPressFiresOneBulletTowardTheReticle()
    {
        ToLevel();
        // Holding Space for five frames spawns a single bullet under the level controller: firing
        // is per press, not per held frame.
        Run("Space 5");
        List<Transform> bullets = Children(Level.transform, "Bullet(Clone)");
        Assert.Single(bullets);
        // The rig's velocity is subtracted first, so what remains is the bullet's own speed, which
        // must equal the ship's bulletScript velocity and point up and forward toward the reticle.
        Vector3 own = bullets[0].GetComponent<Rigidbody>().velocity - Rig.rigidBody.velocity;
        Assert.Equal(Level.shipObject.GetComponent<bulletScript>().velocity, own.magnitude, 3);
        Assert.True(own.y > 0 && own.z > 0);
        Assert.True(SoundManager.Instance.GetSource("EnergyRifle_Impact1").isPlaying);

        // A new press fires again, giving a second bullet.
        Run("Space");
        Assert.Equal(2, Children(Level.transform, "Bullet(Clone)").Count);
    }

    [Fact]
    public void TurretsInRangeFireOncePerWaitTime()
    {
        ToLevel();
        // On the first frame of the level, two turrets are in range and each has already fired
        // once.
        List<Transform> shots = Children(Level.transform, "TurretBullet(Clone)");
        Assert.Equal(2, shots.Count);
        Vector3 aim = Level.shipObject.transform.position - shots[0].position;
        // Each shot travels at 200 along the line from the shot to the ship, so subtracting that
        // aimed velocity leaves a zero vector to the nearest whole unit.
        Assert.Equal(0, (shots[0].GetComponent<Rigidbody>().velocity - aim / aim.magnitude * 200).magnitude, 0);

        TurretControl[] turrets = Level.level.GetComponentsInChildren<TurretControl>();
        // Moving the second turret far away leaves one turret in range: the count holds at 2
        // through 40 frames and reaches 3 within the next 10, which bounds that turret's wait
        // time.
        turrets[1].transform.position = new Vector3(0, 0, 5000);
        Run("wait 40");
        Assert.Equal(2, Children(Level.transform, "TurretBullet(Clone)").Count);
        Run("wait 10");
        Assert.Equal(3, Children(Level.transform, "TurretBullet(Clone)").Count);
    }

    [Fact]
    public void CrashExplodesStopsAndRespawns()
    {
        ToLevel();
        Vector3 start = Rig.transform.localPosition;
        GameObject level = Level.level, ship = Rig.player;
        // Steering right for 15 frames sends the ship into the object named Hazard.
        Run("D 15");
        RunUntilLogged("Player hit Hazard");
        Assert.True(Level.playerHit);
        // The hit destroys the ship, spawns the explosion under the rig at the rig's position, and
        // freezes the rig in place.
        Assert.True(ship == null && Rig.player == null);
        Transform explosion = Children(Rig.transform, "Simple(Clone)")[0];
        Assert.Equal(Rig.transform.position, explosion.position);
        Vector3 stopped = Rig.transform.position;
        Run("wait 1");
        Assert.Equal(stopped, Rig.transform.position);

        // A second PlayerShip-tagged collider placed on the hazard while the hit is pending is
        // refused: it logs the already-registered message and no second explosion appears.
        GameObject probe = new GameObject("Probe");
        probe.tag = "PlayerShip";
        probe.AddComponent<SphereCollider>();
        probe.transform.position = Find("Hazard").transform.position;
        Run("wait 1");
        Assert.Contains("Already registered a hit!", Logs);
        Assert.Single(Children(Rig.transform, "Simple(Clone)"));
        Object.Destroy(probe);

        // After 90 frames the hit flag is cleared and the old level object is destroyed, with a
        // fresh "Level(Clone)" in its place. A new ship exists, the rig updates again, and its
        // local z is back within 5 units of the start.
        Run("wait 90");
        Assert.False(Level.playerHit);
        Assert.True(level == null && Level.level != null && Level.level.name == "Level(Clone)");
        Assert.NotNull(Rig.player);
        Assert.True(Rig.CanUpdate);
        Assert.True(Rig.transform.localPosition.z < start.z + 5);
    }

    [Fact]
    public void TheEndShowsItsTextThenReturnsToTheTitle()
    {
        ToLevel();
        // With no input at all, the ship flies on until it reaches the End trigger, which sets the
        // end message.
        RunUntilLogged("Player hit End");
        Assert.Equal("It Has Come To This.", Level.endMessage.text);
        // The level is still up 290 frames later; within 12 more frames the title is back and the
        // song has stopped, though its source still exists.
        Run("wait 290");
        Assert.NotNull(Find(GameManager.STAR_FOX));
        Run("wait 12");
        AssertOnTitle();
        Assert.False(SoundManager.Instance.GetSource("SpaceAdventure").isPlaying);
    }

    [Fact]
    public void EscapeReturnsToTheTitle()
    {
        ToLevel();
        // Escape returns to the title within one frame, and the song's source is removed outright,
        // so GetSource gives null.
        Run("Escape", "wait 1");
        AssertOnTitle();
        Assert.Null(SoundManager.Instance.GetSource("SpaceAdventure"));
    }

    [Fact]
    public void ControllerTriggerWithSelectReturnsToTheTitle()
    {
        // With a pad attached before the level starts, player 1 binds to it. Tab alone leaves the
        // level running, and only X together with Tab returns to the title.
        InputManager.AttachDevice(new UnityInputDevice(new PadProfile()));
        ToLevel();
        Assert.Equal("Pad", ControlsManager.Instance.player1.DeviceName);
        Run("Tab");
        Assert.NotNull(Find(GameManager.STAR_FOX));
        Run("X Tab", "wait 1");
        AssertOnTitle();
    }
}
