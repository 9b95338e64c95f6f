/*
 * Patrols the object back and forth along x between two limits fixed at start. On touching a
 * Player-tagged collider, it deals attackRate damage and turns around.
 */
using UnityEngine;

public class FireController : MonoBehaviour
{

    public int attackRate;
    public float range1X = 2.3f;
    public float range2X = -2.3f;

    float speed = 2f;
    float pos1X;
    float pos2X;
    bool isToRight;

    void Start()
    {
        // The limits are offsets from the starting x: a start at 5 gives pos1X 7.3 and pos2X 2.7.
        pos1X = transform.position.x + range1X;
        pos2X = transform.position.x + range2X;
    }

    void Update()
    {

        //movement

        if (isToRight)
        {
            // The limit is checked before moving, so the object still takes one more step past the
            // limit in the old direction.
            if (pos1X <= transform.position.x)
            {
                isToRight = false;
            }

            transform.position = new Vector3(transform.position.x + speed * Time.deltaTime,
                                transform.position.y, transform.position.z);
        }
        else
        {
            if (pos2X >= transform.position.x)
            {
                isToRight = true;
            }

            transform.position = new Vector3(transform.position.x - speed * Time.deltaTime,
                                transform.position.y, transform.position.z);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag == "Player")
        {
            // This expects the Player object to carry a HeroController; after the hit, the patrol
            // direction flips.
            other.gameObject.GetComponent<HeroController>().UnderAttack(gameObject, attackRate);
            if (isToRight)
            {
                isToRight = false;
            }
            else
            {
                isToRight = true;
            }
        }

    }
}
