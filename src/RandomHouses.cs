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
		int lenBuks = Random.Range( 1, 7);
		float randomBl = Random.Range(0.0f,1.0f);
		
		// Half of the spots stay empty.
		if(randomBl > 0.5f)
		{
			if(!twoSide) // random initiate houses
			{
				buks[0] = (GameObject)Instantiate(buks[lenBuks]);
				buks[0].transform.parent = transform;
				buks[0].transform.localPosition = Vector3.zero;
				
				if(rightSide) // set houses in parralel drive
				{
				buks[0].transform.Rotate(Vector3.up * 180);
				}
			}
			else if(twoSide) // initiate houses in two sides of road
			{
				buks[0] = (GameObject)Instantiate(buks[lenBuks]);
				buks[0].transform.parent = transform;
				buks[0].transform.localPosition = Vector3.zero;
				buks[0].transform.Rotate(Vector3.up * 180);
				
				// Only a quarter of spots get a second house opposite the first.
				if(randomBl > 0.75f)
				{
					// we dont need initiate crossroad with similar type houses, so we minus|plus random num if it houses
					if(lenBuks > 2) 
					{
					lenBuks -= 1;
					}
					else if(lenBuks < 6) 
					{
					lenBuks += 1;
					}
						
				buks[0] = (GameObject)Instantiate(buks[lenBuks]);
				buks[0].transform.parent = transform;
				buks[0].transform.localPosition = Vector3.zero;
				}
			}
		}
	}
}
