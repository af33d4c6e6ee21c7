using UnityEngine;

/// <summary>
/// Pool of Number copies of Sample, all created in Awake. Get hands them out in a fixed cycle, so
/// once every copy is active the oldest one is handed out again without Exit being called.
/// </summary>
public class OPbase : MonoBehaviour {
	//So will be possible to see the right script name in the component view.
	public string Name = "N/D";

	public int Number; //Maximum number of object inside this object pool.
	public GameObject Sample; //Object used as model for the object pool

	//BY DEFAULT ALL BOOLEAN ARE FALSE! NOT TO SLOW DOWN THE CODE
	//IF YOU TICK MORE THAN ONE BOOLEAN BETWEEN RecallBaseOnTime AND RecallBaseOnDistance, THE SECOND WILL NOT BE EXECUTED.
	//THIS WAS A PRAGMATIC DECISION TO KEEP THE SIMPLICITY OF THE CODE.
	public bool RecallBaseOnTime; //True: Recall the object pool if the object is exited via time.
	/// <summary>
	/// Seconds, compared against Time.deltaTime summed while the object is active.
	/// </summary>
	public float RecallTime = 1; //Time used to remove the objects from the world

	public bool RecallBaseOnDistance; //True: Recall the object pool if the object is exited via distance.
	/// <summary>
	/// World units of path summed frame by frame, not the straight-line distance from the spawn
	/// point.
	/// </summary>
	public float RecallDistance = 1; //Distance used to remove the objects from the world

	//Used by State, counter to know what is the next object to enter.
	[HideInInspector]public int _iCounter;
	//Default position where to put the object after exit. Hidden in the component.	
	[HideInInspector]public Vector3 _returnVector = new Vector3 (-9999f, -9999f, -9999f);
	//Array of instantiated object from starting
	[HideInInspector]public GameObject[] _ArrayObjects;
	//STATE used to get the right type of object.
	private OPbaseGetState _GS;
	
	void Awake ( ){	
		// Zero or negative sizes become 1, so the array has a slot and the % Number in the get
		// states never divides by zero.
		if ( Number <= 0 ){
			Number = 1; //At least one
		}
		//Generating the array to store the instantiated values
		_ArrayObjects = new GameObject[Number];

		//Check if the Sample has a OPobject script. If not, will be generated
		GenerationgOPObjectScript ();

		//Check if the Name is default. If not, get the modified Name from the inspector.
		string _Name = CheckName ();

		//if both of these are false, the OP is not going to get recall from objects
		if ( !RecallBaseOnTime && !RecallBaseOnDistance ){
			// With no recall flag set, objects only return through Remove or RemoveAll.
			for ( int based = 0; based < Number; based++ ){
				//Instantiate
				GameObject _GO = (GameObject) Instantiate(Sample, transform.position, Quaternion.identity);
				//Give a naming
				_GO.name = _Name;
				//Add the object to the array
				_ArrayObjects[based] = _GO;
				//Set the _scriptPool to this so the object will be attached to this Object Pool
				_GO.GetComponent<OPobject>()._scriptPool = this;
				//Disable the object so it won't harm the game.
				_GO.SetActive(false);
			}
		}
		//If this is true, the _ArrayObjects are going to be recalled after RecallTime
		//in the OPdestroyDefaultTime script that are going to be attached to the Sample
		else if ( RecallBaseOnTime ){
			// This is an else-if, so when both flags are ticked only the time recall is set up.
			for ( int based = 0; based < Number; based++ ){
				//Instantiate
				GameObject _GO = (GameObject) Instantiate(Sample, transform.position, Quaternion.identity);
				//Give a naming
				_GO.name = _Name;
				//Add the object to the array
				_ArrayObjects[based] = _GO;
				//Set the _scriptPool to this so the object will be attached to this Object Pool
				OPobject _OPonGO                   = _GO.GetComponent<OPobject>();
				_OPonGO._scriptPool                = this;
				//Set the OPonGO so the enter function get extended by the Default Time State
				_OPonGO.ExtendEnter                = true;
				//Set the extended state
				_OPonGO.ExtendendEnterTipe = 1;
				//Disable the object
				_GO.SetActive(false);
				//Add a DestroyTime to the object pool
				_GO.AddComponent<OPdestroyDefaultTime>();
				//Set the TimeToDestroy with the RecallTime.
				_GO.GetComponent<OPdestroyDefaultTime>().TimeToDestroy = RecallTime;
			}
		}
		//If this is true, the _ArrayObjects are going to be recalled after RecallDistance
		//in the OPdestroyDefaultDistance script that are going to be attached to the Sample
		else if ( RecallBaseOnDistance ){
			for ( int baseOD = 0; baseOD < Number; baseOD++ ){
				//Instantiate
				GameObject _GO = (GameObject) Instantiate(Sample, transform.position, Quaternion.identity);
				//Give a naming
				_GO.name = _Name;
				//Add the object to the array
				_ArrayObjects[baseOD] = _GO;
				//Set the _scriptPool to this so the object will be attached to this Object Pool
				OPobject _OPonGO                = _GO.GetComponent<OPobject>();
				_OPonGO._scriptPool                = this;
				//Set the OPonGO so the enter function get extended by the Default Distance State
				_OPonGO.ExtendEnter                = true;
				//Set the extended state
				_OPonGO.ExtendendEnterTipe = 2;
				//Disable the object
				_GO.SetActive(false);
				//Add a OPdestroyDefaultDistance to the object pool
				_GO.AddComponent<OPdestroyDefaultDistance>();
				//Set the DistanceToDestroy with the RecallDistance.
				_GO.GetComponent<OPdestroyDefaultDistance>().DistanceToDestroy = RecallDistance;
			}
		}

		//Check if the Sample has a rigidbody so to setup the right return Object.
		//NOTE: if the sample has rigidbody the return component has to have too.
		//NOTE 2: this won't give you error, so be sure that is done correctly!
		if ( Sample.GetComponent<Rigidbody>() != null ){
			//Check if the rigidbody is kinematic or not
			if ( !Sample.GetComponent<Rigidbody>().isKinematic ){
				//Return a velocity = 0 to avoid to have objects with stupid speed.
				_GS = new OPbaseGetDefaultRigOn(this);
			}
			else{
				// A kinematic body is moved through its transform, so there is no velocity to
				// clear.
				_GS = new OPbaseGetDefaultRigOff(this);
			}	
		}
		else {
			// No Rigidbody on Sample, so the get state must not touch one.
			_GS = new OPbaseGetDefaultRigOff(this);	
		}

		//Finally set the sample to false.
		Sample.SetActive(false);
	}
	
