using UnityEngine;

/// <summary>
/// Follows its target from behind and above, facing it. With no target it stays where it is.
/// </summary>
public class CarCamera : MonoBehaviour {

    private Transform target;
    public float distance = 6;
    public float height = 3;

    public void SetTarget(Transform new_target)
    {
        target = new_target;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        transform.position = target.position - target.forward * distance + Vector3.up * height;
        transform.rotation = Quaternion.LookRotation(target.position - transform.position);
    }
}
