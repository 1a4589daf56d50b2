/*
 * Exercises the game's features end to end: each test finds scripts and objects by name, feeds
 * input axes, button presses and pointer events, runs frames of a fixed 0.02 s, and checks
 * positions, angles, velocities, UI text, saved files and counters. Most expected numbers come
 * from that frame length, such as a per-frame velocity step times the number of frames. The
 * settings test relies on PlayerPrefs outliving a level load. The ad test counts from a baseline
 * because Appodeal.shown is static.
 */
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

/// <summary>
/// One test for each job of the game (the README lists them).
/// </summary>
public class Jobs : SandboxTest
{
    /// <summary>
    /// 0.577 is tan 30°: once the camera has turned 30°, walking forward moves along that heading
    /// rather than along z.
    /// </summary>
    [Fact]
    public void Walk_and_look_follow_the_camera_heading()
    {
        Axis("Mouse X", 1, 30);
        Frames(30);
        Assert.Equal(30, Find("Camera").transform.eulerAngles.y, 0.5f);
        Vector3 start = Find("Player").transform.position;
        Axis("Vertical", 1, 30);
        Vector3 moved = Find("Player").transform.position - start;
        Assert.True(moved.magnitude > 2);
        Assert.Equal(0.577f, moved.x / moved.z, 0.02f);
        Frames(10);
        // With the body turned to 90°, an x/z ratio of −1.732 fits a heading of 120°, the camera's
        // 30° added to the body's 90°.
        Find("Player").transform.rotation = Quaternion.Euler(0, 90, 0);
        start = Find("Player").transform.position;
        Axis("Vertical", 1, 30);
        moved = Find("Player").transform.position - start;
        Assert.Equal(-1.732f, moved.x / moved.z, 0.05f);
    }

    [Fact]
    public void Jump_fly_and_ragdoll()
    {
        Transform player = Find("Player").transform;
        Get<PlayerControllerRigidbody>("Player").Jump();
        Frames(10);
        Assert.True(player.position.y > 1.5f);
        // Sixty frames (1.2 s) give the jump time to end before flying starts.
        Frames(60);
        Get<PlayerControllerRigidbody>("Player").Fly();
        // A trigger capsule is no longer pushed out of static colliders by Physics.Step, so a
        // flying player can pass through them.
        Assert.True(Get<CapsuleCollider>("Player").isTrigger);
        float ground = player.position.y;
        // Held pitch and forward input must lift the flying player more than 0.4 above where it
        // stood.
        Axis("Mouse Y", 1, 30);
        Axis("Vertical", 1, 30);
        Assert.True(player.position.y > ground + 0.4f);
        Get<PlayerControllerRigidbody>("Player").Ragdoll();
        Assert.False(Get<Rigidbody>("Player").freezeRotation);
    }

    /// <summary>
    /// Makes the same 30° check as the walk test, but in this scene the player's body itself turns.
    /// </summary>
    [Fact]
    public void The_other_controller_turns_the_body_and_walks()
    {
        Sandbox.Start("PlayerControllerRigidbody1");
        Axis("Mouse X", 1, 30);
        Frames(30);
        Transform player = Find("Player").transform;
        Assert.Equal(30, player.eulerAngles.y, 0.5f);
        Vector3 start = player.position;
        Axis("Vertical", 1, 30);
        Vector3 moved = player.position - start;
        Assert.Equal(0.577f, moved.x / moved.z, 0.02f);
    }

    [Fact]
    public void On_screen_controls_move_look_and_drive()
    {
        PlatformManager platform = Get<PlatformManager>("Managers");
        platform.control = PlatformManager.Control.Mobile;
        Get<Joystick>("Joystick").OnDrag(new PointerEventData { position = new Vector2(0, 5) });
        Frames(20);
        Assert.True(Find("Player").transform.position.z > 1);
        // OnEndDrag gets null, so it must not read its event data.
        Get<Joystick>("Joystick").OnEndDrag(null);
        Get<TouchPad>("TouchPad").OnDrag(new PointerEventData { delta = new Vector2(30, 0) });
        Frames(1);
        Assert.True(Find("Camera").transform.eulerAngles.y > 1);
        Frames(20);
        // Twenty frames after the single touch-pad drag, Rotation() is back to zero, so the view
        // stops turning once drags stop.
        Assert.Equal(Vector2.zero, platform.Rotation());
        Get<SitdownHelper>("Managers").SitDown();
        // Needs no frame: Move(false) returns the dragged car-pad position (−1, 0) at once.
        Get<CarControl>("CarControls").OnDrag(new PointerEventData { position = new Vector2(-1, 0) });
        Assert.Equal(new Vector2(-1, 0), platform.Move(false));
    }