	//Recall the _GS.Get() to retrieve the right object that has been generate, call the enter function.
	public GameObject Get ( ){
		// This never returns null. When all objects are out, it reactivates the one whose turn has
		// come round.
		GameObject _GO = _GS.Get();
		_GO.GetComponent<OPobject>().Enter();
		return _GO;
	}
	
	//Overload of Get to retrieve the object and set the position.
	public GameObject Get ( Vector3 pos ){
		GameObject _GO = _GS.Get();
		// Position is set before Enter because the distance state copies transform.position into
		// oldPos. Otherwise the jump to pos would count as travelled distance.
		_GO.transform.position = pos;
		_GO.GetComponent<OPobject>().Enter();
		return _GO;
	}
	
	//Overload of Get to retrieve the object and set the position and rotation.
	public GameObject Get ( Vector3 pos, Quaternion rot ){
		GameObject _GO = _GS.Get();
		_GO.transform.position = pos;
		_GO.transform.rotation = rot;
		_GO.GetComponent<OPobject>().Enter();
		return _GO;
	}
	
	//Recall an Object from the world.
	public void Remove ( GameObject obj ){
		//Recall the Exit(); function that is located inside the OPobject script attached to the instantiated objects.
		obj.GetComponent<OPobject>().Exit();
		//Set the position to a default one
		obj.transform.position = _returnVector;
		// Remove leaves _iCounter alone, so a freed slot is reused only when the counter comes
		// back round to it.
		obj.SetActive(false);
	}
	
	//Recall all the active objects from the world
	public void RemoveAll ( ){
		// Inactive objects are skipped, so Exit runs once per object that was handed out.
		for ( int baseRemoveAll = 0; baseRemoveAll < Number; baseRemoveAll++ ){
			GameObject _GO = _ArrayObjects[baseRemoveAll];
			if ( _GO.activeSelf ){
				//Recall the Exit(); function that is located inside the OPobject script attached to the instantiated objects.
				_GO.GetComponent<OPobject>().Exit();
				//Set the position to a default one
				_GO.transform.position = _returnVector;
				_GO.SetActive(false);
			}
		}
	}
	
	
	/// <summary>
	/// With the default "N/D", a Sample named "Bullet" gives clones named "(clone)Bullet".
	/// </summary>
	string CheckName ( ){
		//Name are default, set to the model name (Sample).
		if ( Name.Equals("N/D") ){
			return "(clone)" + Sample.name;
		}
		return Name;
	}
	
	/// <summary>
	/// Must run before the clones are made so each clone copies an OPobject. The Awake loops call
	/// GetComponent&lt;OPobject&gt;() with no null check.
	/// </summary>
	void GenerationgOPObjectScript ( ){
		//Get the OPobject script!
		OPobject _OPonSample = Sample.GetComponent<OPobject>();
		//Check if this variable is null or not.
		if ( _OPonSample == null ){
			//Add a script to the sample.
			Sample.AddComponent<OPobject>();
		}
	}
	
	void ErrorCheckOnSample ( ){
		//Get the OPobject script!
		OPobject _OPonSample = Sample.GetComponent<OPobject>();
		//Check if this variable is null or not.
		if ( _OPonSample == null ){
			Debug.LogWarning ("Missing script OPobject on Sample");
		}
	}
}
