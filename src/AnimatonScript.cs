using UnityEngine;

/// <summary>
/// Drives the Animator on its object: the runners' slide and attack, and an enemy's death.
/// </summary>
public class AnimatonScript : MonoBehaviour
{
    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void SlidingAnimation(){
        anim.SetBool("isSliding",true);
    }

    public void SlidingExitAnimation(){
        anim.SetBool("isSliding",false);
    }

    // The shadow slides with a parameter of its own, mirrored.
    public void ShadowSlidingAnimation(){
        anim.SetBool("isShadowSliding",true);
    }

    public void ShadowSlidingExitAnimation(){
        anim.SetBool("isShadowSliding",false);
    }

    public void AttackAnimation(){
        anim.SetTrigger("Attack");
    }

    // The same "Die" trigger that the runners fire on the enemies they kill.
    public void EnemyDie(){
        anim.SetTrigger("Die");
    }
}
