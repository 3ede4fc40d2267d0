/*
 * A projectile that keeps its trigger collider off for its first tenth of a second. On contact it
 * matches its own clone name against the other object's tag to choose a target: fireballs damage
 * the player or its shadow, and knives kill shooting enemies. Touching Ground always removes it.
 */
using UnityEngine;

public class knifeScript : MonoBehaviour
{
    private BoxCollider2D bc;
    /// <summary>
    /// Seconds accumulated since spawn; it is only compared against the 0.1 s arming delay.
    /// </summary>
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        bc = GetComponent<BoxCollider2D>();
        // No trigger events can fire until Update re-enables this collider.
        bc.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > .1f)
        {
            bc.enabled = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(this.gameObject.name);

        if (collision.gameObject.CompareTag("Player") && this.gameObject.name == "Fireball(Clone)")
        {
            // PlayerInfo is read from the parent of the collider that was hit.
            collision.gameObject.transform.parent.GetComponent<PlayerInfo>().DamagePlayer();
            Destroy(this.gameObject);
        }
        else if (collision.gameObject.CompareTag("PlayerShadow") && this.gameObject.name == "FireballShadow(Clone)")
        {
            collision.gameObject.transform.parent.GetComponent<PlayerInfo>().DamagePlayer();
            Destroy(this.gameObject);
        }

        if (collision.gameObject.CompareTag("EnemyShoot") && this.gameObject.name == "knife(Clone)")
        {
            collision.gameObject.GetComponent<EnemyShootScript>().Die();
            // Only this knife branch awards score, looking up the Player-tagged object's parent.
            GameObject.FindGameObjectWithTag("Player").transform.parent.GetComponent<PlayerInfo>().AddScore(20);
            Destroy(this.gameObject);
        }
        else if (collision.gameObject.CompareTag("EnemyShootShadow") && this.gameObject.name == "knife Variant(Clone)")
        {
            collision.gameObject.GetComponent<EnemyShootScript>().Die();
            Destroy(this.gameObject);
        }
        // This check is separate from the branches above, so it runs whichever of them matched.
        if (collision.gameObject.CompareTag("Ground"))
        {
            Destroy(this.gameObject);
        }

    }

}
