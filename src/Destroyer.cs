/*
 * Acts as a trigger volume behind the play area. A runner that enters is moved 25 units ahead,
 * reset to its lane height and loses a heart. Any other object that enters is destroyed two
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other) {
        if(other.tag =="Player" || other.tag =="PlayerShadow"){
            // The tag check lets either runner in, but the object's name decides which lane height
            // it gets. A runner with any other name is only damaged.
            if(other.name == "Player"){
                Vector3 position = other.gameObject.transform.position;

                // The runner keeps its z; the light runner is put back at height 1 and the
                // shadow at -1.
                other.gameObject.transform.position = new Vector3(position.x + 25,1,position.z);
            }
            else if(other.name == "Shadow"){
                Vector3 position = other.gameObject.transform.position;

                other.gameObject.transform.position = new Vector3(position.x + 25,-1,position.z);
            }

            other.gameObject.transform.parent.GetComponent<PlayerInfo>().DamagePlayer();
            // This return keeps runners from reaching the deletion coroutine below.
            return;
        }
        StartCoroutine(DeleteObject(other.gameObject));
    }
    IEnumerator DeleteObject(GameObject objectToDestroy){
        yield return new WaitForSeconds(2);

        Destroy(objectToDestroy);
    }
}
