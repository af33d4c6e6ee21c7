using UnityEngine;

//This script is the most important of all the backpalte of the ObjectPool.
//Just the beginning, full of possibility.

//The script is already full of comment but basically i've used a State to make this work.

public class OPobject : MonoBehaviour {
	//Bool to check if there are some Extension to apply
	public bool ExtendEnter;
	/// <summary>
	/// 1 selects the time state and 2 the distance state. Any other value falls back to the
	/// default.
	/// </summary>
	public int ExtendendEnterTipe;
	
	public bool ExtendExit;
	/// <summary>
	/// Every value currently gives the default exit state.
	/// </summary>
	public int ExtendedExitTipe;
	
	//Reference to the script object which own it, get defined by the OPbase when the sample is instantiated.
	[HideInInspector]public OPbase _scriptPool;
	
	//Advanced state to extend the possibility to create which will happends when the object is removed or reset.
	private OPobjectEnter _ENS;
	private OPobjectExit _EXS;
	
	/// <summary>
	/// The states are chosen once here. Changing the flags after Awake does not change them.
	/// </summary>
	void Awake ( ){
		if ( !ExtendEnter ){
			_ENS = new OPobjectEnterDefault(this);
		}
		else{
			switch ( ExtendendEnterTipe ){
					case 1:
						_ENS = new OPobjectEnterTime(this);
						break;
					case 2:
						_ENS = new OPobjectEnterDistance(this);
						break;
					default:
						_ENS = new OPobjectEnterDefault(this);
						break;
			}
		}
		
		if ( !ExtendExit ){
			_EXS = new OPobjectExitDefault(this);
		}
		else{
			switch ( ExtendedExitTipe ){
					default:
						_EXS = new OPobjectExitDefault(this);
						break;
			}
		}
	}
	//Recall the State to enter the event. Call this with an object by the OPbase script. So the object will be 
	//slipghtly modified to fit the current needs.
	//NOTE: if you take a modify an object from outside the script, be sure to call this function as last step of
	//the modify, or the Extended state will get overridden by the default one.
	public void Enter ( ){
		// Call this after moving the object, because the distance state reads the current
		// position.
		_ENS.Enter();
	}
	//Call the state to exit the event. This is called from a OPbase script.
	public void Exit ( ){
		_EXS.Exit();
	}
	//NOTE: if you call Get(); or Remove(); function in the script, this will overwrite the state, so you won't have
	//your state extended but a default one. 
}
