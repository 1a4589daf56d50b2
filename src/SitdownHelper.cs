/*
 * Handles the sit button: pressing it puts the player in the nearest seat, or stands them up when
 * already seated, keeping sit and the GUI controller type in step.
 */
using UnityEngine;

public class SitdownHelper : MonoBehaviour {

    public CarCamera car_camera;
    public GameObject sit_button;
    public Transform player;

    private Sitdown last_sitdown;

    public bool sit;

    public delegate void OnButtonSitDown();
    public event OnButtonSitDown OnButtonDown;

    private GUIManager gui_manager;

    void Awake()
    {
        // GUIManager is expected on this same object.
        gui_manager = GetComponent<GUIManager>();
    }

    public void ActiveButton(bool active)
    {
        sit_button.SetActive(active);
    }

    public void SitDown()
    {
        if (sit)
        {
            last_sitdown.StandUp();
            last_sitdown = null;
            sit = false;
            gui_manager.ChangeController(GUIManager.ControllerType.Joystick);

        }
        else
        {
            FindNearestVehicleAndSit();
        }
    }

    /// <summary>
    /// Searches every Sitdown in the scene, not only the one whose trigger showed the button; on a
    /// tie the first found is kept because the comparison is strict.
    /// </summary>
    void FindNearestVehicleAndSit()
    {
        float minDistance = float.MaxValue;
        Transform nearObj = null;

        Sitdown[] seats = FindObjectsOfType<Sitdown>();
        foreach (Sitdown seat in seats)
        {
            float distance = Vector3.Distance(player.position, seat.transform.position);

            if (minDistance > distance)
            {
                minDistance = distance;
                nearObj = seat.transform;
            }
        }

        // With no seats nothing changes and sit stays false.
        if (!nearObj)
        {
            return;
        }

        last_sitdown = nearObj.GetComponent<Sitdown>();

        last_sitdown.Sit();

        sit = true;
        gui_manager.ChangeController(GUIManager.ControllerType.Car);
    }

}
