/*
 * Scatters the child rigidbodies with random forces and clears them away after a delay.
 */
using UnityEngine;

public class CopperEffect : MonoBehaviour {

    public int Radis = 200;

    public void BOOM() {
        Rigidbody2D[] childs = this.gameObject.GetComponentsInChildren<Rigidbody2D>();
        System.Random rad = new System.Random();
        foreach (Rigidbody2D rig in childs) {
            // Detaching each child keeps it alive when this object is destroyed one second later.
            rig.gameObject.transform.parent = null;
            // The horizontal push is in [-Radis, Radis) and the vertical push in [0, Radis) times
            // 5, so no piece is pushed downward.
            rig.AddForce(new Vector2(rad.Next(-Radis, Radis) * 1f, rad.Next(0, Radis) * 5f));
            Destroy(rig.gameObject, 2);
        }
        Destroy(this.gameObject,1);
    }
}
