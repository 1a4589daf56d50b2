using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// The scene "Sandbox" and the prefabs, built in code as Unity's editor would hold them.
/// </summary>
public static class Sandbox
{
    /// <summary>Registers the prefabs and the scene, then loads it with the named player script.</summary>
    public static void Start(string player_script)
    {
        // Explosion is made first so that the Dynamite prefab below can point at it.
        GameObject explosion = new GameObject("Explosion");
        explosion.AddComponent<ParticleSystem>();
        // Once taken out of Engine.objects, the prefab gets no frames and Program.Find cannot
        // reach it. It is only copied.
        Engine.AddPrefab(explosion);

        Engine.AddPrefab(Body("Cube", "WeldObject", Vector3.zero));

        GameObject thruster = new GameObject("Thruster");
        thruster.tag = "Thruster";
        // The particle system sits on a child at the thruster's origin. When the prefab is cloned,
        // Engine.Clone points the copy's fire field at the copy's own child.
        GameObject fire = Child("Fire", thruster, Vector3.zero);
        // The tag on the thruster prefab itself is set before registration, so every placed copy
        // carries it.
        thruster.AddComponent<Thruster>().fire = fire.AddComponent<ParticleSystem>();
        Engine.AddPrefab(thruster);

        GameObject hover = new GameObject("HoverBall");
        hover.tag = "HoverBall";
        hover.AddComponent<Rigidbody>();
        // The hover ball prefab has a body and a joint but no collider.
        hover.AddComponent<FixedJoint>();
        hover.AddComponent<HoverBall>();
        Engine.AddPrefab(hover);

        // Dynamite uses a different tag from the welded cube.
        GameObject dynamite = Body("Dynamite", "NotWeldObject", Vector3.zero);
        Dynamite bomb = dynamite.AddComponent<Dynamite>();
        // ToolGun later overwrites time and butNum on a placed copy, but force, radius and the
        // explosion prefab keep these values.
        bomb.force = 20;
        bomb.radius = 10;
        bomb.explosion_particle = explosion;
        Engine.AddPrefab(dynamite);

        GameObject load_button = new GameObject("LoadButton");
        load_button.AddComponent<Button>();
        // label is the Text on the same object, and LoadButton.Start writes save_name into it.
        load_button.AddComponent<LoadButton>().label = load_button.AddComponent<Text>();
        Engine.AddPrefab(load_button);

        // The player type is resolved only when the level is built. GetType with throwOnError true
        // throws if the name is not a type in Assembly-CSharp.
        Engine.levels["Sandbox"] = () => Build(Type.GetType(player_script + ", Assembly-CSharp", true));
        Application.LoadLevel("Sandbox");
    }

