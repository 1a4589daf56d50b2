using UnityEngine;

/// <summary>
/// Tool gun on the player's camera: places the tool prefab where the camera aims, with the current
/// Parameter settings. Thrusters and hover balls are welded to the aimed object's root; dynamite
/// stands alone.
/// </summary>
public class ToolGun : MonoBehaviour {

    public GameObject tool;
    public float max_distance = 100;

    public void GetObject()
    {
        RaycastHit hit;
        if (!Physics.Raycast(transform.position, transform.forward, out hit, max_distance))
        {
            return;
        }
        GameObject placed = Instantiate(tool, hit.point, transform.rotation);
        // SaveAndLoad finds the prefab again by this name.
        placed.name = tool.name;

        Parameter parameter = ScriptHelper.Instance.parameter;
        Thruster thruster = placed.GetComponent<Thruster>();
        HoverBall hoverBall = placed.GetComponent<HoverBall>();
        Dynamite dynamite = placed.GetComponent<Dynamite>();

        if (thruster != null)
        {
            thruster.push_button = parameter.thrusterSettings.push_button;
            thruster.pull_button = parameter.thrusterSettings.pull_button;
            thruster.force = parameter.thrusterSettings.force;
        }
        if (hoverBall != null)
        {
            hoverBall.up_button = parameter.hoverSerttings.up_button;
            hoverBall.down_button = parameter.hoverSerttings.down_button;
            hoverBall.speed = parameter.hoverSerttings.speed;
        }
        if (dynamite != null)
        {
            dynamite.butNum = parameter.dynamiteSettings.button;
            dynamite.time = parameter.dynamiteSettings.time;
            return;
        }
        placed.transform.SetParent(hit.transform.root);
    }
}
