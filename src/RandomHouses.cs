using UnityEngine;


public class RandomHouses : MonoBehaviour
{
	// prefubs houses
	public GameObject[] buks;
	
	public bool twoSide,rightSide;
	
	
	
	void Start()
	{
		InitiateBuks();
		Destroy(this);
	}
	
	private void InitiateBuks()
	{
		// Index 0 is overwritten with the spawn, so candidates are indices 1 to 6 and the array
		// needs at least 7 entries.
		int houseIndex = Random.Range( 1, 7);
		float roll = Random.Range(0.0f,1.0f);
		
		// Half of the spots stay empty.
		if(roll > 0.5f)
		{
			if(!twoSide) // random initiate houses
			{
				buks[0] = (GameObject)Instantiate(buks[houseIndex]);
				buks[0].transform.parent = transform;
				buks[0].transform.localPosition = Vector3.zero;
				
				if(rightSide) // set houses in parralel drive
				{
				buks[0].transform.Rotate(Vector3.up * 180);
				}
			}
			else if(twoSide) // initiate houses in two sides of road
			{
				buks[0] = (GameObject)Instantiate(buks[houseIndex]);
				buks[0].transform.parent = transform;
				buks[0].transform.localPosition = Vector3.zero;
				buks[0].transform.Rotate(Vector3.up * 180);
				
				// Only a quarter of spots get a second house opposite the first.
				if(roll > 0.75f)
				{
					// we dont need initiate crossroad with similar type houses, so we minus|plus random num if it houses
					if(houseIndex > 2) 
					{
					houseIndex -= 1;
					}
					else if(houseIndex < 6) 
					{
					houseIndex += 1;
					}
						
				buks[0] = (GameObject)Instantiate(buks[houseIndex]);
				buks[0].transform.parent = transform;
				buks[0].transform.localPosition = Vector3.zero;
				}
			}
		}
	}
}
