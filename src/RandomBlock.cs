using UnityEngine;

public class RandomBlock : MonoBehaviour {

	// prefubs blocks
	public GameObject[] blocks;
	
	int lenght;
	
	//when starts, we initiate(создавать) random blocks
	void Start ()
	{
	// Slot 0 is replaced by the chosen copy, so the prefabs must start at index 1.
	lenght = blocks.Length;
	blocks[0] = (GameObject)Instantiate(blocks[Random.Range(1,lenght)]);
	blocks[0].transform.parent = transform;
	blocks[0].transform.localPosition = Vector3.zero;
	}
}
