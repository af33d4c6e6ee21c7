using UnityEngine;

//Base state class, just an easy way to handle the question with if true or false.
public abstract class OPexitSpawnState {
	//Reference to the script.
	public OPexit script;
	//Abstract function
	public abstract void Spawn ();
}

//Spawning without force attached
public class OPexitSpawnDefaultForceOff : OPexitSpawnState {
	//Constructor
	public OPexitSpawnDefaultForceOff ( OPexit scr ){
		script = scr;
	}
	//Overriding the function
	public override void Spawn ( ){
		// Spawns at this object's position and rotation. The returned object is not kept.
		script.Pool.Get(script.gameObject.transform.position, script.gameObject.transform.rotation);
	}
}

//Spawning with force attached
public class OPexitSpawnDefaultForceOn : OPexitSpawnState {
	//Constructor
	public OPexitSpawnDefaultForceOn ( OPexit scr ){
		script = scr;
	}
	//Overriding the function
	public override void Spawn ( ){
		// The pooled object needs a Rigidbody. The force is added after Get, so the velocity reset
		// inside Get does not cancel the shot.
		GameObject _GO = script.Pool.Get(script.gameObject.transform.position, script.gameObject.transform.rotation);
		//Add the force, the object has been shooted
		_GO.GetComponent<Rigidbody>().AddForce(script.transform.forward * script.Force);
	}
}
