/*
 * Runs an enemy turret that fires at one runner on a fixed interval. It can be killed through Die.
 * In Start it picks its target by tag and may retag itself from its sprite colour. Update then
 * calls Fire each frame, and Fire spawns a bullet whenever the next shot time has passed.
 */
using UnityEngine;

public class EnemyShootScript : MonoBehaviour
{
    private Transform target;

    public float fireRate = 3000;
    public float shootingPower = 20;

    public Transform weaponMuzzle;
    public GameObject bullet;

    SpriteRenderer sr;

    private AnimatonScript animScript;

    public int health =100;
    /// <summary>
    /// Holds the Time.time after which the next shot may fire. It starts at 0, so the first Update
    /// fires at once.
    /// </summary>
    float shootingTime;
    public GameObject deathEffect;

    public AudioSource gruntSound;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        if (gameObject.tag == "EnemyShoot"){
            target = GameObject.Find("Player").transform;
        }
        else{
            target = GameObject.Find("Shadow").transform;
        }

        // The retag runs after the target is found, so it does not change which runner this turret
        // aims at.
        if(sr.color.r == 0){
            gameObject.tag = "EnemyShootShadow";
        }

        animScript = GetComponent<AnimatonScript>();
    }
    private void Update() {

        Fire();
    }
        

    void Fire(){
        if(Time.time>shootingTime){
            // fireRate is in milliseconds, so the default 3000 gives one shot every 3 seconds.
            shootingTime = Time.time + fireRate/1000;
            Vector3 bulletSpawn = new Vector2(weaponMuzzle.position.x,weaponMuzzle.position.y);

            var b = Instantiate(bullet,bulletSpawn,Quaternion.identity);
            // The difference points from the target to the muzzle, which is why the velocity below
            // is negated. It is not normalized, so bullet speed grows with distance: 4 units away
            // at power 20 gives 80 units per second.
            Vector3 difference = bulletSpawn - target.position;

            float rotZ = Mathf.Atan2(difference.y,difference.x) * Mathf.Rad2Deg;
            b.transform.rotation = Quaternion.Euler(0f,0f,rotZ + 90);

            b.GetComponent<Rigidbody2D>().velocity = -difference * shootingPower;
            Destroy(b,5);
        }
    }
    public void Die()
    {   
        gruntSound.Play();
        animScript.EnemyDie();
        // The one-second delay leaves time for the death animation and the grunt before the object
        // is removed.
        Destroy(gameObject,1);
        
    }
}
