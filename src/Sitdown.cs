/*
 * Seat the player can occupy: a chair switches to its own optional camera, while a car points the
 * shared car camera at this transform and starts engine sound. Sitting hides the player object,
 * and standing brings it back beside the seat. The trigger shows the sit button while the Player
 * is inside, and SitdownHelper picks which seat is used.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class Sitdown : MonoBehaviour {

    public enum Type
    {
        Chair,
        Car
    };

    public Type type;

    public GameObject camera;
    public CarController car_controller;
    public CarAudio car_audio;

    public bool sit;

    private GameObject player;

    private SitdownHelper sitdown_helper;

	void Start () {
        player = ScriptHelper.Instance.sitdown_helper.player.gameObject;
        sitdown_helper = ScriptHelper.Instance.sitdown_helper;
    }

    /// <summary>
    /// If the seat is disabled or destroyed while occupied, this stands the player up and also
    /// resets the helper's flag, button and controller, which SitdownHelper.SitDown does in the
    /// normal case.
    /// </summary>
    void OnDisable()
    {
        if (!sit) return;
        sit = false;

        player.SetActive(true);
        // Places the player 1.5 units to the seat's right and 2 up, clear of the seat.
        player.transform.position = transform.position + transform.right * 1.5f + Vector3.up * 2;

        if (type == Type.Chair)
        {
            if(camera != null)
                camera.SetActive(false);
        }
        else
        {
            sitdown_helper.car_camera.gameObject.SetActive(false);
            sitdown_helper.car_camera.SetTarget(null);
            car_audio.StopSound();
        }
        sitdown_helper.ActiveButton(false);
        sitdown_helper.sit = false;
        ScriptHelper.Instance.gui_manager.ChangeController(GUIManager.ControllerType.Joystick);
    }

    /// <summary>
    /// Sets no helper state; FindNearestVehicleAndSit sets sit and switches the controller.
    /// </summary>
    public void Sit()
    {
        sit = true;

        player.SetActive(false);

        if (type == Type.Chair)
        {
            if(camera != null)
                camera.SetActive(true);
        }
        else
        {
            sitdown_helper.car_camera.gameObject.SetActive(true);
            sitdown_helper.car_camera.SetTarget(transform);
            
            car_audio.StartSound();
        }
    }

    public void StandUp()
    {
        sit = false;

        player.SetActive(true);
        player.transform.position = transform.position + transform.right * 1.5f + Vector3.up * 2;

        if (type == Type.Chair)
        {
            if (camera != null)
                camera.SetActive(false);
        }
        else
        {
            sitdown_helper.car_camera.gameObject.SetActive(false);
            sitdown_helper.car_camera.SetTarget(null);
            car_audio.StopSound();
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            sitdown_helper.ActiveButton(true);
        }
    }

    
    void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            sitdown_helper.ActiveButton(false);
        }
    }
}
