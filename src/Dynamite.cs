/*
 * Explosive that goes off a set delay after its assigned button is pressed. It listens on the
 * shared button event, waits, spawns an effect, pushes each Rigidbody within radius outward and
 * then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Dynamite : MonoBehaviour {

    /// <summary>
    /// Matched against the number PressButton passes; SaveAndLoad stores it as Button.
    /// </summary>
    public int butNum;
    public float time;
    public float force;
    public float radius;

    private bool destroy;
    private bool started;

    public GameObject explosion_particle;

	// Use this for initialization
	void Start () {
        started = true;
        ScriptHelper.Instance.button_event.PressButton += ExplodeEvent;
    }

    void OnEnable()
    {
        // Start runs only once, so a dynamite that is enabled again subscribes here.
        if (started) Start();
    }

    void OnDisable()
    {
        ScriptHelper.Instance.button_event.PressButton -= ExplodeEvent;
    }

    void ExplodeEvent(int num)
    {
        if (num != butNum || destroy) return;
        StartCoroutine(Explode());
    }
    IEnumerator Explode()
    {
        yield return new WaitForSeconds(time);
        Instantiate(explosion_particle, transform.position, Quaternion.identity);

        // The overlap includes the dynamite's own collider. Impulse mode changes velocity
        // instantly, and an upward modifier of 0 points each push straight away from the centre.
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        foreach (Collider c in colliders)
        {
            Rigidbody rig = c.GetComponent<Rigidbody>();
            if (rig != null)
                rig.AddExplosionForce(force, transform.position, radius, 0, ForceMode.Impulse);
        }

        destroy = true;
        // Destroying the object disables it, so OnDisable removes the handler from the event.
        Destroy(gameObject);
    }
}
