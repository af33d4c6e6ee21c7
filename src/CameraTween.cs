/*
 * Drives the overview camera. While the maze generator reports it is generating, the camera orbits
 * the vertical axis through the world origin at its own height. Once generation ends, it eases
 * toward a point one unit above the player start and snaps there when within 0.1 units. Awake
 * reads Manager and MazeGenerator from the object named manager, so that object must exist by
 * then.
 */
using UnityEngine;

public class CameraTween : MonoBehaviour 
{
	[HideInInspector]
	public bool isLerping;
	[HideInInspector]
	public bool isRotating;

	private Vector3 point;
	public float SpeedRotation=20;
	public float SpeedLerp=2f;
	
	private Vector3 lerpPosition;
	private Quaternion lerpRotation;
	
	private Vector3 startPosition;
	private Quaternion startRotation;
	
	private Manager scriptManager;
	private MazeGenerator scriptMazeGenerator;
	
	private void Awake()
	{
		scriptManager=GameObject.Find("manager").GetComponent<Manager>();
		scriptMazeGenerator=GameObject.Find("manager").GetComponent<MazeGenerator>();
	
		startPosition=gameObject.transform.position;
		startRotation=gameObject.transform.rotation;
		point=Vector3.zero;
		point.y=gameObject.transform.position.y;
		isRotating=true;
		isLerping=false;
	}
	
	private void Update()
	{
		if(!isLerping)
		{
			if(scriptMazeGenerator.IsGenerating())
			{
				Rotate();
			}
			else
			{
				isRotating=false;
				StartLerp(scriptManager.GetPlayerStartPosition()+Vector3.up*1,Quaternion.identity);
			}
		}
		
		if(isLerping)
		{
			Lerp();
		}
	}
	
	public void Rotate()
	{
		gameObject.transform.RotateAround (point, Vector3.up, SpeedRotation * Time.deltaTime);
	}
	
	private void Lerp()
	{
		// Each frame covers the fraction SpeedLerp*deltaTime of the remaining gap, e.g. 2*0.02 =
		// 4%, so motion slows near the target and the 0.1 cutoff ends it.
		gameObject.transform.position=Vector3.Lerp(gameObject.transform.position,lerpPosition,SpeedLerp*Time.deltaTime);
		gameObject.transform.rotation=Quaternion.Lerp(gameObject.transform.rotation,lerpRotation,SpeedLerp*Time.deltaTime);
	
		if(Vector3.Distance(gameObject.transform.position,lerpPosition)<0.1f)
		{
			StopLerp();
		}
	}
	
	public void StartLerp(Vector3 pos,Quaternion rot)
	{
		isLerping=true;
		lerpPosition=pos;
		lerpRotation=rot;
	}
	
	public void StopLerp()
	{
		isLerping=false;
		gameObject.transform.position=lerpPosition;
		gameObject.transform.rotation=lerpRotation;
	}

	public void ResetToStart()
	{
		isRotating=true;
		isLerping=false;
		gameObject.transform.position=startPosition;
		gameObject.transform.rotation=startRotation;
	}
}
