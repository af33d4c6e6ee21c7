/*
 * Builds two pools of three objects, one that recalls by time and one by distance, each with its
 * own spawner, then runs 120 frames of GameScene.Step and prints every change in which pool
 * objects are out. Build must come first: its Engine.Reset empties the engine's static scene, and
 * its Engine.Play wakes the scripts before Run's first spawn.
 */
using System;
using UnityEngine;

//The host's part of the object pool: two pools that send their objects back by themselves, one after RecallTime
//and one, whose sample has a Rigidbody, after RecallDistance, each fed by a spawner as an event would.
public class PoolScene
{
	public OPbase TimePool;
	public OPbase DistancePool;
	public OPexit Spawner;
	public OPexit Cannon;

	public static PoolScene Build()
	{
		Engine.Reset();
		PoolScene scene=new PoolScene();
		GameObject spark=new GameObject("spark");
		spark.SetActive(false);
		scene.TimePool=GameScene.Pool("timePool",spark,3);
		scene.TimePool.RecallBaseOnTime=true;
		scene.TimePool.RecallTime=1;

		GameObject ball=new GameObject("ball");
		ball.SetActive(false);
		ball.AddComponent<Rigidbody>();
		scene.DistancePool=GameScene.Pool("distancePool",ball,3);
		scene.DistancePool.Name="cannonball";
		scene.DistancePool.RecallBaseOnDistance=true;
		scene.DistancePool.RecallDistance=4;

		scene.Spawner=AddSpawner("spawner",new Vector3(0,0,5),Quaternion.Euler(0,45,0),scene.TimePool);
		scene.Cannon=AddSpawner("cannon",new Vector3(0,1,0),Quaternion.Euler(0,90,0),scene.DistancePool);
		scene.Cannon.AddForce=true;
		// Added once, a force of 250 acts over one physics step of 0.02 s on Rigidbody's mass of
		// 1. That gives a velocity of 250*0.02 = 5 units/s, so a ball would pass the
		// RecallDistance of 4 in about 0.8 s, or 40 frames.
		scene.Cannon.Force=250;
		Engine.Play();
		return scene;
	}

	public static int Run()
	{
		PoolScene scene=Build();
		OPbase[] pools={scene.TimePool,scene.DistancePool};
		bool[,] wasOut=new bool[pools.Length,3];
		Console.WriteLine("pool: timePool recalls after "+scene.TimePool.RecallTime+" s, distancePool after "+scene.DistancePool.RecallDistance+" units; the cannon pushes along +x with force "+scene.Cannon.Force);
		for(int frame=0;frame<120;frame++)
		{
			// Frames 0, 20 and 40 spawn: three times, as many objects as each pool holds.
			// Time.time is printed before Engine.Frame advances it, so these lines read 0.00, 0.40
			// and 0.80 s.
			if(frame%20==0 && frame<60)
			{
				Console.WriteLine(Time.time.ToString("F2")+"s Spawn on the spawner and the cannon");
				scene.Spawner.Spawn();
				scene.Cannon.Spawn();
			}
			Engine.Frame(GameScene.Step);
			for(int p=0;p<pools.Length;p++)
			{
				for(int i=0;i<pools[p].Number;i++)
				{
					GameObject item=pools[p]._ArrayObjects[i];
					// Only a change since the last frame prints a line, with the count and
					// positions of every object of that pool that is out.
					if(item.activeSelf!=wasOut[p,i])
					{
						wasOut[p,i]=item.activeSelf;
						string where="";
						int count=0;
						foreach(GameObject other in pools[p]._ArrayObjects)
						{
							if(other.activeSelf)
							{
								count++;
								where+=" "+other.transform.position;
							}
						}
						Console.WriteLine(Time.time.ToString("F2")+"s "+item.name+" #"+i+(item.activeSelf ? " out" : " back at "+item.transform.position)+"; "+pools[p].gameObject.name+" has "+count+" out"+(count>0 ? " at"+where : ""));
					}
				}
			}
		}
		return 0;
	}

	private static OPexit AddSpawner(string name,Vector3 position,Quaternion rotation,OPbase pool)
	{
		GameObject spawner=new GameObject(name);
		spawner.transform.position=position;
		spawner.transform.rotation=rotation;
		OPexit exit=spawner.AddComponent<OPexit>();
		exit.Pool=pool;
		return exit;
	}
}
