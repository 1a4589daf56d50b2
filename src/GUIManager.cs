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

    public enum Controller_Type
    {
        Player,
        Car
    }

    public ControllerType controller_type;

    public GameObject player_controls;
    public GameObject car_controls;

    public void ChangeController(Controller_Type type)
    {
        bool car = type == Controller_Type.Car;
        player_controls.SetActive(!car);
        car_controls.SetActive(car);
        controller_type = car ? ControllerType.Car : ControllerType.Joystick;
    }
}
