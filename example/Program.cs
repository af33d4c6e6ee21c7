/*
 * Reads the arguments, builds the maze scene and runs it frame by frame, printing each level's
 * map, fade and walk, and the day's changes, until the engine quits. Each level goes through three
 * states. While shown is false, the maze generates and frames are counted. The frame in which the
 * player appears prints the level. Once the fade reaches 0, the player walks until the exit hides
 * it; after LEVELS levels, Escape is pressed instead.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

//The example: `SIZE LEVELS SEED` plays the maze game, walking the player through LEVELS exits, then presses Escape;
//`pool` runs the object pools. It prints what a player would see.
public static class Program
{
	private const int MaxFrames=200000;

	public static int Main(string[] args)
	{
		// With the invariant culture, ToString("F2") and the printed vectors use a point as the
		// decimal separator, whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture=CultureInfo.InvariantCulture;
		if(args.Length>0 && args[0]=="pool")
		{
			return PoolScene.Run();
		}
		int size=args.Length>0 ? int.Parse(args[0]) : 11;
		int levels=args.Length>1 ? int.Parse(args[1]) : 0;
		GameScene scene=GameScene.Build(size,args.Length>2 ? int.Parse(args[2]) : 7);
		Light playerLight=scene.Player.GetComponent<Player>().LightPlayer.light;
		int level=1;
		bool shown=false;
		Vector3 cameraFrom=scene.GeneralCamera.transform.position;
		//Manager starts the first level in its Start, in the first frame.
		scene.Frame();
		int generationFrames=1;
		StringBuilder fade=new StringBuilder();
		StringBuilder graphics=new StringBuilder();
		int lastGraphics=-1;
		int footsteps=0;
		int hour=(int)scene.TimeManager.GetHour();
		bool lightOn=false;
		float birds=scene.Birds.volume;
		PrintLevelStart(scene,level);
		for(int frame=0;frame<MaxFrames;frame++)
		{
			scene.Frame();
			if(Engine.IsQuitting)
			{
				Console.WriteLine("quit");
				return 0;
			}
			if(!shown && scene.Player.activeSelf)
			{
				shown=true;
				PrintLevel(scene,generationFrames,cameraFrom);
				fade.Append("  fade from white: "+scene.Fade.color.a.ToString("F2"));
				footsteps=scene.Footsteps;
				// The frame that shows the player skips the rest of the loop, so fade sampling and
				// walking begin in the next frame.
				continue;
			}
			else if(!shown)
			{
				generationFrames++;
			}
			else if(!scene.Player.activeSelf)
			{
				// The player can be hidden again after being shown only when the exit has started
				// the next level. By then Manager.Size and the grid already hold the new level's
				// values, which PrintLevelStart reads.
				Console.WriteLine("  exit reached after "+scene.PathLength()+" cells: "+(scene.Footsteps-footsteps)+" footsteps; pillar graphics shown on the way:"+graphics);
				level++;
				PrintLevelStart(scene,level);
				shown=false;
				generationFrames=0;
				cameraFrom=scene.GeneralCamera.transform.position;
				graphics.Clear();
				lastGraphics=-1;
			}

			if((int)scene.TimeManager.GetHour()!=hour)
			{
				hour=(int)scene.TimeManager.GetHour();
				Console.WriteLine("  hour "+hour+": sun "+scene.TimeManager.light.intensity.ToString("F2"));
			}
			// An intensity of 1 or more counts as on: the light is 0.1 by day and 1 at night. It
			// is only followed while the player is shown.
			if(scene.Player.activeSelf && lightOn!=(playerLight.intensity>=1))
			{
				lightOn=!lightOn;
				Console.WriteLine("  player light "+(lightOn ? "on" : "off"));
			}
			// A change prints only when the volume reaches 0 or at least 0.15, so a change to any
			// value between them prints nothing.
			if(scene.Birds.volume!=birds && (scene.Birds.volume==0 || scene.Birds.volume>=0.15f))
			{
				Console.WriteLine("  birds "+(scene.Birds.volume==0 ? "silent" : "back")+": volume "+scene.Birds.volume.ToString("F2"));
			}
			birds=scene.Birds.volume;

			if(!shown)
			{
				continue;
			}
			// While the fade line is open, alpha is sampled every tenth frame. The frame in which
			// it reaches 0 prints the line and empties it, which lets the walk begin.
			if(fade.Length>0 && (frame%10==0 || scene.Fade.color.a<=0))
			{
				fade.Append(" "+scene.Fade.color.a.ToString("F2"));
				if(scene.Fade.color.a<=0)
				{
					Console.WriteLine(fade);
					fade.Clear();
				}
			}
			else if(fade.Length==0 && level<=levels)
			{
				scene.WalkStep();
				if(scene.Manager.ListActiveGraphicPillars.Count!=lastGraphics)
				{
					lastGraphics=scene.Manager.ListActiveGraphicPillars.Count;
					graphics.Append(" "+lastGraphics);
				}
			}
			else if(fade.Length==0)
			{
				Console.WriteLine("  Escape");
				// The key is down during the next Frame and cleared at its end, so it is pressed
				// again each frame until the scripts quit.
				Engine.PressKey(KeyCode.Escape);
			}
		}
		Console.WriteLine("still running after "+MaxFrames+" frames");
		return 1;
	}

	private static void PrintLevelStart(GameScene scene,int level)
	{
		Console.WriteLine("level "+level+": Size "+scene.Manager.Size+", grid "+scene.Generator.CurrentSize+" x "+scene.Generator.CurrentSize);
	}

	private static void PrintLevel(GameScene scene,int generationFrames,Vector3 cameraFrom)
	{
		MazeGenerator generator=scene.Generator;
		Console.WriteLine("  generated in "+generationFrames+" frames; the loading map (# hedge, . passage):");
		Texture2D map=(Texture2D)GameObject.Find("mazeTexture").renderer.material.mainTexture;
		for(int z=map.height-1;z>=0;z--)
		{
			StringBuilder row=new StringBuilder("  ");
			for(int x=0;x<map.width;x++)
			{
				row.Append(map.GetPixel(x,z).Equals(generator.MazeTextureColor1) ? '#' : '.');
			}
			Console.WriteLine(row);
		}
		Console.WriteLine("  leaves "+scene.Manager.MatPillarTop.color+" on the pillars' top and walls");
		Console.WriteLine("  start "+generator.StartPosition+", exit "+scene.Exit.transform.position);
		Vector3 camera=scene.GeneralCamera.transform.position;
		// Atan2(x,z) is the bearing around the vertical axis through the origin. For the first
		// level the camera starts at (0,40,-30), bearing 180°; at (30,40,0), bearing 90°, turned
		// is -90, which +360 and %360 make 270.
		float turned=(MathF.Atan2(camera.x,camera.z)-MathF.Atan2(cameraFrom.x,cameraFrom.z))*180/MathF.PI;
		Console.WriteLine("  overview camera orbited "+((turned+360)%360).ToString("F0")+" degrees around the centre at radius "+MathF.Sqrt(camera.x*camera.x+camera.z*camera.z).ToString("F1")+" while generating, now "+(scene.GeneralCamera.activeSelf ? "on" : "off"));
		Console.WriteLine("  player shown at "+scene.Player.transform.position+", "+scene.Manager.ListActiveGraphicPillars.Count+" pillar graphics shown");
	}
}
