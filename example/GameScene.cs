using System.Collections.Generic;
using UnityEngine;

//The host's part of the maze game, which Unity's scene and first-person controller played: builds the scene that
//the scripts look up by name, with their inspector values, starts play, runs frames and walks the player.
public class GameScene
{
	/// <summary>
	/// Each Frame advances the engine by this many seconds, so walking covers WalkSpeed*Step = 0.06
	/// units a frame.
	/// </summary>
	public const float Step=0.02f;
	public const float WalkSpeed=3;
	/// <summary>
	/// The pillar pool is sized LargestGrid squared, 6241 clones, one for each cell of a 79 x 79
	/// grid; the tests show Size 75 reaching this grid.
	/// </summary>
	public const int LargestGrid=79;

	public Manager Manager;
	public MazeGenerator Generator;
	public TimeManager TimeManager;
	public GameObject Player;
	public GameObject GeneralCamera;
	public GameObject Exit;
	public GameObject Billboard;
	public GameObject Sky;
	public GameObject Ground;
	public GUITexture Fade;
	public AudioSource Birds;
	public int Footsteps;

	/// <summary>
	/// These two lists run in step: index i of one belongs to index i of the other.
	/// </summary>
	private List<AudioSource> footstepSources=new List<AudioSource>();
	private List<bool> footstepWasPlaying=new List<bool>();
	private List<Cell> path;
	private int pathIndex;

