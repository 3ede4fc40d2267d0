/*
 * Moves a hazard up and down over time and costs a heart from any runner, light or shadow, that
 * touches it.
 */
using UnityEngine;

public class ChainScript : MonoBehaviour
{
    Vector2 pos;
    public int chainPos;

    public int pingPongRate;

    void Start()
    {
        pos = transform.position;
    }

    void Update()
    {
        // PingPong runs from 0 up to pingPongRate and back. With a rate of 2, time 3 gives 1.
        // Chain-tagged objects go up from chainPos and all others mirror downward.
        float y = Mathf.PingPong(Time.time,pingPongRate);

        if(gameObject.tag == "Chain"){
            transform.position = new Vector3(transform.position.x,y + chainPos,transform.position.z);
        }
        else{
            transform.position = new Vector3(transform.position.x,-y + chainPos,transform.position.z);
        }

    }
    private void OnTriggerEnter2D(Collider2D collision){
        if(collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("PlayerShadow")){
            // The runner's collider sits on a child, so the shared PlayerInfo is read from the
            // collider's parent.
            collision.gameObject.transform.parent.GetComponent<PlayerInfo>().DamagePlayer();
        }
    }
}
