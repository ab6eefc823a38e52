using UnityEngine;

/// <summary>
/// 旋转动画
/// </summary>
public class RotateLoop : MonoBehaviour
{
    private Vector3 rotationSpeed = new Vector3(0, 0, -180f); // 每秒转 180 度

    void Update()
    {
        // Scaled by frame time, giving one full turn around Z every 2 seconds.
        transform.Rotate(rotationSpeed * Time.deltaTime);
    }
}
