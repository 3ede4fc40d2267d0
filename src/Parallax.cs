/*
 * Makes a background sprite follow the camera at a fraction of its speed. Once the camera has
 * moved a full sprite width past the layer, the layer's anchor shifts by that width, so the layer
 * keeps repeating.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    private Camera mainCam;
    private float length;
    private float startPos;

    public float parallaxEffect;

    private void Awake() {
        mainCam = Camera.main;

        startPos = transform.position.x;
        length = GetComponent<SpriteRenderer>().bounds.size.x;
    }

    private void Update() {

        // dist is the part of the camera's travel the layer does not follow. With parallaxEffect 1
        // the layer moves with the camera, and with 0 it stays fixed in the world.
        float dist = mainCam.transform.position.x * (1-parallaxEffect);
        float distX = mainCam.transform.position.x * parallaxEffect;

        transform.position = new Vector3(startPos + distX,transform.position.y,transform.position.z);

        // Shifting by exactly one sprite width keeps the tiles seamless. Width comes from the
        // renderer's bounds, read once in Awake.
        if(dist > startPos + length){
            startPos += length;
        }
        else if(dist < startPos - length){
            startPos -= length;
        }


    }
    void OnBecameInvisible() {

    }
}
