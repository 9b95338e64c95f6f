/*
 * Plays an expanding strike: when enabled, it turns on its children one pair every 0.01 s and
 * widens its box collider to match, then after 0.2 s turns all children and itself off. Enemies
 * touching the trigger get UnderAttack with rate 100.
 */
using UnityEngine;
using System.Collections;

public class Pil2Controller : MonoBehaviour {

    int attackRate = 100;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnEnable()
    {
        StartCoroutine(ToEnable());
    }

    IEnumerator ToEnable()
    {
        for(int x = 0; x < transform.childCount; x+=2)
        {
            transform.GetChild(x).gameObject.SetActive(true);
            transform.GetChild(x + 1).gameObject.SetActive(true);

            // Width tracks the pairs shown, so x=0 gives 2/2.5 = 0.8 and x=2 gives 4/2.5 = 1.6.
            GetComponent<BoxCollider2D>().size = new Vector2((x + 2)/2.5f, GetComponent<BoxCollider2D>().size.y);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.2f);
        Disable();
    }

    void Disable()
    {
        for (int x = 0; x < transform.childCount; x += 2)
        {
            transform.GetChild(x).gameObject.SetActive(false);
            transform.GetChild(x + 1).gameObject.SetActive(false);
        }

        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            other.gameObject.GetComponent<EnemyController>().UnderAttack(gameObject, attackRate);
        }
    }
}