	public static GameScene Build(int size,int seed)
	{
		// Comes first, so objects from an earlier build are not found by name or by type in this
		// one.
		Engine.Reset();
		// Seeded before Play, so the maze and the leaves colour come out the same for the same
		// seed.
		Random.seed=seed;
		GameScene scene=new GameScene();

		GameObject footstepSource=new GameObject("audio3DSource");
		footstepSource.AddComponent<Audio3DSource>();
		// Registered under this path so a script that loads "Audio/audio3DSource" gets this
		// object; the footstep sources gathered after Play carry its Audio3DSource.
		Engine.AddResource("Audio/audio3DSource",footstepSource);

		scene.Player=new GameObject("player");
		scene.Player.layer=8;
		scene.Player.transform.position=new Vector3(0,1,0);
		scene.Player.AddComponent<BoxCollider>().size=new Vector3(0.6f,2,0.6f);
		Camera cameraPlayer=scene.Player.AddComponent<Camera>();
		GameObject playerLight=Child("playerLight",scene.Player);
		playerLight.AddComponent<Light>();
		Player player=scene.Player.AddComponent<Player>();
		player.LightPlayer=playerLight;
		player.LightColorDay=new Color(1,0.95f,0.8f);
		player.LightColorNight=new Color(0.6f,0.7f,1);

		scene.GeneralCamera=new GameObject("generalCamera");
		scene.GeneralCamera.transform.position=new Vector3(0,40,-30);
		scene.GeneralCamera.transform.rotation=Quaternion.Euler(50,0,0);
		Camera cameraGeneral=scene.GeneralCamera.AddComponent<Camera>();
		scene.GeneralCamera.AddComponent<CameraTween>();

		//Twelve hours: entry 6 is midday, where Awake starts; the nights' light is under the player's LightOnAt.
		float[] intensities={0.05f,0.05f,0.3f,0.7f,1,1,1,0.9f,0.6f,0.3f,0.05f,0.05f};
		Transform[] directions=new Transform[intensities.Length];
		Color[] lightColors=new Color[intensities.Length];
		Color[] skyColors=new Color[intensities.Length];
		for(int hour=0;hour<intensities.Length;hour++)
		{
			directions[hour]=new GameObject("sunHour"+hour).transform;
			// Pitch is hour*30-90: hour 0 gives -90, hour 3 gives 0, and hour 6 gives 90, pointing
			// straight down at midday.
			directions[hour].rotation=Quaternion.Euler(hour*30-90,-30,0);
			// Intensity 1 gives the full day colour; 0.05 gives nearly the night colour.
			lightColors[hour]=Color.Lerp(new Color(0.3f,0.3f,0.6f),new Color(1,0.95f,0.85f),intensities[hour]);
			skyColors[hour]=Color.Lerp(new Color(0.02f,0.02f,0.1f),new Color(0.5f,0.7f,1),intensities[hour]);
		}
		GameObject dirLight=new GameObject("dirLight");
		dirLight.AddComponent<Light>();
		scene.TimeManager=dirLight.AddComponent<TimeManager>();
		scene.TimeManager.CameraPlayer=cameraPlayer;
		scene.TimeManager.CameraGeneral=cameraGeneral;
		scene.TimeManager.LightDirections=directions;
		scene.TimeManager.LightIntensities=intensities;
		scene.TimeManager.LightColors=lightColors;
		scene.TimeManager.SkyColors=skyColors;
		// Must equal the arrays' length, twelve here.
		scene.TimeManager.ArraysLenght=intensities.Length;
		// Two seconds an hour: 100 frames at Step, so the twelve hours come round every 1200
		// frames.
		scene.TimeManager.TimePerHour=2;

		GameObject faro=new GameObject("faro");
		scene.Billboard=Child("faroBillboard",faro);
		scene.Billboard.AddComponent<FaroBillboard>().Target=faro.transform;
		scene.Exit=new GameObject("exit");
		BoxCollider exitTrigger=scene.Exit.AddComponent<BoxCollider>();
		exitTrigger.isTrigger=true;
		exitTrigger.center=new Vector3(0,1,0);
		exitTrigger.size=new Vector3(1,2,1);
		scene.Exit.AddComponent<Exit>().Faro=faro;

		scene.Sky=new GameObject("sky");
		scene.Sky.transform.position=new Vector3(20,60,0);
		scene.Sky.AddComponent<RotateAround>();
		scene.Ground=new GameObject("ground");
		scene.Ground.AddComponent<HeightDecreaser>();

		GameObject mazeTexture=new GameObject("mazeTexture");
		mazeTexture.AddComponent<Renderer>().material=new Material();
		scene.Fade=new GameObject("guiFade").AddComponent<GUITexture>();

		//The pools' samples are templates, kept inactive: their clones wake when the pool first hands them out.
		GameObject pillar=new GameObject("pillar");
		pillar.SetActive(false);
		pillar.AddComponent<Pillar>();
		BoxCollider hedge=Child("hedge",pillar).AddComponent<BoxCollider>();
		hedge.center=new Vector3(0,1,0);
		hedge.size=new Vector3(1,2,1);
		// One pillar clone for each cell of the largest grid.
		OPbase poolPillars=Pool("pillars",pillar,LargestGrid*LargestGrid);
		GameObject pillarGraphic=new GameObject("pillarGraphic");
		pillarGraphic.SetActive(false);
		OPbase poolPillarGraphic=Pool("pillarGraphics",pillarGraphic,400);

		//Unity gives the Awakes of one object's scripts no order: here Manager's comes before MazeGenerator's.
		GameObject manager=new GameObject("manager");
		scene.Manager=manager.AddComponent<Manager>();
		scene.Generator=manager.AddComponent<MazeGenerator>();
		scene.Generator.PoolPillars=poolPillars;
		scene.Generator.MazeTextureColor1=new Color(0.1f,0.1f,0.1f);
		scene.Generator.Speed=5;
		AudioManager audioManager=manager.AddComponent<AudioManager>();
		audioManager.AmbientUccelli=new AudioClip("ambientUccelli",30);
		audioManager.AmbientFoglie=new AudioClip("ambientFoglie",30);
		audioManager.Footstep1=new AudioClip("footstep1",0.1f);
		audioManager.Footstep2=new AudioClip("footstep2",0.1f);
		audioManager.Footstep3=new AudioClip("footstep3",0.1f);
		manager.AddComponent<FadeManager>();
		scene.Manager.Size=size;
		scene.Manager.PillarHeight=2;
		scene.Manager.LeavesColors=new Color[] {new Color(0.2f,0.5f,0.1f),new Color(0.4f,0.6f,0.1f),new Color(0.6f,0.4f,0.1f)};
		scene.Manager.MatPillarTop=new Material();
		scene.Manager.MatPillarWall=new Material();
		scene.Manager.PoolPillarGraphic=poolPillarGraphic;

		Engine.Play();
		// Looked up only after Play, because Build adds no AudioSource to the manager itself.
		scene.Birds=manager.GetComponent<AudioSource>();
		// Gathered once: a footstep source that appears after this point is never counted.
		foreach(Object source in Object.FindObjectsOfType(typeof(Audio3DSource)))
		{
			AudioSource audio=((Audio3DSource)source).GetComponent<AudioSource>();
			if(audio!=null)
			{
				scene.footstepSources.Add(audio);
				scene.footstepWasPlaying.Add(false);
			}
		}
		return scene;
	}

