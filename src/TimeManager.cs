/*
 * Moves the directional light and both camera background colours through ArraysLenght keyframes,
 * one per TimePerHour seconds, blending each value from the current keyframe toward the next and
 * wrapping to the first after the last.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
	
	public int ArraysLenght = 6;
	
	public Camera CameraPlayer;
	public Camera CameraGeneral;

	public Transform[] LightDirections;
	public float[] LightIntensities;
	public Color[] LightColors;
	public Color[] SkyColors;
	
	Transform dirLight;
	
	float timer;
	
	public float TimePerHour = 10f;
	
	float currentValue;
	int currentArrayPosition;
	float lightRotationValue;
	float lightIntensityValue;
	float lightColorValue;
	float skyColorValue;
	Quaternion matRot;

	// Use this for initialization
	void Awake () {
		// With the default length of 6 this starts at keyframe 0; each of the four arrays needs at
		// least ArraysLenght entries.
		currentArrayPosition = 6 % ArraysLenght;
		transform.rotation = LightDirections[currentArrayPosition].rotation;
		light.intensity = LightIntensities[currentArrayPosition];
		light.color = LightColors[currentArrayPosition];
		SetSkyColor (SkyColors[currentArrayPosition]);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if ( timer > TimePerHour ){
			// Subtracting instead of zeroing keeps the leftover, so a timer of 10.3 with
			// TimePerHour 10 carries 0.3 into the next hour.
			timer -= TimePerHour;
			Passage();
		}
		
		// Each frame adds its share of an hour, so the blend factors rise from 0 toward 1 over
		// TimePerHour seconds until Passage resets them.
		currentValue = Time.deltaTime / TimePerHour;
		
		lightRotationValue += currentValue;
		transform.rotation = Quaternion.Slerp(LightDirections[currentArrayPosition].rotation, LightDirections[(currentArrayPosition+1) % ArraysLenght].rotation, lightRotationValue); 
		lightIntensityValue += currentValue;
		light.intensity = Mathf.Lerp(LightIntensities[currentArrayPosition], LightIntensities[(currentArrayPosition+1) % ArraysLenght], lightIntensityValue);
		lightColorValue += currentValue;
		light.color = Color.Lerp(LightColors[currentArrayPosition], LightColors[(currentArrayPosition+1) % ArraysLenght], lightColorValue);
		skyColorValue += currentValue;
		SetSkyColor (Color.Lerp (SkyColors[currentArrayPosition], SkyColors[(currentArrayPosition+1) % ArraysLenght], skyColorValue));
	}
	
	public float GetHour(){
		// Keyframe index plus the fraction blended so far, e.g. 2.5 halfway from keyframe 2 to 3.
		return currentArrayPosition + skyColorValue;
	}
	
	void Passage(){
		currentArrayPosition++;
		
		if ( currentArrayPosition >= ArraysLenght ){
			currentArrayPosition = 0;
		}
		lightRotationValue = 0;
		lightIntensityValue = 0;
		lightColorValue = 0;
		skyColorValue = 0;
	}
	
	void SetSkyColor(Color color){
		CameraPlayer.backgroundColor = color;
		CameraGeneral.backgroundColor = color;
	}
}
