using UnityEngine;

//Abstract class to simply the State System.
public abstract class OPobjectEnter {
	//Reference to the script.
	public OPobject script;
	//Abstract functions
	public abstract void Enter ();
}

//Default state when the object is taken from the ObjectPool
public class OPobjectEnterDefault: OPobjectEnter {
	/// <summary>
	/// Does nothing. It is used when no recall component is attached.
	/// </summary>
	public OPobjectEnterDefault ( OPobject scr ){
		script = scr;
	}
	//Empty. It's just a basic state.
	public override void Enter ( ){}
}

//Extended version the Object get recalled to the pool via a timer. So the timer will get set to 0. To be used
//with the Default Time state inside the OPdestroyDefaultTime scipt
public class OPobjectEnterTime: OPobjectEnter {
	public OPobjectEnterTime ( OPobject scr ){
		script = scr;
	}
	//Set the extended part to zero.
	public override void Enter ( ){
		// Needs an OPdestroyDefaultTime on the same object, which OPbase adds in its time branch.
		script.GetComponent<OPdestroyDefaultTime>().Timer = 0;
	}
}

//Extended version of the Object get recalled to the pool via a distance. So the traveledDistance will get set to
//0 so to have enough space to get traveled and oldPos and newPos has the same value, so not to have
//strange results when entering a new distance.
//This script has to be used with the State Default Distance inside the OPdestroyDefaultDistance script
public class OPobjectEnterDistance: OPobjectEnter {
	public OPobjectEnterDistance ( OPobject scr ){
		script = scr;
	}
	public override void Enter ( ){
		//Setting the traveledDistance at 0
		OPdestroyDefaultDistance _DD = script.GetComponent<OPdestroyDefaultDistance>();
		_DD.TraveledDistance = 0;
		//And setting the oldPos and newPos with the position, so not to have problem with the next iteration.
		_DD.oldPos = _DD.newPos = script.transform.position;
	}
}
