/*
 * Tells an Enemy-tagged object's EnemyController when it enters this portal's trigger, passing the
 * portal, and when it leaves.
 */
using UnityEngine;

public class PortalController : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            other.gameObject.GetComponent<EnemyController>().CollidePortal(gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            other.gameObject.GetComponent<EnemyController>().ExitPortal();
        }
    }
}