    /// <summary>
    /// SetParent runs before localPosition is set, so local_position is taken relative to the
    /// parent. For example, the Camera at (0,0.6,0) under the Player at (10,1,0) ends at world
    /// (10,1.6,0).
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 local_position)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = local_position;
        return child;
    }

    /// <summary>
    /// A bare Text on its own object, for settings that write their values into it.
    /// </summary>
    static Text Label(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }

    /// <summary>A 2-unit box that falls and is saved with its tag.</summary>
    static GameObject Body(string name, string tag, Vector3 position)
    {
        // Cubes placed at y=1 rest on the ground: the box is 2 tall and the ground's top face is
        // at 0.
        GameObject body = new GameObject(name);
        body.tag = tag;
        body.transform.position = position;
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        return body;
    }

    static void Build(Type player_script)
    {
        GameObject managers = new GameObject("Managers");
        // GraviPushka and ToolGun reach platform_manager and parameter through
        // ScriptHelper.Instance, so these helper fields must be filled here.
        ScriptHelper helper = managers.AddComponent<ScriptHelper>();
        GameManager game = helper.game_manager = managers.AddComponent<GameManager>();
        GUIManager gui = helper.gui_manager = managers.AddComponent<GUIManager>();
        PlatformManager platform = helper.platform_manager = managers.AddComponent<PlatformManager>();
        Parameter parameter = helper.parameter = managers.AddComponent<Parameter>();
        helper.button_event = managers.AddComponent<ButtonEvent>();
        SitdownHelper sitdown = helper.sitdown_helper = managers.AddComponent<SitdownHelper>();
        // SaveAndLoad gets no fields set.
        managers.AddComponent<SaveAndLoad>();
        SavesList saves = managers.AddComponent<SavesList>();
        SettingsMenu settings = managers.AddComponent<SettingsMenu>();
        RightPanel panel = managers.AddComponent<RightPanel>();
        Relakma ads = managers.AddComponent<Relakma>();

        GameObject ground = new GameObject("Ground");
        // Centre at -0.5 with height 1 puts the ground's top face at y=0. It spans 200 units each
        // way.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(10, 1, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        GameObject camera = Child("Camera", player, new Vector3(0, 0.6f, 0));
        panel.gravi_gun = camera.AddComponent<GraviPushka>();
        panel.tool_gun = camera.AddComponent<ToolGun>();
        // The tool gun starts with the Thruster prefab, which Start registered before loading the
        // level.
        panel.tool_gun.tool = Engine.prefabs["Thruster"];
        // Both player scripts have these fields.
        dynamic controller = player.AddComponent(player_script);
        // Through dynamic, these member names are bound only when the lines run, against whichever
        // script type was added.
        controller.camera = camera.transform;
        controller.playerSpeed = 5;
        controller.airSpeed = 2;
        controller.sprintSpeed = 8;
        controller.camSpeed = 100;
        controller.smooth_time = 10;
        controller.fly_speed = 2;
        // The 'as' cast gives null when the chosen script is not a PlayerControllerRigidbody, and
        // both managers then hold null.
        game.player_controller = settings.player_controller = controller as PlayerControllerRigidbody;

        Body("Cube", "WeldObject", new Vector3(10, 1, 5));
        Body("Cube", "WeldObject", new Vector3(3, 1, 8));

        GameObject chair = new GameObject("Chair");
        // The chair's trigger keeps BoxCollider's default size.
        chair.transform.position = new Vector3(6, 0.5f, 0);
        chair.AddComponent<BoxCollider>().isTrigger = true;
        GameObject chair_camera = Child("ChairCamera", chair, new Vector3(0, 1, 0));
        // The chair camera stays off until someone sits.
        chair_camera.SetActive(false);
        chair.AddComponent<Sitdown>().camera = chair_camera;

        GameObject car = new GameObject("Car");
        car.transform.position = new Vector3(15, 1, 0);
        // Kinematic, so the physics step does not move the car.
        car.AddComponent<Rigidbody>().isKinematic = true;
        BoxCollider car_zone = car.AddComponent<BoxCollider>();
        car_zone.isTrigger = true;
        // The trigger spans x 13 to 17 around the car at x=15, so the player starting at x=10 is
        // outside it.
        car_zone.size = new Vector3(4, 2, 4);
        Sitdown car_seat = car.AddComponent<Sitdown>();
        // The chair's Sitdown keeps the default type. The car's seat is switched to Car and given
        // the controller and audio it drives.
        car_seat.type = Sitdown.Type.Car;
        car_seat.car_controller = car.AddComponent<CarController>();
        car_seat.car_audio = car.AddComponent<CarAudio>();

        // The car camera is not parented to the car. CarCamera follows whatever SetTarget gives
        // it.
        GameObject car_camera = new GameObject("CarCamera");
        sitdown.car_camera = car_camera.AddComponent<CarCamera>();
        car_camera.SetActive(false);
        sitdown.player = player.transform;
        sitdown.sit_button = new GameObject("SitButton");
        // The sit button starts hidden.
        sitdown.sit_button.SetActive(false);

        gui.player_controls = new GameObject("PlayerControls");
        platform.joystick = Child("Joystick", gui.player_controls, Vector3.zero).AddComponent<Joystick>();
        platform.touchpad = Child("TouchPad", gui.player_controls, Vector3.zero).AddComponent<TouchPad>();
        gui.car_controls = new GameObject("CarControls");
        platform.car_control = gui.car_controls.AddComponent<CarControl>();
        // The player controls start shown and the car controls hidden, matching
        // GUIManager.ChangeController's Joystick case.
        gui.car_controls.SetActive(false);

        // These settings groups are not null because Engine's AddComponent fills public
        // [Serializable] fields.
        parameter.thrusterSettings.force = 20;
        parameter.thrusterSettings.force_text = Label("ThrusterForce");
        parameter.hoverSerttings.speed = 2;
        parameter.hoverSerttings.speed_text = Label("HoverSpeed");
        parameter.dynamiteSettings.time = 1;
        parameter.dynamiteSettings.time_text = Label("DynamiteTime");
        parameter.worldSettings.gravity_x = Label("GravityX");
        parameter.worldSettings.gravity_y = Label("GravityY");
        parameter.worldSettings.gravity_z = Label("GravityZ");

        panel.fire_button = new GameObject("FireButton").AddComponent<Image>();
        GameObject hold_buttons = new GameObject("HoldButtons");
        panel.rotate_button = Child("RotateButton", hold_buttons, Vector3.zero).AddComponent<Image>();
        // fire_childs holds one object, the parent of the rotate button.
        panel.fire_childs = new[] { hold_buttons };
        // Opaque red for the pressed fire button and opaque green for the pressed rotate button.
        panel.press_fire_color = new Color(1, 0, 0, 1);
        panel.press_rotate_color = new Color(0, 1, 0, 1);

        // This points at the prefab's Button, not at a scene copy.
        saves.button = Engine.prefabs["LoadButton"].GetComponent<Button>();
        saves.parentButton = new GameObject("Saves").transform;

        settings.sensitivity_value = Label("SensitivityValue");
        settings.sensitivity_slider = new GameObject("Slider").AddComponent<Slider>();
        // Moving the slider calls SetSensitivity with the new value.
        settings.sensitivity_slider.onValueChanged.AddListener(settings.SetSensitivity);
        settings.dropdown_graphic = new GameObject("Dropdown").AddComponent<DropDownMy>();
        // Six quality names, so valid indices run from 0 to 5.
        settings.dropdown_graphic.options = new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        settings.dropdown_graphic.label = Label("QualityLabel");
        settings.dropdown_graphic.on_change.AddListener(settings.SetQualityLevel);

        // Ad settings: shown at scene start, with an interval of 30.
        ads.start_scene = true;
        ads.show_ad = true;
        ads.interval = 30;
    }
}
