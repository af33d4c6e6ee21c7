/*
 * Detaches from its parent, then each frame follows Target's position and turns so its forward
 * axis points straight up, with its up axis tilted toward the object named player.
 */
using UnityEngine;

public class FaroBillboard : MonoBehaviour 
{
	public Transform Target;

	private Transform PlayerTransform;

	private void Awake()
	{
		if(transform.parent!=null)
		{
			transform.parent=null;
		}

		PlayerTransform=GameObject.Find("player").transform;
	}

	private void Update()
	{
		gameObject.transform.position=Target.position;
		gameObject.transform.LookAt(gameObject.transform.position+Vector3.up,PlayerTransform.position-gameObject.transform.position);
	}
}
