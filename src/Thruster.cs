/*
 * Thruster part that applies force to the Rigidbody found at or above it: forward for each
 * PressButton with its push number, backward for its pull number. Push also plays a fire effect,
 * which UpButton with the push number stops.
 */
using UnityEngine;

public class Thruster : MonoBehaviour
{
    public int push_button;
    public int pull_button;
    public float force;

    private Rigidbody rig;

    public ParticleSystem fire;

    void Start()
    {
        rig = GetComponentInParent<Rigidbody>();

        // Without a Rigidbody here no handlers are added, and OnEnable will not resubscribe later.
        if (rig == null)
        {
            return;
        }
        ScriptHelper.Instance.button_event.PressButton += Push;
        ScriptHelper.Instance.button_event.UpButton += NotPush;
        ScriptHelper.Instance.button_event.PressButton += Pull;
        ScriptHelper.Instance.button_event.UpButton += NotPull;
    }

    void OnEnable()
    {
        // Start runs only once, so a thruster that is enabled again subscribes here.
        if (rig != null) Start();
    }

    void OnDisable()
    {
        ScriptHelper.Instance.button_event.PressButton -= Push;
        ScriptHelper.Instance.button_event.UpButton -= NotPush;
        ScriptHelper.Instance.button_event.PressButton -= Pull;
        ScriptHelper.Instance.button_event.UpButton -= NotPull;
    }

    void ResetRigdbodyParent()
    {
        rig = GetParentObject(transform.parent).GetComponent<Rigidbody>();
    }

    void Push(int num)
    {
        if (num != push_button)
            return;

        // Unity's == treats a destroyed Rigidbody as null, so this runs if the body was removed
        // after subscribing; the lookup then takes the root's Rigidbody.
        if (rig == null)
        {
            ResetRigdbodyParent();
            return;
        }
        // Applied at the thruster's position, so an off-centre thruster also turns the body.
        rig.AddForceAtPosition(transform.forward * force, transform.position);

        if(!fire.isPlaying)
        {
            fire.Play();
        }
    }

    void NotPush(int num)
    {
        if (num != push_button) return;
        if(fire.isPlaying)
        {
            fire.Stop();
        }
    }

    void Pull(int num)
    {
        if (num != pull_button)
            return;

        if (rig == null)
        {
            ResetRigdbodyParent();
            return;
        }

        rig.AddForceAtPosition(transform.forward * -force, transform.position);
    }

    void NotPull(int num)
    {
        if (num != pull_button) return;
    }

    void Update()
    {

    }
    Transform GetParentObject(Transform gam)
    {
        if (gam.parent == null)
        {
            return gam;
        }
        return GetParentObject(gam.parent);
    }
}
