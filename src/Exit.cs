/*
 * Places the exit trigger and the Faro object at the same point, and advances the level when a
 * collider on layer 8 enters the trigger.
 */
using UnityEngine;

public class Exit : MonoBehaviour 
{
	public GameObject Faro;

	private Manager scriptManager;

	private void Awake()
	{
		scriptManager=GameObject.Find("manager").GetComponent<Manager>();
	}
	
	public void Move(Vector3 position)
	{
		gameObject.transform.position=position;
		Faro.gameObject.transform.position=position;
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.collider.gameObject.layer==8)
		{
			scriptManager.NextLevel();
		}
	}
}
