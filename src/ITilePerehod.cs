/*
 * Spawns one walker as a child of this tile and moves it forward for its first 12 seconds. The
 * walker is copied at random from people[1] or people[2]. The copy is stored in people[0], so the
 * array needs at least three entries.
 */
using UnityEngine;

public class ITilePerehod : MonoBehaviour
{
    public GameObject[] people;
    private float timer = 0;

    void Start()
    {
        var pos = Vector3.zero;
        pos.y = 0.77f;
        // The integer overload of Random.Range excludes its upper bound, so rnd is 0 or 1.
        var rnd = Random.Range(0, 2);

        if (rnd == 0)
        {
            people[0] = (GameObject)Instantiate(people[1]);
            pos.x = 2f;
        }
        else
        {
            people[0] = (GameObject)Instantiate(people[2]);
            // It is turned half round, so starting at x = -2 it faces the other way from a walker
            // placed at x = 2.
            people[0].transform.Rotate(Vector3.up * 180);
            pos.x = -2f;
        }

        people[0].transform.parent = transform;
        people[0].transform.localPosition = pos;
    }

    void LateUpdate()
    {
        if (people[0] != null)
        {
            timer += Time.deltaTime;
            if (timer < 12)
            {
                // Moves along the walker's own forward axis at half a unit per second, about 6
                // units over 12 s.
                people[0].transform.Translate(Vector3.forward * Time.deltaTime / 2);
            }
        }
    }
}