    [Fact]
    public void Thruster_pushes_and_pulls_while_its_button_is_held()
    {
        Get<Parameter>("Managers").SetThusterPush(1);
        Get<Parameter>("Managers").SetThusterPull(2);
        GameObject thruster = Place(Engine.prefabs["Thruster"]);
        // The thruster is placed on the cube, so the body it pushes is found by looking up its
        // parents.
        Rigidbody cube = thruster.transform.GetComponentInParent<Rigidbody>();
        thruster.SetActive(false);
        thruster.SetActive(true);
        Get<ButtonEvent>("Managers").ButtonDown(1);
        Frames(10);
        // The fire effect runs only while the push button is held, and stops on release with no
        // frame in between.
        Assert.True(Get<ParticleSystem>("Fire").isPlaying);
        Get<ButtonEvent>("Managers").ButtonUp(1);
        Assert.False(Get<ParticleSystem>("Fire").isPlaying);
        // 20 × 0.02 × 10 = 4 fits a gain of 0.4 along z per held frame, which is what
        // ForceMode.Force gives for a force of 20 on a mass of 1 over 0.02 s.
        Assert.Equal(20 * 0.02f * 10, cube.velocity.z, 0.01f);
        Press(2, 5);
        // Five frames of pull each take 0.4 off the 4, leaving 2.
        Assert.Equal(20 * 0.02f * 5, cube.velocity.z, 0.01f);
    }

    [Fact]
    public void HoverBall_buttons_move_the_height_it_holds_away_from_the_centre()
    {
        Get<Parameter>("Managers").SetHoverUp(3);
        Get<Parameter>("Managers").SetHoverDown(4);
        Get<Parameter>("Managers").SetHoverValue(50);
        GameObject ball = Place(Engine.prefabs["HoverBall"]);
        HoverBall hover = ball.GetComponent<HoverBall>();
        // The ball lands at x 10, the same x as the (10, 1.6, 4) point where the other tools are
        // placed.
        Assert.Equal(10, ball.transform.position.x);
        ball.SetActive(false);
        ball.SetActive(true);
        float height = hover.height;
        // One frame on button 3 raises the held height by exactly 1.
        Press(3, 1);
        Assert.Equal(height + 1, hover.height, 0.001f);
        Frames(3);
        Assert.Equal(hover.height, ball.transform.position.y, 0.61f);
        // Two frames on button 4 take 2 off, leaving the starting height minus 1; the ball must
        // then settle within 0.61 of it.
        Press(4, 2);
        Frames(5);
        Assert.Equal(height - 1, hover.height, 0.001f);
        Assert.Equal(hover.height, ball.transform.position.y, 0.61f);
    }

    [Fact]
    public void Dynamite_explodes_after_its_time_and_pushes_bodies()
    {
        Get<Parameter>("Managers").SetDynamiteButton(5);
        GameObject dynamite = Place(Engine.prefabs["Dynamite"]);
        Frames(20);
        dynamite.SetActive(false);
        dynamite.SetActive(true);
        Press(5, 1);
        // The dynamite still exists 45 frames (0.9 s) after the press and is gone 10 frames (0.2
        // s) later, so its fuse ends between those two times.
        Frames(45);
        Assert.True(dynamite);
        Frames(10);
        Assert.False(dynamite);
        Assert.Contains(Engine.objects, g => g.name == "Explosion(Clone)");
        // The explosion must reach the cube and give it more than 1 of velocity along z.
        Assert.True(Find("Cube").GetComponent<Rigidbody>().velocity.z > 1);
    }

