/*
 * Each frame reloads the scene on Reset and centres the camera on the mean position of
 * Player-tagged objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraScript : MonoBehaviour
{
    private GameObject[] players;
    private Vector3 averagePos;
    void Update()
    {
        if (Input.GetButtonDown("Reset"))
        {
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        }

        players = GameObject.FindGameObjectsWithTag("Player");

        averagePos = Vector3.zero;
        for (int i = 0; i < players.Length; i++)
        {
            averagePos += players[i].transform.position;
        }
        if (players.Length > 0)
        {
            averagePos /= players.Length;
        }

        // Example: players at (4,0) and (20,0) average to (12,0), which is clamped to (10,0); with
        // no players the camera sits at the origin.
        averagePos = Vector2.ClampMagnitude(averagePos, 10);

        transform.position = new Vector3(averagePos.x, averagePos.y, -10);
    }
}
