/*
 * Spawns a car copy in a random lane and, once the main camera gets close, drives it forward and
 * scrolls a looping water object.
 */
using UnityEngine;

public class Car : MonoBehaviour {
    private GameObject myCar;
    public GameObject carGO, waterGO;
    private float t;
    private Transform cTransform;
    void Start() {
        myCar = (GameObject) Instantiate(carGO);
        myCar.transform.parent = transform;
        // The integer Random.Range excludes its max, so a is -1, 0 or 1, which puts the car at x
        // 0.4, 0 or -0.4.
        int a = Random.Range(-1, 2);
        myCar.transform.localPosition = new Vector3(-0.4f * a, 1f, 6);
        cTransform = Camera.main.transform;
    }
    void LateUpdate() {
        if (cTransform.position.z - transform.position.z > -12) {
            if (cTransform.position.z - transform.position.z > -6) myCar.transform.Translate(Vector3.forward * Time.deltaTime * 5);
            waterGO.transform.Translate(Vector3.left * Time.deltaTime / 3);
            // Wraps the water back by 8 units once it scrolls past -5.
            if (waterGO.transform.localPosition.x < -5) waterGO.transform.localPosition += Vector3.right * 8;
        }
    }
}
