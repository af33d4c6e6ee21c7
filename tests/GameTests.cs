/*
 * Drives the maze game through GameScene as the example builds it, and checks the scripts' results
 * in component fields after given numbers of frames. Each test starts with GameScene.Build, which
 * resets the engine's static scene. FramesWhileGenerating brings a level up to the frame in which
 * the player appears. AssertPerfect, shared by both generator tests, checks that the passages form
 * a tree.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

//The engine stand-in keeps one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

//The maze game, through the scene as the example builds it.
public class GameTests
{
	[Fact]
	public void LevelStartGeneratesAPerfectKruskalMaze()
	{
		GameScene scene=GameScene.Build(11,7);
		MazeGenerator generator=scene.Generator;
		scene.Frame();
		Assert.True(generator.IsGenerating());
		scene.FramesWhileGenerating();

		Assert.Equal(15,generator.CurrentSize);
		AssertPerfect(generator,1);
		Texture2D map=(Texture2D)GameObject.Find("mazeTexture").renderer.material.mainTexture;
		foreach(Cell cell in generator.Grid)
		{
			Assert.Equal(cell.IsDown,map.GetPixel(cell.xPos,cell.zPos).Equals(generator.MazeTextureColor2));
			Assert.Equal(cell.IsDown ? -scene.Manager.PillarHeight : 0,cell.Pillar.transform.position.y,0.0001);
		}
		Assert.Equal(generator.EndPosition,scene.Exit.transform.position);
	}

	/// <summary>
	/// Each row gives a Size and the CurrentSize expected after the first frame: 10 is made odd,
	/// 11, and plus 4 gives 15; 0 gives 1, then 5.
	/// </summary>
	[Theory]
	[InlineData(0,5)]
	[InlineData(10,15)]
	[InlineData(85,69)]
	public void GridIsSizeMadeOddPlusFour(int size,int grid)
	{
		GameScene scene=GameScene.Build(size,7);
		scene.Frame();
		Assert.Equal(grid,scene.Generator.CurrentSize);
	}

	[Fact]
	public void LeavesTakeOneColour()
	{
		GameScene scene=GameScene.Build(11,7);
		scene.Frame();
		Color leaves=scene.Manager.MatPillarTop.color;
		Assert.Contains(leaves,scene.Manager.LeavesColors);
		Assert.Equal(leaves,scene.Manager.MatPillarWall.color);
		Assert.Equal(leaves,scene.Generator.MazeTextureColor2);
	}

	[Fact]
	public void OverviewCameraOrbitsThenLerpsToTheStart()
	{
		GameScene scene=GameScene.Build(21,7);
		Transform camera=scene.GeneralCamera.transform;
		Vector3 start=camera.position;
		Quaternion startRotation=camera.rotation;
		for(int i=0;i<10;i++)
		{
			scene.Frame();
		}
		// Ten frames move the camera more than a unit while its distance from the vertical axis
		// through the origin stays at the start's 30, from (0,40,-30): an orbit.
		Assert.True(Vector3.Distance(start,camera.position)>1);
		Assert.Equal(Radius(start),Radius(camera.position),0.001);

		scene.FramesWhileGenerating();
		// Showing the player turns the overview camera off, so the test turns it back on to watch
		// it lerp toward a point one unit above the start.
		scene.GeneralCamera.SetActive(true);
		Vector3 target=scene.Manager.GetPlayerStartPosition()+Vector3.up;
		float distance=Vector3.Distance(camera.position,target);
		scene.Frame();
		Assert.True(Vector3.Distance(camera.position,target)<distance);

		camera.GetComponent<CameraTween>().ResetToStart();
		Assert.Equal(start,camera.position);
		Assert.Equal(startRotation,camera.rotation);
	}

	[Fact]
	public void PlayerStartsWhenTheMazeIsGenerated()
	{
		GameScene scene=GameScene.Build(11,7);
		scene.Frame();
		Assert.False(scene.Player.activeSelf);
		scene.FramesWhileGenerating();

		Assert.True(scene.Player.activeSelf);
		Assert.False(scene.GeneralCamera.activeSelf);
		Assert.Equal(scene.Manager.GetPlayerStartPosition(),scene.Player.transform.position);
		Assert.Equal(1-GameScene.Step,scene.Fade.color.a,0.0001);
		scene.Frame();
		Assert.InRange(scene.Fade.color.a,0.9f,0.99f);
		Assert.True(scene.Generator.StartCell.Pillar.isGraphicEnabled);
	}

	[Fact]
	public void FadeOutTurnsTheScreenWhite()
	{
		GameScene scene=GameScene.Build(0,7);
		scene.FramesWhileGenerating();
		FadeManager fade=scene.Manager.GetComponent<FadeManager>();
		fade.FadeOut();
		// FadeOut sets alpha to 0 at once. Sixty frames make 1.2 s, and the range lets the last
		// step pass 1 by up to one 0.02 step.
		Assert.Equal(0,scene.Fade.color.a);
		for(int i=0;i<60;i++)
		{
			scene.Frame();
		}
		Assert.InRange(scene.Fade.color.a,1,1.02f);
	}

	[Fact]
	public void WalkingPlaysFootstepsAndShowsThePillarsInSight()
	{
		GameScene scene=GameScene.Build(11,7);
		scene.FramesWhileGenerating();
		int footsteps=scene.Footsteps;
		Cell cell=null;
		for(int cells=0;cells<5;)
		{
			// WalkStep comes before Frame so that the scripts see the moved player. Arrivals
			// follow the path from its first entry, StartCell, so the fifth arrival is path[4].
			cell=scene.WalkStep();
			scene.Frame();
			cells+=cell==null ? 0 : 1;
		}
		Assert.True(scene.Footsteps-footsteps>=6);

		//Four cells on, the player stands on an odd cell: the first hedge in each direction shows, what stands behind it does not.
		Cell[,] grid=scene.Generator.Grid;
		Assert.True(cell.Pillar.isGraphicEnabled);
		int behindWalls=0;
		foreach(int[] step in new int[][] {new int[] {1,0},new int[] {-1,0},new int[] {0,1},new int[] {0,-1}})
		{
			int x=cell.xPos+step[0];
			int z=cell.zPos+step[1];
			// The scan stays inside the grid because passages keep off its border, as FindPath's
			// ±1 lookups also require. The first cell that is not a passage is the hedge that must
			// show.
			while(grid[x,z].IsDown)
			{
				x+=step[0];
				z+=step[1];
			}
			Assert.True(grid[x,z].Pillar.isGraphicEnabled);
			if(x+step[0]>=0 && z+step[1]>=0 && x+step[0]<grid.GetLength(0) && z+step[1]<grid.GetLength(1))
			{
				Assert.False(grid[x+step[0],z+step[1]].Pillar.isGraphicEnabled);
				behindWalls++;
			}
		}
		Assert.True(behindWalls>0);
	}

	[Fact]
	public void FootstepTakesAFreeSource()
	{
		GameScene scene=GameScene.Build(0,7);
		AudioManager audioManager=scene.Manager.GetComponent<AudioManager>();
		for(int burst=1;burst<=4;burst++)
		{
			for(int i=0;i<3;i++)
			{
				// No frame runs between the three calls, so each counts only if it starts a
				// different source. A source played again while it is playing makes no new start.
				audioManager.PlayFootstep(Vector3.zero);
			}
			// Six frames make 0.12 s, longer than a footstep clip's 0.1 s, so all three sources
			// are free again before the next burst.
			for(int i=0;i<6;i++)
			{
				scene.Frame();
			}
			Assert.Equal(3*burst,scene.Footsteps);
		}
	}

	[Fact]
	public void ExitStartsTheNextLevel()
	{
		GameScene scene=GameScene.Build(11,7);
		scene.FramesWhileGenerating();
		GameObject crate=new GameObject("crate");
		crate.AddComponent<BoxCollider>();
		crate.transform.position=scene.Exit.transform.position+Vector3.up;
		// The crate's unit box at exit + up spans y 0.5 to 1.5, inside the trigger's 0 to 2, so it
		// enters the trigger. Size still stays 11.
		scene.Frame();
		Assert.Equal(11,scene.Manager.Size);

		scene.Player.transform.position=scene.Exit.transform.position+Vector3.up;
		scene.Frame();
		// In the same frame Size grows by 5, and 16 made odd, 17, plus 4 gives 21. The next level
		// starts and hides the player.
		Assert.Equal(16,scene.Manager.Size);
		Assert.Equal(21,scene.Generator.CurrentSize);
		Assert.True(scene.Generator.IsGenerating());
		Assert.False(scene.Player.activeSelf);

		scene.FramesWhileGenerating();
		scene.Manager.Size=75;
		scene.Player.transform.position=scene.Exit.transform.position+Vector3.up;
		scene.Frame();
		Assert.Equal(75,scene.Manager.Size);
		// At Size 75 the exit leaves Size as it is, and the grid is 79: LargestGrid, the side of
		// the pillar pool's 79*79 objects.
		Assert.Equal(79,scene.Generator.CurrentSize);
	}

	[Fact]
	public void HoursBlendTheSunAndTheSky()
	{
		GameScene scene=GameScene.Build(11,7);
		TimeManager time=scene.TimeManager;
		Assert.Equal(6,time.GetHour());
		// 150 frames make 3 s. At TimePerHour 2 that is 1.5 hours from hour 6, so each value is
		// halfway between entries 7 and 8; intensity is (0.9 + 0.6) / 2 = 0.75.
		for(int i=0;i<150;i++)
		{
			scene.Frame();
		}

		Assert.InRange(time.GetHour(),7.49f,7.51f);
		Assert.Equal(Mathf.Lerp(time.LightIntensities[7],time.LightIntensities[8],0.5f),time.light.intensity,0.01);
		AssertNear(Color.Lerp(time.LightColors[7],time.LightColors[8],0.5f),time.light.color);
		AssertNear(Color.Lerp(time.SkyColors[7],time.SkyColors[8],0.5f),time.CameraGeneral.backgroundColor);
		Assert.Equal(time.CameraGeneral.backgroundColor,time.CameraPlayer.backgroundColor);
		Vector3 halfway=Quaternion.Slerp(time.LightDirections[7].rotation,time.LightDirections[8].rotation,0.5f)*Vector3.forward;
		Assert.True(Vector3.Distance(halfway,time.transform.forward)<0.01f);

		//Six hours, TimeManager's default: hour 6 comes round to the first.
		GameObject sixHours=new GameObject("sixHours");
		// The object stays inactive while its fields are set, because Engine.Wake sends Awake only
		// to components of active objects. SetActive(true) then wakes it with every array in
		// place.
		sixHours.SetActive(false);
		sixHours.AddComponent<Light>();
		TimeManager six=sixHours.AddComponent<TimeManager>();
		six.CameraPlayer=time.CameraPlayer;
		six.CameraGeneral=time.CameraGeneral;
		six.LightDirections=time.LightDirections[..6];
		six.LightIntensities=time.LightIntensities[..6];
		six.LightColors=time.LightColors[..6];
		six.SkyColors=time.SkyColors[..6];
		sixHours.SetActive(true);
		scene.Frame();
		Assert.InRange(six.GetHour(),0,0.02f);
		Assert.Equal(Mathf.Lerp(six.LightIntensities[0],six.LightIntensities[1],GameScene.Step/six.TimePerHour),six.light.intensity,0.001);
	}

	[Fact]
	public void NightTurnsThePlayerLightOnAndTheBirdsDown()
	{
		GameScene scene=GameScene.Build(11,7);
		scene.FramesWhileGenerating();
		Player player=scene.Player.GetComponent<Player>();
		AudioSource[] loops=scene.Manager.gameObject.GetComponents<AudioSource>();
		Assert.True(loops[0].isPlaying && loops[1].isPlaying);
		Assert.Equal(0.1f,player.LightPlayer.light.intensity);

		while(scene.TimeManager.GetHour()<11.5f)
		{
			scene.Frame();
		}
		Assert.Equal(1,player.LightPlayer.light.intensity);
		Assert.Equal(player.LightColorNight,player.LightPlayer.light.color);
		Assert.Equal(0,scene.Birds.volume);

		// The hour wraps from 12 to 0, so this loop runs from 11.5 through 0 to 3: 3.5 hours, 350
		// frames.
		while(scene.TimeManager.GetHour()>=11 || scene.TimeManager.GetHour()<3)
		{
			scene.Frame();
		}
		Assert.Equal(0.1f,player.LightPlayer.light.intensity);
		Assert.Equal(0.15f,scene.Birds.volume);
	}

	[Fact]
	public void EscapeQuits()
	{
		GameScene scene=GameScene.Build(0,3);
		scene.Frame();
		Assert.False(Engine.IsQuitting);
		Engine.PressKey(KeyCode.Escape);
		scene.Frame();
		Assert.True(Engine.IsQuitting);
	}

	[Fact]
	public void DepthFirstGeneratesAPerfectMaze()
	{
		GameScene scene=GameScene.Build(11,7);
		scene.FramesWhileGenerating();
		// Depth-first generation starts over on the even cells, with StartCell already at (2,2),
		// so AssertPerfect checks from 2.
		scene.Generator.GenerateMazeDepthFirst(11);
		Assert.Same(scene.Generator.Grid[2,2],scene.Generator.StartCell);
		scene.FramesWhileGenerating();
		AssertPerfect(scene.Generator,2);
	}

	[Fact]
	public void SceneHelpersFollowTurnAndLower()
	{
		GameScene scene=GameScene.Build(11,7);
		Vector3 sky=scene.Sky.transform.position;
		scene.FramesWhileGenerating();
		scene.Player.transform.position=new Vector3(-3,1,2);
		scene.Frame();

		Transform billboard=scene.Billboard.transform;
		Vector3 faro=GameObject.Find("faro").transform.position;
		Vector3 toPlayer=scene.Player.transform.position-faro;
		toPlayer.y=0;
		Assert.Equal(faro,billboard.position);
		// The direction to the player is flattened to the ground plane, and the billboard's up
		// axis must point along it.
		Assert.True(Vector3.Distance(billboard.rotation*Vector3.up,toPlayer.normalized)<0.001f);
		Assert.True(Vector3.Distance(scene.Sky.transform.position,sky)>0.1f);
		Assert.Equal(Radius(sky),Radius(scene.Sky.transform.position),0.001);
		Assert.Equal(-scene.Manager.PillarHeight,scene.Ground.transform.position.y);
	}

	//Every cell at first, first+2, ... is reached from StartCell through IsDown cells, and the passages hold no loop.
	private static void AssertPerfect(MazeGenerator generator,int first)
	{
		Cell[,] grid=generator.Grid;
		int size=generator.CurrentSize;
		int down=0;
		int links=0;
		foreach(Cell cell in grid)
		{
			if(cell.IsDown)
			{
				down++;
				// Looking only at the +x and +z neighbours counts each link once.
				links+=(grid[cell.xPos+1,cell.zPos].IsDown ? 1 : 0)+(grid[cell.xPos,cell.zPos+1].IsDown ? 1 : 0);
			}
		}
		HashSet<Cell> reached=new HashSet<Cell> {generator.StartCell};
		Queue<Cell> open=new Queue<Cell>(reached);
		while(open.Count>0)
		{
			Cell cell=open.Dequeue();
			foreach(Cell next in new Cell[] {grid[cell.xPos+1,cell.zPos],grid[cell.xPos-1,cell.zPos],grid[cell.xPos,cell.zPos+1],grid[cell.xPos,cell.zPos-1]})
			{
				if(next.IsDown && reached.Add(next))
				{
					open.Enqueue(next);
				}
			}
		}
		Assert.Equal(down,reached.Count);
		// A connected set of n passage cells with n - 1 links is a tree, so it holds no loop.
		Assert.Equal(down-1,links);
		// For a 15 grid and first 1, x and z take 1, 3, ..., 13.
		for(int x=first;x<size-first;x+=2)
		{
			for(int z=first;z<size-first;z+=2)
			{
				Assert.Contains(grid[x,z],reached);
			}
		}
	}

	private static void AssertNear(Color expected,Color actual)
	{
		Assert.Equal(expected.r,actual.r,0.01);
		Assert.Equal(expected.g,actual.g,0.01);
		Assert.Equal(expected.b,actual.b,0.01);
	}

	private static double Radius(Vector3 position)
	{
		return System.Math.Sqrt(position.x*position.x+position.z*position.z);
	}
}
