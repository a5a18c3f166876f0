/*
 * Wraps a ground piece: once its x falls below minus its collider width, it jumps right by twice
 * that width.
 */
using UnityEngine;

public class FloorRepeat : MonoBehaviour
{
    BoxCollider2D boxCollider;
    float groundLength;
    void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        groundLength = boxCollider.size.x;
    }

    void Update()
    {
        if (transform.position.x < -groundLength)
        {
            RepositionGround();
        }
    }

    void RepositionGround()
    {

        // With a width of 20, x = -20.1 becomes 19.9.
        transform.position = (Vector2)transform.position + new Vector2(groundLength * 2f, 0f);

    }
}
