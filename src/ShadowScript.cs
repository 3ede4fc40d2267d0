/*
 * Controls the shadow runner, which mirrors the light runner below it. Each frame it snaps to the
 * Player's x, then applies the same pace, jump, slide, attack, colour-swap and knife controls as
 * PlayerMovement with the vertical sense reversed. Its jump drives jumpForce downward, and its
 * clamp mirrors the light runner's. It shares PlayerInfo through the same parent. It kills
 * colour-matched enemies on contact, like the light runner, but awards no score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShadowScript : MonoBehaviour
{
    public Rigidbody2D whiteArrow;
    public Rigidbody2D blackArrow;

    GameObject playerAbove;
    Rigidbody2D rb;

    public float Speed;
    public float jumpForce;

    private bool isGrounded;
    public Transform feetPos;
    public float checkRadius;
    public LayerMask whatIsGround;
    private float jumpTimeCounter;
    public float jumpTime;

    /// <summary>
    /// The shadow starts black, the opposite of the light runner, so each Q press keeps the two in
    /// opposite colours.
    /// </summary>
    bool isBlack = true;

    public bool isJumping;

    public Vector3 lookDirection;

    private AnimatonScript animScript;
    SpriteRenderer sr;
    
    private PlayerInfo playerInfoScript;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animScript = GetComponent<AnimatonScript>();
        sr = GetComponent<SpriteRenderer>();
        playerInfoScript = transform.parent.GetComponent<PlayerInfo>();

        sr.color = new Color(0,0,0,255);
        // Found by name, so this breaks if the light runner is renamed.
        playerAbove = GameObject.Find("Player");
    }


    void Update()
    {
        
        // Snapping whenever the gap exceeds 0.1 units keeps the shadow under the light runner
        // whatever its own Speed is.
        if(Mathf.Abs(playerAbove.transform.position.x - transform.position.x) > 0.1f){
            transform.position = new Vector2(playerAbove.transform.position.x,transform.position.y);
        }
        
        rb.velocity = new Vector2(Speed,jumpForce*2);

        // The range is -10 to 7.5, the light runner's -7.5 to 10 mirrored.
        jumpForce = Mathf.Clamp(jumpForce,-10,7.5f);
        isGrounded = Physics2D.OverlapCircle(feetPos.position,checkRadius,whatIsGround);
        // A slows the shadow to 1 instead of stopping it, but the snap above still holds it under
        // the light runner.
        if(Input.GetKey(KeyCode.A)){
            Speed = 1;
        }
        if(Input.GetKeyUp(KeyCode.A)){
            Speed = 2.5f;
        }
        if(Input.GetKey(KeyCode.D)){
            Speed = 5;
        }
        if(Input.GetKeyUp(KeyCode.D)){
            Speed = 2.5f;
        }

            if(isGrounded && Input.GetKeyDown(KeyCode.Space)){
                isJumping = true;
                jumpTimeCounter = jumpTime;
                // The jump starts at force -5, and holding Space drives it further negative, so
                // the shadow leaps downward.
                jumpForce = -5;
            }

            if(Input.GetKey(KeyCode.Space) && isJumping){
                if(jumpTimeCounter>0){
                    jumpForce -= 50 * Time.deltaTime;
                    jumpTimeCounter-= Time.deltaTime;
                }
                else{
                    isJumping = false;
                }
            }
        
        //Gravity
        if(!isJumping && !isGrounded){
            // This is a net change of -10 times the gravity scale per second. The sign of the pull
            // therefore follows the sign of the rigidbody's gravity scale.
            jumpForce+= 10 * Time.deltaTime * -rb.gravityScale;
        }

        if(isGrounded && !isJumping){
            jumpForce = 0f;
        }

            // Release is handled after the grounded reset, so on the release frame the gravity and
            // reset steps still see the old isJumping.
            if(Input.GetKeyUp(KeyCode.Space)){
                isJumping = false;
            }
        
        if(Input.GetKeyDown(KeyCode.S)){
            animScript.ShadowSlidingAnimation();
        }
        if(Input.GetKeyUp(KeyCode.S)){
            animScript.ShadowSlidingExitAnimation();
        }

        if(Input.GetKeyDown(KeyCode.Mouse0)){
            animScript.AttackAnimation();
        }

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
            // Only the count is checked here. PlayerMovement handles the same click and spends the
            // knife, so which script sees the count first depends on Update order.
            if(playerInfoScript.knifes>0){
                Shoot();
            }
        }
    }
    void Shoot(){
        // The cursor is lowered 150 pixels before conversion. The vertical component is then
        // negated in both the angle and the velocity, so the throw aims in mirror image.
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y - 150,Input.mousePosition.z));
        lookDirection = mousePosition - rb.position;

        lookDirection.Normalize();

        float angle = Mathf.Atan2(-lookDirection.y,lookDirection.x) * Mathf.Rad2Deg;

        if(isBlack){
        Rigidbody2D aro = Instantiate(blackArrow, transform.position, Quaternion.Euler(new Vector3(0,0,0)));

        aro.rotation = angle - 90;
        aro.velocity = new Vector2(lookDirection.x * 10, -lookDirection.y * 10);
        Destroy(aro.gameObject, 5);
        }else{
        Rigidbody2D aro = Instantiate(whiteArrow, transform.position, Quaternion.Euler(new Vector3(0,0,0)));

        aro.rotation = angle - 90;
        aro.velocity = new Vector2(lookDirection.x * 10, -lookDirection.y * 10);
        Destroy(aro.gameObject, 5);
        }
    }

    public void Look(Vector2 mousePos){
        lookDirection = mousePos - rb.position;

        float angle = Mathf.Atan2(lookDirection.y,lookDirection.x) * Mathf.Rad2Deg;

        rb.rotation = angle;
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        // Matches PlayerMovement's kill rules, but no score is added and the light enemy's sound
        // is played only for Enemy kills.
        if(collision.CompareTag("EnemyShadow") && gameObject.CompareTag("PlayerShadow"))
        {   
            collision.GetComponent<Animator>().SetTrigger("Die");
            collision.GetComponent<BoxCollider2D>().enabled = false;
            collision.GetComponent<Rigidbody2D>().gravityScale = 0;
            Destroy(collision.gameObject, 2);
        }
        else if(collision.CompareTag("Enemy")  && gameObject.CompareTag("Player")){
            collision.GetComponent<AudioSource>().Play();
            collision.GetComponent<Animator>().SetTrigger("Die");
            collision.GetComponent<BoxCollider2D>().enabled = false;
            collision.GetComponent<Rigidbody2D>().gravityScale = 0;
            Destroy(collision.gameObject, 2);
        }
    }
}
