/*
 * Orbits this object around the vertical axis through the origin, at its starting height, Speed
 * degrees per second.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour 
{

	private Vector3 point;
	public float Speed=2;

	private void Awake()
	{
		point=Vector3.zero;
		point.y=gameObject.transform.position.y;
	}
	
	private void Update()
	{
		gameObject.transform.RotateAround (point, Vector3.up, Speed * Time.deltaTime);
	}
}
