/*
 * Drives its rigidbody right at a fixed 2.5 units per second on every physics step.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
    Rigidbody2D rb;

    void Start() {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate() {
        rb.velocity = new Vector2(2.5f, 0);
    }
}