    [Fact]
    public void ToolGun_welds_the_tool_with_the_parameter_settings()
    {
        Parameter parameter = Get<Parameter>("Managers");
        parameter.SetThusterPush(1);
        parameter.SetThusterPull(2);
        parameter.SetThusterValue(35);
        // The force setting is shown on the ThrusterForce label as plain text.
        Assert.Equal("35", Get<Text>("ThrusterForce").text);
        GameObject placed = Place(Engine.prefabs["Thruster"]);
        Thruster thruster = placed.GetComponent<Thruster>();
        // The placed copy keeps the prefab's name with no "(Clone)" suffix, is parented to the
        // cube, and sits at (10, 1.6, 4).
        Assert.Equal("Thruster", placed.name);
        Assert.Same(Find("Cube").transform, placed.transform.parent);
        Near(new Vector3(10, 1.6f, 4), placed.transform.position);
        // The buttons and force are copied from Parameter at the moment the thruster is placed.
        Assert.Equal(new[] { 1, 2 }, new[] { thruster.push_button, thruster.pull_button });
        Assert.Equal(35, thruster.force);
    }

    [Fact]
    public void Gravity_gun_grabs_carries_rotates_freezes_and_drops()
    {
        RightPanel panel = Get<RightPanel>("Managers");
        Rigidbody cube = Get<Rigidbody>("Cube");
        panel.FireDown();
        Frames(1);
        Assert.True(Find("HoldButtons").activeSelf);
        Assert.False(cube.useGravity);
        // One frame after the grab, the cube hangs at (10, 1.6, 4) with its gravity off.
        Near(new Vector3(10, 1.6f, 4), cube.position);
        panel.PlusDown();
        Frames(10);
        panel.PlusUp();
        // Ten frames of Plus move the cube from z 4 to z 5, which is 0.1 per frame.
        Assert.Equal(5, cube.position.z, 0.01f);
        panel.RotateDown();
        Axis("Mouse X", 10, 3);
        // Mouse X of 10 for 3 frames turns the cube by −30°, read back as 330°, while the camera
        // stays at 0°: while rotating, the mouse turns the held cube instead of the view.
        Assert.Equal(330, cube.transform.eulerAngles.y, 0.5f);
        Assert.Equal(0, Find("Camera").transform.eulerAngles.y, 0.01f);
        panel.FreezeDown();
        Frames(10);
        Assert.True(cube.isKinematic);
        // Freezing leaves the cube kinematic where it hangs, hides the hold buttons and gives
        // rotation back to the player.
        Near(new Vector3(10, 1.6f, 5), cube.position);
        Assert.False(Find("HoldButtons").activeSelf);
        Assert.True(Get<PlayerControllerRigidbody>("Player").rotate);
        // Physics.Step skips kinematic bodies, so this flag is cleared first; the first FireDown
        // grabs the cube again and the second lets it go.
        cube.isKinematic = false;
        panel.FireDown();
        panel.FireDown();
        Frames(30);
        Assert.True(cube.useGravity);
        // Thirty frames later the cube has fallen back to rest at y 1.
        Assert.Equal(1, cube.position.y, 0.01f);
    }

    [Fact]
    public void Seats_show_the_button_and_sit_in_the_nearest()
    {
        // Forty frames of sideways walking bring the player near a seat, which shows the
        // SitButton.
        Axis("Horizontal", 1, 40);
        Frames(1);
        Assert.True(Find("SitButton").activeSelf);
        SitdownHelper sitdown = Get<SitdownHelper>("Managers");
        sitdown.SitDown();
        Frames(1);
        Assert.False(Find("Player").activeSelf);
        Assert.True(Find("CarCamera").activeSelf);
        // The car camera sits 3 up and 6 back from the car.
        Near(Find("Car").transform.position + new Vector3(0, 3, -6), Find("CarCamera").transform.position);
        Assert.True(Get<CarAudio>("Car").isPlaying);
        Assert.True(Find("CarControls").activeSelf);
        Assert.False(Find("PlayerControls").activeSelf);
        // A second SitDown leaves the car and reverses the player, camera, sound and controls
        // switches.
        sitdown.SitDown();
        Assert.True(Find("Player").activeSelf);
        Assert.False(Find("CarCamera").activeSelf);
        Assert.False(Get<CarAudio>("Car").isPlaying);
        Assert.True(Find("PlayerControls").activeSelf);
        // From (7, 1, 0), the chair is the nearer seat, so SitDown picks it over the car.
        Find("Player").transform.position = new Vector3(7, 1, 0);
        sitdown.SitDown();
        Assert.True(Find("ChairCamera").activeSelf);
        Assert.True(Get<Sitdown>("Chair").sit);
        // Switching the chair off while seated brings back the player and its controls.
        Find("Chair").SetActive(false);
        Assert.True(Find("Player").activeSelf);
        Assert.True(Find("PlayerControls").activeSelf);
    }