	//One frame at the host's step, counting the footsteps that start in it.
	public void Frame()
	{
		Engine.Frame(Step);
		for(int i=0;i<footstepSources.Count;i++)
		{
			bool playing=footstepSources[i].isPlaying;
			// A start counts once, on the frame a source goes from silent to playing. Two starts
			// with no silent frame between them count as one.
			if(playing && !footstepWasPlaying[i])
			{
				Footsteps++;
			}
			footstepWasPlaying[i]=playing;
		}
	}

	//Frames until the maze is generated, and the next, in which Manager (it updates before MazeGenerator) shows the player.
	//The first level starts in the first frame, in Manager's Start.
	public void FramesWhileGenerating()
	{
		// The loop body runs at least once, even if generation has already ended.
		do
		{
			Frame();
		}
		while(Generator.IsGenerating());
		Frame();
	}

	//Moves the player a step along the passages from StartCell to EndCell, as a user at the keys would;
	//gives the cell it arrives at, if it arrives at one.
	public Cell WalkStep()
	{
		// path[0] is the StartCell the path was built from, so a new level's StartCell forces a
		// new path.
		if(path==null || path[0]!=Generator.StartCell)
		{
			path=FindPath(Generator.StartCell,Generator.EndCell);
			pathIndex=0;
		}
		Cell cell=path[pathIndex];
		// With PillarHeight 2 the target's y is 1, the height the player is built at.
		Vector3 target=cell.Position+Vector3.up*(Manager.PillarHeight/2);
		Vector3 toCell=target-Player.transform.position;
		// Moves at most 0.06 units a frame and snaps once within that, so it never overshoots a
		// cell.
		if(toCell.magnitude>WalkSpeed*Step)
		{
			Player.transform.position+=toCell.normalized*(WalkSpeed*Step);
			return null;
		}
		Player.transform.position=target;
		// Stays on the last cell, so later calls keep returning EndCell.
		pathIndex=System.Math.Min(pathIndex+1,path.Count-1);
		return cell;
	}

	public int PathLength()
	{
		return path.Count;
	}

	/// <summary>
	/// Breadth first, so the path has the fewest cells. Neighbours are indexed without bounds
	/// checks, so no IsDown cell may lie on the grid's edge. `to` must be reachable, or the
	/// dictionary lookup on it throws.
	/// </summary>
	private List<Cell> FindPath(Cell from,Cell to)
	{
		Dictionary<Cell,Cell> cameFrom=new Dictionary<Cell,Cell>();
		Queue<Cell> open=new Queue<Cell>();
		cameFrom[from]=null;
		open.Enqueue(from);
		while(open.Count>0)
		{
			Cell cell=open.Dequeue();
			foreach(Cell next in new Cell[] {Generator.Grid[cell.xPos+1,cell.zPos],Generator.Grid[cell.xPos-1,cell.zPos],Generator.Grid[cell.xPos,cell.zPos+1],Generator.Grid[cell.xPos,cell.zPos-1]})
			{
				if(next.IsDown && !cameFrom.ContainsKey(next))
				{
					cameFrom[next]=cell;
					open.Enqueue(next);
				}
			}
		}
		List<Cell> found=new List<Cell>();
		// cameFrom[from] is null, which ends the walk back; inserting at 0 puts `from` first.
		for(Cell cell=to;cell!=null;cell=cameFrom[cell])
		{
			found.Insert(0,cell);
		}
		return found;
	}

	private static GameObject Child(string name,GameObject parent)
	{
		GameObject child=new GameObject(name);
		child.transform.parent=parent.transform;
		return child;
	}

	public static OPbase Pool(string name,GameObject sample,int number)
	{
		OPbase pool=new GameObject(name).AddComponent<OPbase>();
		pool.Sample=sample;
		pool.Number=number;
		return pool;
	}
}
