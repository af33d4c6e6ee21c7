/*
 * Fades a full-screen GUITexture. FadeIn starts it opaque white and lowers alpha by FadeSpeed per
 * second until it reaches zero. FadeOut starts it clear and raises alpha until it reaches one.
 * Only one direction is active at a time.
 */
using UnityEngine;

public class FadeManager : MonoBehaviour 
{
	public float FadeSpeed=1;
	public GUITexture GuiFade;
	
	private bool isFadeIn;
	private bool isFadeOut;
	
	private void Awake () 
	{
		if(GuiFade==null)
		{
			GuiFade=GameObject.Find("guiFade").guiTexture;
		}
		GuiFade.color=Color.clear;
	}
	
	private void Update () 
	{
		Color colorTmp;
		if(isFadeIn)
		{
			colorTmp=GuiFade.color;
			colorTmp.a=colorTmp.a-(Time.deltaTime*FadeSpeed);
			GuiFade.color=colorTmp;
			
			if(GuiFade.color.a<=0)
			{
				isFadeIn=false;
			}
		}
		else if(isFadeOut)
		{
			colorTmp=GuiFade.color;
			colorTmp.a=colorTmp.a+(Time.deltaTime*FadeSpeed);
			GuiFade.color=colorTmp;
			
			if(GuiFade.color.a>=1)
			{
				isFadeOut=false;
			}
		}
	}
	
	public void FadeIn()
	{
		isFadeOut=false;
		GuiFade.color=Color.white;
		isFadeIn=true;
	}
	
	public void FadeOut()
	{
		isFadeIn=false;
		GuiFade.color=Color.clear;
		isFadeOut=true;
	}
}
