/*
 * Switches the player's own light between day and night settings from the directional light's
 * intensity, asks the manager each physics step to enable pillar graphics for the cell below the
 * player, and plays a footstep each time the player has moved more than FootDistance.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	public Color LightColorDay;
	public Color LightColorNight;
	
	Light dirLightRef;

	public GameObject LightPlayer;
	
	Manager scriptManager;

	bool isWalking = true;
	Vector3 OldPos;
	
	public float FootDistance = 0.5f;
	
	bool isLightOn;
	
	public float LightOnAt = 0.1f;
	// Use this for initialization
	void Awake () {
		scriptManager = GameObject.Find("manager").GetComponent<Manager>();
		dirLightRef = GameObject.Find("dirLight").light;
		LightOff();
	}
	
	void Update(){
		// Above LightOnAt the day setting is kept; at or below it the night light comes on, and
		// isLightOn makes each switch happen once per crossing.
		if ( dirLightRef.intensity > LightOnAt ) {
			if ( isLightOn ){
				LightOff();
		}}
		else if ( !isLightOn ){
			LightOn();
		}
	}
	
	void FixedUpdate(){
		PillarsGraphicCheck();
		CheckFootsteps();
	}
	
	public void PillarsGraphicCheck(){
		RaycastHit hit;
		if ( Physics.Raycast(gameObject.transform.position, -Vector3.up, out hit, 512) ){
			// The hit collider's parent is expected to carry a Pillar component.
			scriptManager.EnablePillarsGraphic( hit.collider.transform.parent.gameObject.GetComponent<Pillar>().CurrentCell );
		}
	}
	
	void LightOn(){
		LightPlayer.light.color = LightColorNight;
		LightPlayer.light.intensity = 1;
		isLightOn = true;
	}
	
	void LightOff(){
		LightPlayer.light.color = LightColorDay;
		LightPlayer.light.intensity = 0.1f;
		isLightOn = false;
	}
	
	void CheckFootsteps(){
		//It's necessary to check if i'm walking or not, to play footsteps or not.
		if ( isWalking && Vector3.Distance(OldPos, gameObject.transform.position) > FootDistance ) {
			
			OldPos = gameObject.transform.position;
			// The footstep is placed one unit below the player's position.
			scriptManager.scriptAudioManager.PlayFootstep(gameObject.transform.position - Vector3.up);
		}
	}
}
