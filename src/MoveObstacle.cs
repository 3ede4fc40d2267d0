using UnityEngine;

/// <summary>
/// Moves a spawned obstacle left at Speed units per second; SpawnObstacle sets Speed.
/// </summary>
public class MoveObstacle : MonoBehaviour
{
    public float Speed;

    void Update()
    {
        transform.position = new Vector3(transform.position.x - Speed * Time.deltaTime,transform.position.y,transform.position.z);
    }
}
