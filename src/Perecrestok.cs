using UnityEngine;

public class Perecrestok : MonoBehaviour {

	//cars on perecrestok
	public GameObject[] cars;
	
	bool needCar;
	float timer;
	
	/// <summary>
	/// Slots 0 and 1 hold the two live cars and are overwritten, so prefabs must sit from index 2;
	/// Random.Range(2,5) picks 2, 3 or 4.
	/// </summary>
	void Update () 
	{
		if(needCar == false)
		{
		// store all cars into array and initiate from prefub random object in 2 side , move on
		cars[0] = (GameObject)Instantiate(cars[Random.Range(2,5)]);
		cars[0].transform.parent = transform;
		cars[0].transform.localPosition = new Vector3(Random.Range(-8,-4),0.8f,-0.4f);
		cars[0].transform.Rotate(Vector3.up * 90);
		
		cars[1] = (GameObject)Instantiate(cars[Random.Range(2,5)]);
		cars[1].transform.parent = transform;
		// Random.Range with reversed bounds still gives an integer from 5 to 8.
		cars[1].transform.localPosition = new Vector3(Random.Range(8,4),0.8f,0.4f);
		cars[1].transform.Rotate(Vector3.down * 90);
		
		needCar = true;
		}
		else if(needCar == true)
		{
			// If either car is destroyed elsewhere, movement and the 7-second reset both stop for
			// this crossing.
			if(cars[0] == null || cars[1] == null)
			{
			return;
			}
		cars[0].transform.Translate(Vector3.forward * Time.deltaTime * 2);
		// car second drive whats more fast
		cars[1].transform.Translate(Vector3.forward * Time.deltaTime * 1.5f);
		
		timer += Time.deltaTime;
		// when cars got 7 seconds, we destroy all cars on perecrestok
			if(timer > 7.0f)
			{ 
			Destroy(cars[0]);
			Destroy(cars[1]);
			needCar = false;
			timer = 0.0f;
			}
		}
	}
}
