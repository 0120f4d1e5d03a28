/*
 * Switches another collider between trigger and solid as the player enters and leaves this zone,
 * and can tell a target that the player landed.
 */
using UnityEngine;

public class PlatformTrigger : MonoBehaviour {
    public GameObject go;
    public Transform target;
    public bool OnEnter, OnExit, special;
    public Vector2 size;
    public Vector2 center;
    public void OnTriggerEnter2D(Collider2D col)
    {
        if (go != null)
        {
            if (col.tag == "Player")
            {
                // For example, OnEnter true with OnExit false lets the player pass through go
                // while inside the zone and makes go solid again once the player leaves.
                go.collider2D.isTrigger = OnEnter;
                if (special)
                {
                    // Landing is sent on enter and again on every stay frame while the player
                    // remains inside.
                    target.transform.gameObject.SendMessage("Landing", true, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public void OnTriggerStay2D(Collider2D col)
    {
        if (go != null)
        {
            if (col.tag == "Player" && special)
            {
                target.transform.gameObject.SendMessage("Landing", true, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void OnTriggerExit2D(Collider2D col)
    {
        if (go != null)
        {
            if (col.tag == "Player")
            {
                go.collider2D.isTrigger = OnExit;
            }
        }
    }

    /// <summary>
    /// Unity calls Reset in the editor. It rebuilds this object's collider as a trigger box from
    /// size and center.
    /// </summary>
    public void Reset()
    {
        DestroyObject(transform.collider2D);
        BoxCollider2D col = transform.gameObject.AddComponent<BoxCollider2D>();
        col.size = size;
        col.center = center;
        col.isTrigger = true;
    }
}
