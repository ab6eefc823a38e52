/*
 * Trigger volume that sends any entering FallObjectItem out through the RecycleFallObject message;
 * other colliders are ignored.
 */
using UnityEngine;

public class GoldDeadVolume : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D collision)
    {
        var fallObject = collision.GetComponent<FallObjectItem>();
        if (fallObject != null)
        {
            MessageCenter.SendMessage("RecycleFallObject", fallObject);
        }
    }
}
