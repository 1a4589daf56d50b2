using UnityEngine;

/// <summary>
/// Turns the player's camera look on or off.
/// </summary>
public class GameManager : MonoBehaviour {

    public PlayerControllerRigidbody player_controller;

    public void RotateCamera(bool rotate)
    {
        player_controller.rotate = rotate;
    }
}
