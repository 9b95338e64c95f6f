/*
 * Enemy attack hitbox that hides itself 0.3 s after each enable; while it is on, a Player it
 * touches takes attackRate damage through HeroController.UnderAttack.
 */
using UnityEngine;
using System.Collections;

public class EnemyWeaponController : MonoBehaviour {

    public int attackRate = 10;

    void OnEnable()
    {
        StartCoroutine(ToDisable());
    }

    IEnumerator ToDisable()
    {
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<HeroController>().UnderAttack(gameObject, attackRate);
        }
    }
}
