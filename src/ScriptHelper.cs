/*
 * Scene-wide access point: Awake stores this component in Instance so other scripts reach the
 * managers and the button event through it from their Start.
 */
using UnityEngine;

public class ScriptHelper : MonoBehaviour {

    //Static
    public static ScriptHelper Instance { get; private set; }


    public GameManager game_manager;
    public GUIManager gui_manager;
    public PlatformManager platform_manager;
    public Parameter parameter;
    public ButtonEvent button_event;
    public SitdownHelper sitdown_helper;

    void Awake()
    {
        Instance = this;
    }

	void Update () {

	}
}
