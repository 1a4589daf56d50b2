using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene, the preferences and the save folder are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh Sandbox scene, empty preferences and no saves, and drives it by frames
/// and the calls that the UI makes.
/// </summary>
public class SandboxTest
{
    public SandboxTest()
    {
        PlayerPrefs.DeleteAll();
        if (Directory.Exists("Assets/SavePc")) Directory.Delete("Assets/SavePc", true);
        Engine.axes.Clear();
        Sandbox.Start("PlayerControllerRigidbody");
        Frames(1);
    }

    internal static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    internal static GameObject Find(string name)
    {
        return Engine.objects.First(g => g.name == name);
    }

    internal static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    internal static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
    }

    internal static void Axis(string name, float value, int frames)
    {
        Engine.axes[name] = value;
        Frames(frames);
        Engine.axes[name] = 0;
    }

    internal static GameObject Place(GameObject tool)
    {
        Find("Camera").GetComponent<ToolGun>().tool = tool;
        RightPanel panel = Get<RightPanel>("Managers");
        panel.mode = RightPanel.Mode.ToolGun;
        panel.FireDown();
        Frames(1);
        return Engine.objects.Last(g => g.name == tool.name);
    }

    internal static void Press(int button, int frames)
    {
        Get<ButtonEvent>("Managers").ButtonDown(button);
        Frames(frames);
        Get<ButtonEvent>("Managers").ButtonUp(button);
    }
}
