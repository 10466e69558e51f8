/*
 * Reacts to collisions: hitting another player adds a knockback push, shakes the camera and, above
 * speed 5, spawns gibs coloured for the other player, while hitting an obstacle spawns sparks
 * whose rate and speed follow this player's speed. LateUpdate caches the velocity, so the
 * collision callbacks read the speed from the end of the previous frame, before the collision
 * changed it.
 */
using UnityEngine;

public class PlayerScoring : MonoBehaviour
{
    string lastHit;

    private CameraShake shakeScript;

    public GameObject sparksPrefab;
    public GameObject gibsPrefab;
    Rigidbody2D rigid;
    GameObject sparks;
    GameObject gibs;

    float colForce = 200; float impactReductionModifier = 5;

    Vector2 velocityVector; float speed;

    void Start()
    {
        switch (name)
        {
            case "Blue":
            case "Red":
            case "Green":
            case "Yellow":
                break;

            default:
                Debug.Log("There is a player script on something that's not a player");
                break;
        }
        shakeScript = Camera.main.GetComponent<CameraShake>();
        rigid = gameObject.GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D col)
    {

        if (col.gameObject.tag == "Player")
        {
            lastHit = col.gameObject.name;
            // Push away from the other player, scaled by this body's current speed: colForce over
            // the modifier gives 40 times speed per unit of distance between centres.
            rigid.AddForce((transform.position - col.transform.position) * colForce * rigid.velocity.magnitude / impactReductionModifier);

            // Intensity is 0.02 times speed, e.g. speed 20 gives 0.4.
            if (speed > 1 && speed < 40) shakeScript.shakeIntesity = 0.1f * speed / impactReductionModifier;


            if (speed > 5)
            {
                Debug.Log((col.gameObject.GetComponent<Rigidbody2D>().velocity - velocityVector).magnitude);

                // Gibs are parented to the other player, whose Rigidbody2D sets their starting
                // emission in Gibs.
                gibs = Instantiate(gibsPrefab, col.transform.position, Quaternion.LookRotation(col.transform.position - transform.position), col.transform) as GameObject;

                switch (col.gameObject.name)
                {
                    case "Blue":
                        gibs.GetComponent<ParticleSystem>().startColor = Color.cyan;
                        break;
                    case "Red":
                        gibs.GetComponent<ParticleSystem>().startColor = Color.red;
                        break;
                    case "Green":
                        gibs.GetComponent<ParticleSystem>().startColor = Color.green;
                        break;
                    case "Yellow":
                        gibs.GetComponent<ParticleSystem>().startColor = Color.yellow;
                        break;
                    default:
                        Debug.Log("Not real");
                        break;
                }
            }

        }


        if (col.gameObject.tag == "Obstacle")
        {
            // Sparks are parented to this player so they move with it; the field keeps only the
            // latest one.
            sparks = Instantiate(sparksPrefab, col.contacts[0].point, Quaternion.LookRotation(new Vector3(0, 0, 1), rigid.velocity), transform) as GameObject;
            var emission = sparks.GetComponent<ParticleSystem>().emission;
            emission.rate = speed *100;
            sparks.GetComponent<ParticleSystem>().startSpeed = speed *10;
        }
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        // Any non-player contact keeps the latest sparks going, with the rate capped at 1000.
        if (col.gameObject.tag != "Player" && sparks)
        {
            var emission = sparks.GetComponent<ParticleSystem>().emission;
            emission.rate = Mathf.Clamp(speed * 100, 0, 1000);
            sparks.GetComponent<ParticleSystem>().startSpeed = speed;
        }
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag != "Player" && sparks)
        {
            // Detaching lets Sparks stop new emission at once while existing particles fade during
            // the second before destruction.
            Destroy(sparks, 1);
            sparks.transform.parent = null;
        }
    }

    private void LateUpdate()
    {
        speed = rigid.velocity.magnitude;
        velocityVector = rigid.velocity;
    }
}
