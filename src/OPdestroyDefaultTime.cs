using UnityEngine;

//This part add to the object pool the possibility to remove the objects when a certain amount of time has passed 
//BY ITSELF, so you won't need to recall the "Remove()" function.
//EXAMPLE OF USE: sounds effects, particles effects or decal. When they have completed their duration, they get removed
//without the needing of using an animation event/co-routine.
public class OPdestroyDefaultTime : MonoBehaviour {
	//Setted manual, after that amount of time, the object will be removed from the world.
	public float TimeToDestroy;
	//Public, just for double-checking.
	public float Timer;
	/// <summary>
	/// Timer grows only while active and is set to 0 on Enter. With TimeToDestroy 1 at 60 fps,
	/// removal happens on about the 61st frame.
	/// </summary>
	void Update ( ){
		//Increment time
		Timer += Time.deltaTime;
		//Check if the Timer has surpassed the TimeToDestroy that has been inserted.
		if ( Timer > TimeToDestroy ){
			//Send back the gameObject to the _scriptPool attached to it.
			gameObject.GetComponent<OPobject>()._scriptPool.Remove( gameObject );
		}
	}
}
