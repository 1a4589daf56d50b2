using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The numbered on-screen buttons. PressButton is raised once a frame for each button held down,
/// UpButton once when it is let go.
/// </summary>
public class ButtonEvent : MonoBehaviour {

    public delegate void OnButton(int num);
    public event OnButton PressButton;
    public event OnButton UpButton;

    private List<int> held = new List<int>();

    public void ButtonDown(int num)
    {
        if (!held.Contains(num))
        {
            held.Add(num);
        }
    }

    public void ButtonUp(int num)
    {
        held.Remove(num);
        if (UpButton != null)
        {
            UpButton(num);
        }
    }

    void Update()
    {
        foreach (int num in held.ToArray())
        {
            if (PressButton != null)
            {
                PressButton(num);
            }
        }
    }
}
