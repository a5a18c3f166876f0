/*
 * Moves an obstacle left at speed units per second, but only after something sets canMove and only
 * while the game is not paused.
 */
using UnityEngine;

public class Pilon : MonoBehaviour
{
    public float speed;
    public bool canMove;
    void Start()
    {
        canMove = false;
    }

    void Update()
    {
        if (GameManager.instance.gamePaused)
        {
            transform.Translate(Vector2.zero);
        }
        else
        {
            if (canMove)
            {
                transform.Translate(Vector2.left * speed * Time.deltaTime);
            }
        }

    }
}
