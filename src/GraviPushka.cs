using UnityEngine;

/// <summary>
/// Gravity gun on the player's camera: grabs the body it aims at and carries it in front of the
/// camera, gravity off, at the distance it was grabbed at. While rotation is on, the look input turns
/// the held body.
/// </summary>
public class GraviPushka : MonoBehaviour {

    public float max_distance = 100;
    public bool nullObject;
    public bool rotation;

    private Rigidbody held;
    private float distance;

    public void GetObject()
    {
        RaycastHit hit;
        nullObject = !Physics.Raycast(transform.position, transform.forward, out hit, max_distance) || hit.rigidbody == null;
        if (nullObject)
        {
            return;
        }
        held = hit.rigidbody;
        distance = hit.distance;
        held.useGravity = false;
    }

    public void DistancePlus(float value)
    {
        distance += value;
    }

    public void DropObject()
    {
        held.useGravity = true;
        held = null;
    }

    /// <summary>
    /// Lets go and leaves the body kinematic where it is.
    /// </summary>
    public void FreezObject()
    {
        held.isKinematic = true;
        DropObject();
    }

    void Update()
    {
        if (held == null)
        {
            return;
        }
        if (rotation)
        {
            Vector2 rot = ScriptHelper.Instance.platform_manager.Rotation();
            held.rotation = Quaternion.AngleAxis(-rot.x, Vector3.up) * Quaternion.AngleAxis(rot.y, transform.right) * held.rotation;
        }
        held.velocity = Vector3.zero;
        held.position = transform.position + transform.forward * distance;
    }
}