    [Fact]
    public void Save_writes_the_scene_and_the_level_preference_loads_it()
    {
        Get<Parameter>("Managers").SetThusterPush(7);
        Place(Engine.prefabs["Thruster"]);
        Get<SaveAndLoad>("Managers").Save("house");
        string xml = File.ReadAllText("Assets/SavePc/house.xml");
        Assert.StartsWith("<Sandbox>", xml);
        // The stored Px/Py/Pz differ from the world point (10, 1.6, 4) checked after loading, and
        // Push_B keeps push button 7.
        Assert.Contains("<Thruster Px=\"0\" Py=\"0.6\" Pz=\"-1\" Rx=\"0\" Ry=\"0\" Rz=\"0\" Push_B=\"7\"", xml);
        // The Level preference names the save file that loading Sandbox reads.
        PlayerPrefs.SetString("Level", "house.xml");
        Application.LoadLevel("Sandbox");
        Assert.Equal(4, Engine.objects.Count(g => g.name == "Cube"));
        Thruster loaded = Object.FindObjectsOfType<Thruster>().Single();
        Assert.Equal(7, loaded.push_button);
        Near(new Vector3(10, 1.6f, 4), loaded.transform.position);
    }

    [Fact]
    public void Saves_list_loads_or_deletes_each_save()
    {
        SaveAndLoad saver = Get<SaveAndLoad>("Managers");
        saver.Save("one");
        Place(Engine.prefabs["Thruster"]);
        saver.Save("two");
        Get<SavesList>("Managers").GetListSaves();
        // One frame after GetListSaves there is one button per save file, labelled with its name
        // and placed under Saves.
        Frames(1);
        LoadButton[] buttons = Object.FindObjectsOfType<LoadButton>().OrderBy(b => b.save_name).ToArray();
        Assert.Equal(new[] { "one", "two" }, buttons.Select(b => b.GetComponent<Text>().text));
        Assert.Same(Find("Saves").transform, buttons[0].transform.parent);
        buttons[0].Delete();
        // Delete removes the file and, after a frame, its button.
        Frames(1);
        Assert.False(File.Exists("Assets/SavePc/one.xml"));
        Assert.Equal("two", Object.FindObjectsOfType<LoadButton>().Single().save_name);
        // Load stores the file name with ".xml" as the Level preference; afterwards exactly one
        // Thruster exists, the one saved in "two".
        Object.FindObjectsOfType<LoadButton>().Single().Load();
        Assert.Equal("two.xml", PlayerPrefs.GetString("Level"));
        Assert.Single(Object.FindObjectsOfType<Thruster>());
    }

    [Fact]
    public void Settings_keep_quality_and_sensitivity()
    {
        // The slider starts at 0, so setting 40 is a change and raises onValueChanged, which fills
        // the label.
        Get<Slider>("Slider").value = 40;
        Assert.Equal("40", Get<Text>("SensitivityValue").text);
        Application.LoadLevel("Sandbox");
        Frames(1);
        // camSpeed is still 40 after Sandbox is loaded again, so the sensitivity outlives the
        // level load.
        Assert.Equal(40, Get<PlayerControllerRigidbody>("Player").camSpeed);
        Get<DropDownMy>("Dropdown").SetNumber(2);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        // The defaults are quality 4, labelled "Beautiful", and sensitivity 10, written both to
        // PlayerPrefs and to the live player.
        Get<SettingsMenu>("Managers").DefaultSettings();
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.Equal("Beautiful", Get<Text>("QualityLabel").text);
        Assert.Equal(10, PlayerPrefs.GetInt("Sensitivity"));
        Assert.Equal(10, Get<PlayerControllerRigidbody>("Player").camSpeed);
    }

    [Fact]
    public void Interstitials_are_spaced_by_the_interval()
    {
        Relakma ads = Get<Relakma>("Managers");
        // Appodeal.shown is static and may already count ads from earlier tests, so only the
        // increase is checked.
        int shown = Appodeal.shown;
        ads.ShowInterstitial();
        Frames(100);
        // Two calls 100 frames (2 s) apart show only one ad; a third call, 1450 frames (29 s)
        // after the second, shows another.
        ads.ShowInterstitial();
        Assert.Equal(shown + 1, Appodeal.shown);
        Frames(1450);
        ads.ShowInterstitial();
        Assert.Equal(shown + 2, Appodeal.shown);
    }
}
