/*
 * Scrolls the material's texture horizontally by 0.5 UV units per second while play runs, and
 * snaps it back to zero whenever the game is paused.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    Renderer renderer_;
    public Vector2 offset;

    void Start()
    {
        renderer_ = GetComponent<Renderer>();

        offset = new Vector2(0.5f, 0);

    }

    void Update()
    {
        if (GameManager.instance.gamePaused)
            Stop();
        else
            Move();
    }

    public void Move()
    {
        renderer_.material.mainTextureOffset += offset * Time.deltaTime;
    }

    public void Stop()
    {
        renderer_.material.mainTextureOffset = Vector2.zero;
    }
}
