using UnityEngine;

/// <summary>
/// Shows the player's on-screen controls or the car's. PlatformManager reads controller_type to
/// know which ones give the move input.
/// </summary>
public class GUIManager : MonoBehaviour {

    public enum ControllerType
    {
        Joystick,
        Car
    }

    public ControllerType controller_type;

    public GameObject player_controls;
    public GameObject car_controls;

    public void ChangeController(ControllerType type)
    {
        bool car = type == ControllerType.Car;
        player_controls.SetActive(!car);
        car_controls.SetActive(car);
        controller_type = type;
    }
}
