/*
 * Hover part that holds its Rigidbody at a target height while a FixedJoint attaches it to the
 * Rigidbody on the root of its hierarchy. Two button numbers raise or lower the target through the
 * shared button event, and Update sets the vertical velocity toward that target each frame. When
 * the root has no Rigidbody, the handlers and Update look it up again instead of moving.
 */
using UnityEngine;

public class HoverBall : MonoBehaviour {

    public int up_button;
    public int down_button;
    public Rigidbody parent_rig;
    public float height;

    public float speed = 2;

    int press_num = -1;

    private FixedJoint joint;
    private Rigidbody my_rig;

    void Start()
    {
        parent_rig = GetParentObject(transform).GetComponent<Rigidbody>();

        my_rig = GetComponent<Rigidbody>();
        joint = GetComponent<FixedJoint>();

        joint.connectedBody = parent_rig;

        if (parent_rig == null)
        {
            return;
        }

        Debug.Log(parent_rig.name);

        // A height of 0 counts as unset and takes the current y; a nonzero height set by Load is
        // kept.
        height = height == 0 ? transform.position.y : height;

        ScriptHelper.Instance.button_event.PressButton += Up;
        ScriptHelper.Instance.button_event.PressButton += Down;
    }

    void OnEnable()
    {
        // Start runs only once, so a hover ball that is enabled again subscribes here.
        if (my_rig != null) Start();
    }

    void OnDisable()
    {
        ScriptHelper.Instance.button_event.PressButton -= Up;
        ScriptHelper.Instance.button_event.PressButton -= Down;
    }

    void Up(int num)
    {
        if (num != up_button) return;

        if (parent_rig == null)
        {
            ResetRigdbodyParent();
            return;
        }
        // Each call moves the target by speed × deltaTime, e.g. 2 × 0.02 s = 0.04 units.
        height += speed * Time.deltaTime;

    }
    void Down(int num)
    {
        if (num != down_button) return;

        if (parent_rig == null)
        {
            ResetRigdbodyParent();
            return;
        }
        height -= speed * Time.deltaTime;
    }

    void Update()
    {
        UpdateMove();
    }

    void UpdateMove()
    {
        if (parent_rig == null)
        {
            ResetRigdbodyParent();
            return;
        }
        // Only the sign of the difference matters: with target 5, y 4.9 gives +30, y 5.1 gives −30
        // and an exact match gives 0. The x and z velocity are kept.
        Vector3 vector = (Vector3.up * (height - transform.position.y)).normalized * 30;
        my_rig.velocity = new Vector3(my_rig.velocity.x, vector.y, my_rig.velocity.z);
    }

    public void ResetRigdbodyParent()
    {
        parent_rig = GetParentObject(transform).GetComponent<Rigidbody>();
        joint.connectedBody = parent_rig;
    }

    Transform GetParentObject(Transform gam)
    {
        if (!gam.parent)
        {
            return gam;
        }
        return GetParentObject(gam.parent);
    }
}
