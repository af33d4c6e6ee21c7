using UnityEngine;

//This is an EXAMPLE script, so you could modify to fit to what you need or find the one that fit you perfectly.
//Basically it's just a simple solution to get an object from the pool.
//It contains an example of how to modify the enter() variable inside the object, but the rigidbodies (just as info)
//are attached to the sample, so they are already setted at the correct values.
public class OPexit : MonoBehaviour {
	//Public variable visible inside the component.
	public OPbase Pool;
	/// <summary>
	/// Read only in Awake. Changing it afterwards keeps the state already chosen.
	/// </summary>
	public bool AddForce;
	/// <summary>
	/// Multiplies this object's forward vector. It is used only when AddForce is true.
	/// </summary>
	public float Force;
	
	private OPexitSpawnState _ST;
	
	//Check if AddForce is True or False, this will define the state we are going to use.
	void Awake ( ){
		// Pool must be assigned and its Awake must have run before Spawn is called.
		if ( AddForce ){
			_ST = new OPexitSpawnDefaultForceOn(this);
		}
		else{
			_ST = new OPexitSpawnDefaultForceOff(this);
		}
	}
	
	//Function that can be recalled by an event
	public void Spawn ( ){
		//Get the object with the default parameters.
		_ST.Spawn();
	}
}
