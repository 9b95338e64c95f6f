/*
 * On trigger entry by an Enemy-tagged object, calls its EnemyController.UnderAttack with this
 * object and attack rate 10.
 */
using UnityEngine;

public class BootController : MonoBehaviour {

    int attackRate = 10;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Enemy")
        {
            other.gameObject.GetComponent<EnemyController>().UnderAttack(gameObject, attackRate);
        }
    }
}
