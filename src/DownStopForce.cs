/*
 * Turns off the object's ConstantForce2D once it has settled on Ground.
 */
using UnityEngine;

public class DownStopForce : MonoBehaviour {
    private Vector3 logpos = Vector3.zero;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground")
        {
            // The first Ground contact only records the position. A later contact within 0.01
            // units of the recorded position disables the force, and a farther one records the new
            // position instead.
            if (logpos == Vector3.zero) {
                logpos = transform.position;
                return;
            }
            if ((logpos - transform.position).magnitude > 0.01f) {
                logpos = transform.position;
                return;
            }
            ConstantForce2D force = this.GetComponent<ConstantForce2D>();
            if (force != null)
            {
                force.enabled = false;
            }
        }
    }
}
