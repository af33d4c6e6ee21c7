/*
 * Lowers a pillar by the manager's pillar height and, on request, borrows a graphic from the
 * manager's pool, parents it to the pillar and lists the pillar as active; disabling undoes each
 * step in reverse.
 */
using UnityEngine;

public class Pillar : MonoBehaviour {
	public Cell CurrentCell;
	
	Manager scriptManager;
	
	public bool isGraphicEnabled;
	public GameObject currentGraphic;
	
	// Use this for initialization
	void Awake(){
		scriptManager = GameObject.Find("manager").GetComponent<Manager>();
	}
	
	public void DecreaseHeight(){
		gameObject.transform.Translate(0, -scriptManager.PillarHeight, 0, Space.World );
	}
	
	public void EnableGraphic(){
		if ( !isGraphicEnabled ){
			currentGraphic = scriptManager.PoolPillarGraphic.Get(gameObject.transform.position, gameObject.transform.rotation);
			scriptManager.ListActiveGraphicPillars.Add(this);
			currentGraphic.transform.parent = transform;
			isGraphicEnabled = true;
		}
		
	}
	
	public void DisableGraphic(){
		
		// The flag keeps a second call from handing the same graphic back to the pool twice or
		// taking a second one.
		if ( isGraphicEnabled ){
			currentGraphic.transform.parent = null;
			scriptManager.ListActiveGraphicPillars.Remove(this);
			scriptManager.PoolPillarGraphic.Remove(currentGraphic);
			currentGraphic = null;
			isGraphicEnabled = false;
		}	
	}
}
