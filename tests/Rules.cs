/*
 * Runs xUnit checks on edge cases in a fresh Sandbox scene, which the SandboxTest constructor
 * builds before each test. The cases are sparse or missing save files, save listing, tools placed
 * on static ground, dynamite buttons, the gravity gun with no target, sitting with no seat, and ad
 * timing.
 */
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on.
/// </summary>
public class Rules : SandboxTest
{
    [Fact]
    public void Load_skips_a_missing_file_and_reads_missing_attributes_as_zero()
    {
        SaveAndLoad saver = Get<SaveAndLoad>("Managers");
        // The missing file must be skipped without throwing, or the rest of the test never runs.
        saver.Load("none.xml");
        // Only Py is set and Nothing is an unknown tag, so every other attribute must read as
        // zero.
        File.WriteAllText("Assets/SavePc/old.xml", "<Sandbox><Cube Py=\"4\"><Thruster /></Cube><Nothing /></Sandbox>");
        saver.Load("old.xml");
        Assert.Equal(3, Engine.objects.Count(g => g.name == "Cube"));
        // Last picks the cube this load created, not one already in the scene.
        Rigidbody cube = Engine.objects.Last(g => g.name == "Cube").GetComponent<Rigidbody>();
        Near(new Vector3(0, 4, 0), cube.position);
        Assert.False(cube.useGravity);
        Assert.Equal(0, cube.transform.GetComponentsInChildren<Thruster>().Single().push_button);
    }

    [Fact]
    public void Saves_list_shows_xml_files_by_the_name_before_the_first_dot()
    {
        File.WriteAllText("Assets/SavePc/notes", "");
        // Single fails if the extensionless file or the unparsable damaged.xml yields a button.
        File.WriteAllText("Assets/SavePc/damaged.xml", "<Sandbox><Cube");
        // The list shows "my", the part before the first dot.
        Get<SaveAndLoad>("Managers").Save("my.house");
        Get<SavesList>("Managers").GetListSaves();
        Frames(1);
        Assert.Equal("my", Object.FindObjectsOfType<LoadButton>().Single().save_name);
    }

    [Fact]
    public void Thruster_and_hover_ball_on_a_static_object_do_nothing()
    {
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        Get<Parameter>("Managers").SetThusterPush(1);
        // Pitching the camera makes the tool gun hit Ground, as the next assert checks.
        Axis("Mouse Y", -2, 60);
        Frames(30);
        GameObject thruster = Place(Engine.prefabs["Thruster"]);
        Assert.Same(Find("Ground").transform, thruster.transform.parent);
        // Button 1 matches the push button set above.
        Press(1, 5);
        Assert.False(Get<ParticleSystem>("Fire").isPlaying);
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Cube").velocity);
        Place(Engine.prefabs["HoverBall"]);
        Frames(3);
        // The console is restored before asserting, so a failed assert cannot leave it redirected.
        System.Console.SetOut(console);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void Dynamite_waits_for_its_own_button()
    {
        Get<Parameter>("Managers").SetDynamiteButton(5);
        GameObject dynamite = Place(Engine.prefabs["Dynamite"]);
        // Button 6 is not the dynamite's button 5, and Unity's bool check fails once the object is
        // destroyed.
        Press(6, 1);
        Frames(100);
        Assert.True(dynamite);
    }

    [Fact]
    public void Gravity_gun_with_nothing_held_or_aimed_at()
    {
        RightPanel panel = Get<RightPanel>("Managers");
        // With nothing held, freezing must leave the cube non-kinematic.
        panel.FreezeDown();
        Assert.False(Get<Rigidbody>("Cube").isKinematic);
        Axis("Mouse X", 6, 30);
        Frames(30);
        panel.FireDown();
        Frames(1);
        Assert.True(Get<GraviPushka>("Camera").nullObject);
        Assert.False(Find("HoldButtons").activeSelf);
    }

    [Fact]
    public void SitDown_with_no_seat_changes_nothing()
    {
        // Destroy takes effect at frame end, hence the frame before SitDown.
        Object.Destroy(Find("Chair"));
        Object.Destroy(Find("Car"));
        Frames(1);
        Get<SitdownHelper>("Managers").SitDown();
        Assert.False(Get<SitdownHelper>("Managers").sit);
        Assert.True(Find("Player").activeSelf);
    }

    [Fact]
    public void First_ad_waits_the_interval_with_first_start_wait()
    {
        PlayerPrefs.DeleteAll();
        Application.LoadLevel("Sandbox");
        // This is set before the first frame of the reloaded scene, so the first call is blocked
        // and one ad shows after 1510 frames.
        Get<Relakma>("Managers").first_start_wait = true;
        Frames(1);
        int shown = Appodeal.shown;
        Get<Relakma>("Managers").ShowInterstitial();
        Assert.Equal(shown, Appodeal.shown);
        Frames(1510);
        Get<Relakma>("Managers").ShowInterstitial();
        Assert.Equal(shown + 1, Appodeal.shown);
    }
}
