/*
 * Caches, at Awake, the main camera's orthographic half-width in world units for
 * GetScreenHalfWidth.
 */
using UnityEngine;

public class CameraScr : MonoBehaviour
{
    float screenH;
    float screenW;
    float screenAspectRatio;
    float cameraOrthoHalfWidth;

    void Awake()
    {
        screenH = Screen.height;
        screenW = Screen.width;
        screenAspectRatio = screenH / screenW;
        // For example, size 5 on 1920x1080 gives 5 / 0.5625 ≈ 8.89.
        cameraOrthoHalfWidth = Camera.main.orthographicSize / screenAspectRatio;

    }
    public float GetScreenHalfWidth()
    {
        return cameraOrthoHalfWidth;
    }
}
