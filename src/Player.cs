/*
 * On each physics step while the mouse button is held, the body's velocity is reset, upForce is
 * applied and the sprite tilts up 15 degrees. Otherwise it rotates downward while falling. Any
 * collision ends the game through GameManager, and entering any trigger adds a point.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float upForce;

    bool isDead;
    Quaternion rotateUp = Quaternion.Euler(0f, 0f, 15f);

    float maxFallSpeed = -3f;

    bool getPlayerInput;
    Rigidbody2D rb2d;
    Animator animator;
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        InputPlayer();
    }

    private void FixedUpdate()
    {
        InputPlayer();
        if (isDead)
        {
            return;
        }

        if (getPlayerInput)
        {
            // Zeroing velocity first gives every press the same lift, whatever the current fall
            // speed.
            rb2d.velocity = Vector2.zero;
            rb2d.AddForce(Vector2.up * upForce);
            SetRotation(rotateUp);
        }
        else
        {
            if (rb2d.velocity.y <= -2f)
            {
                // rotation.z is a quaternion component: -0.7 is roughly a -89 degree tilt, where
                // the turning stops.
                if (transform.rotation.z > -0.7)
                    transform.Rotate(Vector3.back * 180 * Time.fixedDeltaTime);
            }
        }

        // Keeps vertical speed between -3 and 6 and horizontal speed at zero.
        rb2d.velocity = new Vector2(0, Mathf.Clamp(rb2d.velocity.y, maxFallSpeed, -(maxFallSpeed * 2)));
    }

    void SetRotation(Quaternion angle)
    {
        transform.rotation = angle;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        StateDead();
    }
    public void StateDead()
    {
        GameManager.instance.GameOver();
        isDead = true;
        animator.enabled = false;
        rb2d.velocity = Vector2.zero;
        rb2d.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        GameManager.instance.Score();
    }

    void InputPlayer()
    {
        getPlayerInput = Input.GetMouseButton(0);
    }

}
