using UnityEngine;

//This part add to the object pool the possibility to remove the objects when a certain distance has been reached 
//BY ITSELF, so you won't need to recall the "Remove()" function.
//EXAMPLE OF USE: sounds effects, particles effects or decal. When they reach their maximum distance, they get removed.
public class OPdestroyDefaultDistance : MonoBehaviour {
	//Setted manually, after that distance, the object will be removed from the world.
	public float DistanceToDestroy;
	//Visible inside the component. Just for checking purpose
	public float TraveledDistance;
	//Helpers that store the position to check the distance. Not visible.
	[HideInInspector]public Vector3 oldPos;
	/// <summary>
	/// Enter resets both positions. Without that, the first frame after reuse would add the jump
	/// from the old spot.
	/// </summary>
	[HideInInspector]public Vector3 newPos;
	/// <summary>
	/// Inactive objects get no Update, so the distance grows only while the object is out. Removal
	/// happens once the distance is strictly greater than DistanceToDestroy.
	/// </summary>
	void Update ( ){
		//Set the newPos with the position
		newPos = transform.position;
		//Increment the distance
		TraveledDistance += (newPos - oldPos).magnitude;
		//Check if the distance is greater than the one you inserted inside the script
		if ( TraveledDistance > DistanceToDestroy ){
			//Recall the object to the object pool
			gameObject.GetComponent<OPobject>()._scriptPool.Remove( gameObject );
		}
		//Set the oldPos to the newPos to prepare the next iteration
		oldPos = newPos;
	}
}
