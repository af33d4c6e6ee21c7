/*
 * On Awake, lowers this object in world space by Manager's PillarHeight.
 */
using UnityEngine;

public class HeightDecreaser : MonoBehaviour
{
	private void Awake()
	{
		gameObject.transform.Translate(0,-GameObject.Find("manager").GetComponent<Manager>().PillarHeight,0,Space.World);
	}
}
