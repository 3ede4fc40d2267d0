/*
 * Spawns obstacles ahead of the camera. Every frame this object moves to the camera's right edge.
 * A coroutine started in Start waits spawnRate seconds, places a random prefab 15 units beyond
 * that edge, and gives it a speed one higher than the last. It loops while spawnObstacles is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnObstacle : MonoBehaviour
{
    public GameObject[] towers;

    public float spawnRate;
    private float cameraWidth;

    public bool spawnObstacles = true;

    private Vector3 spawnPosition = Vector3.zero;

    public float obstacleSpeed;
    MoveObstacle mo;

    void Awake() {
        // For an orthographic camera, size times aspect is half the visible width, so camera x
        // plus this is the right edge.
        cameraWidth = Camera.main.orthographicSize * Camera.main.aspect;
    }

    void Start()
    {
        StartCoroutine(SpawnRandomObstacle(spawnRate));
    }

    /// <summary>
    /// The parameter hides the field of the same name, so the shrinking below changes only the
    /// coroutine's copy.
    /// </summary>
    IEnumerator SpawnRandomObstacle(float spawnRate){

        // The flag is checked only between spawns, so clearing it ends the loop after the current
        // wait.
        while (spawnObstacles)
    {
        yield return new WaitForSeconds(spawnRate);
        int randomObj = UnityEngine.Random.Range(0,towers.Length);

        // Null entries skip spawning, but the wait still shrinks on that pass.
        if (towers[randomObj] != null)
        {
            var o = Instantiate(towers[randomObj], spawnPosition + new Vector3(15,0,0), towers[randomObj].transform.rotation);
            mo = o.GetComponent<MoveObstacle>();
            // Each spawn is faster than the last. With a starting obstacleSpeed of 3, the first
            // obstacle moves at 4 and the next at 5.
            obstacleSpeed += 1;
            mo.Speed = obstacleSpeed;
        }
        // The wait shrinks by 0.0075 seconds per spawn, down to half a second, so that it never
        // reaches zero.
        if (spawnRate > 0.5f)
        {
            spawnRate -=0.0075f;
        }

    }

    }

    void Update()
    {
        // The y follows the camera, and z is forced to 0 so spawns sit on the gameplay plane.
        spawnPosition = new Vector3(Camera.main.transform.position.x + cameraWidth ,Camera.main.transform.position.y,0);
        transform.position = spawnPosition;

    }


    
}
