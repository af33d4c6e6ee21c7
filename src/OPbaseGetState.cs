using UnityEngine;

//Abstract state class, just to help the handle of the state.
public abstract class OPbaseGetState {
	//Reference to the script
	public OPbase script;
	//Abstract get function
	public abstract GameObject Get ();
}

//This state will be used when the rigidbody is not attached/off on the _ArrayObjects
public class OPbaseGetDefaultRigOff: OPbaseGetState {
	//Constructor
	public OPbaseGetDefaultRigOff ( OPbase scr ){
		script = scr;
	}
	/// <summary>
	/// Cycles through slots 0..Number-1. With Number 3, counters 0,1,2,3 pick slots 0,1,2,0.
	/// </summary>
	public override GameObject Get ( ){
		//Use the counter with the % instead of the length( I think is faster )
		GameObject _GO = script._ArrayObjects[script._iCounter % script.Number];
		//Pre set the object to true
		_GO.SetActive(true);
		//Iterate the counter
		script._iCounter++;
		return _GO;
	}
}

//This state is used for the _ArrayObjects that have rigidbody attached and ON.
public class OPbaseGetDefaultRigOn: OPbaseGetState {
	//Constructor
	public OPbaseGetDefaultRigOn ( OPbase scr ){
		script = scr;
	}
	/// <summary>
	/// The velocity reset runs after SetActive on every get, so a reused non-kinematic object
	/// starts at rest rather than keeping its last speed.
	/// </summary>
	public override GameObject Get ( ){
		//Use the counter with the % instead of the length( I think is faster )
		GameObject _GO = script._ArrayObjects[script._iCounter % script.Number];
		//Pre set the object to true
		_GO.SetActive(true);
		//Set the velocity
		_GO.GetComponent<Rigidbody>().velocity = Vector3.zero;
		//Set the angularVelocity
		_GO.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		//Iterate the counter
		script._iCounter++;
		return _GO;
	}
}
