/*
 * Self-destructs 5 s after spawning and stops emitting once detached or after 1 s, e.g. spawned at
 * t=2 it stops after t=3 and is gone at t=7.
 */
using UnityEngine;

public class Sparks : MonoBehaviour
{
    float startTime;
    private void Start()
    {
        Destroy(gameObject, 5);
        startTime = Time.time;
    }

    private void Update()
    {
        if (!transform.parent)
        {
            var emission = gameObject.GetComponent<ParticleSystem>().emission;
            emission.rate = 0;
        }
        if (Time.time > startTime + 1)
        {
            var emission = gameObject.GetComponent<ParticleSystem>().emission;
            emission.rate = 0;
        }
    }
}
