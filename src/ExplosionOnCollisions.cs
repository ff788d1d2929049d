/*
 * Launches the object with a fixed force when it starts. When it hits an object tagged TargetTag,
 * it spawns an optional explosion, winds down its trail effects and removes itself after one
 * second.
 */
using UnityEngine;

public class ExplosionOnCollisions : MonoBehaviour {
    public string TargetTag;
    public Vector2 Force = new Vector2(1000, 300);
    public GameObject Effect;
    public GameObject Boom;
	// Use this for initialization
	void Start () {
        
        Rigidbody2D rigibod = this.GetComponent<Rigidbody2D>();
        rigibod.AddForce(Force);
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == TargetTag)
        {
            // Disabling the collider first stops later contacts from running this block again
            // during the second before destruction.
            this.GetComponent<CircleCollider2D>().enabled = false;
            if (Boom != null) {
                GameObject pt = Instantiate(Boom, this.transform.position, Quaternion.identity) as GameObject;
                Destroy(pt, 2);
            }
            // Effect must be assigned. Each of its direct children has its particles stopped and
            // its trail turned off.
            foreach (Transform child in Effect.transform)
            {
                ParticleSystem particle = child.GetComponent<ParticleSystem>();
                if (particle != null)
                {
                    particle.Stop();
                    particle.enableEmission = false;
                    particle.loop = false;
                }

                TrailRenderer trail = child.GetComponent<TrailRenderer>();
                if (trail != null)
                {
                    trail.enabled = false;
                }
            }

            // Removing the Rigidbody2D at once stops physics movement while the object stays
            // visible for the last second.
            Destroy(this.GetComponent<Rigidbody2D>());
            Destroy(this.gameObject, 1f);
        }
    }
}
