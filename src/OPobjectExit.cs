using UnityEngine;

//Abstract class to simply the State System.
public abstract class OPobjectExit {
	//Reference to the script.
	public OPobject script;
	//Abstract functions
	public abstract void Exit ();
}

//Default state when the object is returned to the ObjectPool
public class OPobjectExitDefault: OPobjectExit {
	/// <summary>
	/// Does nothing. Remove still moves the object to _returnVector and deactivates it.
	/// </summary>
	public OPobjectExitDefault ( OPobject scr ){
		script = scr;
	}
	//Empty. It's just a basic state.
	public override void Exit ( ){}
}
