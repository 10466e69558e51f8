/*
 * Jitters the object in LateUpdate, after all Update calls, by a random x and y offset whose range
 * decays one unit per second, so 0.5 reaches 0 in half a second.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public bool startShake;
    public float shakeIntesity;
    int index;
    Vector3 startPos;
    private void LateUpdate()
    {
        if(startShake)
        {
            startPos = transform.position;
            startShake = false;
        }
        shakeIntesity -= Time.deltaTime;
        shakeIntesity = Mathf.Clamp(shakeIntesity, 0, 1);
        RandomLerp();
    }

    void RandomLerp()
    {
        // A Lerp with t of 1 returns its second argument, so startPos has no effect on the result.
        transform.position = Vector3.Lerp(startPos, transform.position + new Vector3(Random.Range(-shakeIntesity, shakeIntesity), Random.Range(-shakeIntesity, shakeIntesity), -10), 1);
    }
}
