/*
 * Controls the light runner. Each frame it sets the rigidbody's velocity from Speed and a
 * hand-integrated jumpForce. It reads A and D for pace, Space for a variable-height jump, S to
 * slide and the left mouse button to attack. Q swaps colour and tag, and the right mouse button
 * throws a knife toward the cursor. Knife counts and score are shared with the shadow runner
 * through the parent's PlayerInfo. The tag set by Q decides which enemies this runner can kill on
 * contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// This value is overwritten with jumpTime whenever a jump starts.
    /// </summary>
    private float jumpTimeCounter = 10;

    public Rigidbody2D blackArrow;
    public Rigidbody2D whiteArrow;

    Rigidbody2D rb;

    [Header("PlayerSettings")]
    public float Speed;
    public float jumpForce;

    public float checkRadius;
    private bool isGrounded;

    public float jumpTime;

    public bool isJumping;

    public Vector3 lookDirection;

    public Transform feetPos;
    public LayerMask whatIsGround;

    private AnimatonScript animScript;
    SpriteRenderer sr;
    
    private PlayerInfo playerInfoScript;

    private bool isBlack;

    Vector2 screenBounds;

    public AudioClip[] audioClips;

    public AudioSource audioSource;

    bool playStep = true;
    public AudioSource attackSource;
    public AudioSource knifeSource;
    private int increase =0;
    public AudioSource slideSource;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animScript = GetComponent<AnimatonScript>();
        sr = GetComponent<SpriteRenderer>();
        // PlayerInfo lives on the parent object, which also holds the shadow runner.
        playerInfoScript = transform.parent.GetComponent<PlayerInfo>();

        sr.color = new Color(255,255,255,255);

        CapsuleCollider2D playerCollider = gameObject.GetComponent<CapsuleCollider2D>();
        CapsuleCollider2D shadowCollider = GameObject.Find("Shadow").GetComponent<CapsuleCollider2D>();


        // Turning off this collision lets the two runners overlap without pushing each other.
        Physics2D.IgnoreCollision(playerCollider,shadowCollider);
    }
    private void Update() {

        // Velocity is set before this frame's changes to jumpForce, so it uses the value left from
        // the previous frame. Vertical speed is twice jumpForce.
        rb.velocity = new Vector2(Speed,jumpForce * 2);

        jumpForce = Mathf.Clamp(jumpForce,-7.5f,10);

        // A new coroutine starts every frame, but it only plays a step while playStep is true.
        // Since it clears playStep for 0.3 seconds, steps play about every 0.3 seconds at most.
        StartCoroutine(playFootSteps());
        if(!isGrounded){
            playStep =false;
            audioSource.Stop();
        }

        // Grounding is updated after the footstep check, so the check above sees the previous
        // frame's result.
        isGrounded = Physics2D.OverlapCircle(feetPos.position,checkRadius,whatIsGround);

        // Holding A stops the runner. Releasing A or D returns Speed to 2.5, which matches the
        // camera's fixed speed.
        if(Input.GetKey(KeyCode.A)){
            Speed = 0;
        }
        if(Input.GetKeyUp(KeyCode.A)){
            Speed = 2.5f;
        }
        if(Input.GetKey(KeyCode.D)){
            Speed = 5;
            // When the runner reaches the right edge of the screen, it is pulled back half a unit
            // each frame so it stays in view.
            if(Camera.main.WorldToScreenPoint(transform.position).x >= Screen.width){
                transform.position = new Vector3(transform.position.x - 0.5f, transform.position.y,transform.position.z);
            }
        }
        if(Input.GetKeyUp(KeyCode.D)){
            Speed = 2.5f;
        }

            if(isGrounded && Input.GetKeyDown(KeyCode.Space)){
                isJumping = true;
                jumpTimeCounter = jumpTime;
                // A jump starts at force 5, which is vertical speed 10 on the next frame.
                jumpForce = 5;

                
            }

            if(Input.GetKey(KeyCode.Space) && isJumping){
                if(jumpTimeCounter>0){
                    // Holding Space adds 50 per second for up to jumpTime seconds. With jumpTime
                    // 0.2 that is plus 10, which the clamp caps at 10.
                    jumpForce += 50 * Time.deltaTime;
                    jumpTimeCounter-= Time.deltaTime;
                }
                else{
                    isJumping = false;
                }
            }

            if(Input.GetKeyUp(KeyCode.Space)){
                isJumping = false;
            }
        
        //Gravity
        if(!isJumping && !isGrounded){
            // Falling lowers jumpForce by 10 times the gravity scale per second, down to the clamp
            // floor of -7.5.
            jumpForce-= 10 * Time.deltaTime * rb.gravityScale;
        }

        if(isGrounded && !isJumping){
            // This is skipped on the frame a jump starts, because isJumping is already true by
            // then.
            jumpForce = 0f;
        }

        if(Input.GetKeyDown(KeyCode.S)){
            slideSource.Play();
            animScript.SlidingAnimation();
        }
        if(Input.GetKeyUp(KeyCode.S)){
            animScript.SlidingExitAnimation();
        }


        if(Input.GetKeyDown(KeyCode.Mouse0)){
            animScript.AttackAnimation();
            attackSource.Play();
        }

        // Q swaps the runner between white and Player and black and PlayerShadow. ShadowScript
        // reads the same key, so one press flips both runners.
        if(Input.GetKeyDown(KeyCode.Q)){
            if(isBlack){
                sr.color = new Color(255,255,255,255);
                gameObject.tag = "Player";
                isBlack = false;
            }
            else{
                sr.color = new Color(0,0,0,255);
                gameObject.tag = "PlayerShadow";
                isBlack = true;
            }
            
        }
            

        if(Input.GetKeyDown(KeyCode.Mouse1)){
            if(playerInfoScript.knifes>0){
                knifeSource.Play();
                Shoot();
                playerInfoScript.Shoot();
            }
        }
    }
    void Shoot(){
        // The throw uses the cursor's world position relative to the rigidbody. The normalized
        // direction gives every knife a speed of 10, and each is removed after 5 seconds.
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        lookDirection = mousePosition - rb.position;

        lookDirection.Normalize();

        float angle = Mathf.Atan2(lookDirection.y,lookDirection.x) * Mathf.Rad2Deg;


        if(isBlack){
        Rigidbody2D aro = Instantiate(blackArrow, transform.position, Quaternion.Euler(new Vector3(0,0,0)));

        aro.rotation = angle - 90;
        aro.velocity = new Vector2(lookDirection.x * 10, lookDirection.y * 10);
        Destroy(aro.gameObject, 5);
        }else{
        Rigidbody2D aro = Instantiate(whiteArrow, transform.position, Quaternion.Euler(new Vector3(0,0,0)));

        aro.rotation = angle - 90;
        aro.velocity = new Vector2(lookDirection.x * 10, lookDirection.y * 10);
        Destroy(aro.gameObject, 5);
        }

    }

    public void Look(Vector2 mousePos){
        // Points the rigidbody itself at the given position, with no 90-degree offset.
        lookDirection = mousePos - rb.position;

        float angle = Mathf.Atan2(lookDirection.y,lookDirection.x) * Mathf.Rad2Deg;

        rb.rotation = angle;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        // An enemy dies only if its tag matches this runner's colour, and only light kills add
        // score (20 points). Turning off the collider and gravity stops it from hitting anything
        // else while its death plays, before it is removed after 2 seconds.
        if(collision.CompareTag("Enemy")  && gameObject.CompareTag("Player")){
            collision.GetComponent<AudioSource>().Play();
            collision.GetComponent<Animator>().SetTrigger("Die");
            collision.GetComponent<BoxCollider2D>().enabled = false;
            collision.GetComponent<Rigidbody2D>().gravityScale = 0;

            gameObject.transform.parent.GetComponent<PlayerInfo>().AddScore(20);
            Destroy(collision.gameObject, 2);
        }
        else if(collision.CompareTag("EnemyShadow")  && gameObject.CompareTag("PlayerShadow")){
            collision.GetComponent<Animator>().SetTrigger("Die");
            collision.GetComponent<BoxCollider2D>().enabled = false;
            collision.GetComponent<Rigidbody2D>().gravityScale = 0;
            Destroy(collision.gameObject, 2);
        }
    }

    IEnumerator playFootSteps(){

    
    
        if(playStep){
            playStep = false;
            // Steps cycle through clip indices 0 to 9, so audioClips needs at least ten entries.
            AudioClip clipToPlay = audioClips[increase];
            audioSource.clip =clipToPlay;
            audioSource.Play();
            if(increase<9){
                increase++;
            }
            else{
                increase = 0;
            }
            yield return new WaitForSeconds(0.3f);
            playStep = true;
        }
        

    }
}
