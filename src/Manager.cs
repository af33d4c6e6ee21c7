/*
 * Runs the level loop. StartLevel clears the visible pillars, shows the overview camera, hides the
 * player and asks MazeGenerator for a new Kruskal maze, which is carved over several frames.
 * Update spawns the player once IsGenerating turns false. The exit trigger calls NextLevel to grow
 * the maze and repeat. EnablePillarsGraphic chooses which pillars around a cell get their graphic
 * enabled, and Update also switches the bird ambience by the hour from TimeManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager : MonoBehaviour 
{
	public int Size=50;
	public float PillarHeight=2;
	public float PillarSpeed=1;

	public Color[] LeavesColors;
	
	public Material MatPillarTop;
	public Material MatPillarWall;

	public OPbase PoolPillarGraphic;
	
	[HideInInspector]		
	public AudioManager scriptAudioManager;
	[HideInInspector]
	public FadeManager scriptFadeManager;
	[HideInInspector]
	public TimeManager scriptTimeManager;

	[HideInInspector]
	public List<Pillar> ListActiveGraphicPillars;
	private List<Pillar> listMat;
	private List<Pillar> listRemove;

	private bool isPlaying;
	private bool isDay;
	private GameObject Player;
	private GameObject generalCamera;
	private MazeGenerator scriptMazeGenerator;
	private Exit scriptExit;

	private void Awake()
	{
		generalCamera=GameObject.Find("generalCamera");

		scriptFadeManager=gameObject.GetComponent<FadeManager>();
		scriptTimeManager=GameObject.Find("dirLight").GetComponent<TimeManager>();
		
		ListActiveGraphicPillars=new List<Pillar>();
		listMat=new List<Pillar>();
		listRemove=new List<Pillar>();
		
		Screen.showCursor=false;
		Player=GameObject.Find("player");

		scriptMazeGenerator=gameObject.GetComponent<MazeGenerator>();
		scriptExit=GameObject.Find("exit").GetComponent<Exit>();
		scriptAudioManager=gameObject.GetComponent<AudioManager>();
	}

	private void Start()
	{
		StartLevel();
		scriptAudioManager.PlayAmbientLoopBirds();
		scriptAudioManager.PlayAmbientLoopFoglie();
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}

		// isPlaying limits StartPlayer to one call per level; StartLevel resets it.
		if(!isPlaying && !scriptMazeGenerator.IsGenerating())
		{
			StartPlayer();
		}
		
		// An hour above 0 and below 11 counts as day. isDay makes each fade request fire once per
		// transition, not every frame.
		if(scriptTimeManager.GetHour()>0 && scriptTimeManager.GetHour()<11)
		{
			if(!isDay)
			{
				scriptAudioManager.FadeInAmbientLoopBirds();
				isDay=true;
			}
		}
		else
		{
			if(isDay)
			{
				scriptAudioManager.FadeOutAmbientLoopBirds();
				isDay=false;
			}
		}
	}
	
	public void NextLevel()
	{
		// Size grows by 5 per level until it reaches 75 (50, 55, ... 75) and then stays there.
		// MazeGenerator may still cut it to fit the pillar pool.
		if(Size<75)
		{
			Size+=5;
		}
		StartLevel();
	}
	
	private void StartLevel()
	{
		ClearPillarsGraphic();
		generalCamera.SetActive(true);
		isPlaying=false;
		Player.SetActive(false);
		GenerateMaze();
		SetExitPosition();
	}
	
	public Vector3 GetPlayerStartPosition()
	{
		return scriptMazeGenerator.StartPosition+Vector3.up*(PillarHeight/2);
	}
	
	private void StartPlayer()
	{
		isPlaying=true;
		Player.SetActive(true);
		generalCamera.SetActive(false);
		
		Player.transform.position=GetPlayerStartPosition();
		Player.transform.rotation=Quaternion.identity;

		scriptFadeManager.FadeIn();
		EnablePillarsGraphic(scriptMazeGenerator.StartCell);
	}

	private void SetExitPosition()
	{
		scriptExit.Move(scriptMazeGenerator.EndPosition);
	}
	
	private void GenerateMaze()
	{
		scriptMazeGenerator.GenerateMazeKruskal(Size);

		SetRandomLeavesColor();
	}

	private void SetRandomLeavesColor()
	{
		// One index drives both pillar materials and the texture's carved color. Passage pixels
		// are painted later, during Update, so they pick up this color even though it is set after
		// GenerateMazeKruskal returns.
		int number=Random.Range(0,LeavesColors.Length);
		
		MatPillarTop.color=LeavesColors[number];
		MatPillarWall.color=LeavesColors[number];

		scriptMazeGenerator.MazeTextureColor2=LeavesColors[number];
	}
	
	public void EnablePillarsGraphic(Cell cell)
	{
		// Rebuilds the visible set around a cell: the cell itself, vertical scans along its column
		// and both neighboring columns, and horizontal scans along its row and both neighboring
		// rows.
		listMat.Clear();
		listRemove.Clear();
		ClearPillarsGraphic();

		EnablePillarGraphicPassage(cell.xPos,cell.zPos);
		
		CheckVerticalLine(cell.xPos,cell.zPos);
		CheckVerticalLine(cell.xPos+1,cell.zPos);
		CheckVerticalLine(cell.xPos-1,cell.zPos);
		CheckHorizontalLine(cell.xPos,cell.zPos);
		CheckHorizontalLine(cell.xPos,cell.zPos+1);
		CheckHorizontalLine(cell.xPos,cell.zPos-1);
	}

	/// <summary>
	/// Walks up from y+1 while cells are IsDown, enabling each cell and its left and right
	/// neighbors, then also enables the first cell that is not down; it then does the same
	/// downward. Generation never marks the outer ring IsDown, so each scan stops at or before it.
	/// </summary>
	private void CheckVerticalLine(int x,int y)
	{
		bool block=true;
		int counter=1;
		while(block)
		{
			if(scriptMazeGenerator.Grid[x,y+counter].IsDown)
			{
				EnablePillarGraphicPassage(x,y+counter);
				EnablePillarGraphicPassage(x+1,y+counter);
				EnablePillarGraphicPassage(x-1,y+counter);
				counter++;
			}
			else
			{
				EnablePillarGraphicPassage(x,y+counter);
				EnablePillarGraphicPassage(x+1,y+counter);
				EnablePillarGraphicPassage(x-1,y+counter);
				block=false;
			}
		}
		
		block=true;
		counter=1;
		while(block)
		{
			if(scriptMazeGenerator.Grid[x,y-counter].IsDown)
			{
				EnablePillarGraphicPassage(x,y-counter);
				EnablePillarGraphicPassage(x+1,y-counter);
				EnablePillarGraphicPassage(x-1,y-counter);
				counter++;
			}
			else
			{
				EnablePillarGraphicPassage(x,y-counter);
				EnablePillarGraphicPassage(x+1,y-counter);
				EnablePillarGraphicPassage(x-1,y-counter);
				block=false;
			}
		}
	}

	/// <summary>
	/// Same scan along the row, right from x+1 and then left, enabling each cell and the ones above
	/// and below it.
	/// </summary>
	private void CheckHorizontalLine(int x,int y)
	{
		bool block=true;
		int counter=1;
		while(block)
		{
			if(scriptMazeGenerator.Grid[x+counter,y].IsDown)
			{
				EnablePillarGraphicPassage(x+counter,y);
				EnablePillarGraphicPassage(x+counter,y+1);
				EnablePillarGraphicPassage(x+counter,y-1);
				counter++;
			}
			else
			{
				EnablePillarGraphicPassage(x+counter,y);
				EnablePillarGraphicPassage(x+counter,y+1);
				EnablePillarGraphicPassage(x+counter,y-1);
				block=false;
			}
		}
		
		block=true;
		counter=1;
		while(block)
		{
			if(scriptMazeGenerator.Grid[x-counter,y].IsDown)
			{
				EnablePillarGraphicPassage(x-counter,y);
				EnablePillarGraphicPassage(x-counter,y+1);
				EnablePillarGraphicPassage(x-counter,y-1);
				counter++;
			}
			else
			{
				EnablePillarGraphicPassage(x-counter,y);
				EnablePillarGraphicPassage(x-counter,y+1);
				EnablePillarGraphicPassage(x-counter,y-1);
				block=false;
			}
		}
	}

	private void EnablePillarGraphicPassage(int x,int y)
	{
		// Neighbor offsets can leave the grid, e.g. a scan on column 0 also asks for column -1, so
		// out-of-range cells are skipped.
		if(x>=0 && y>=0 && x<scriptMazeGenerator.CurrentSize && y<scriptMazeGenerator.CurrentSize)
		{
			Pillar pillar=scriptMazeGenerator.Grid[x,y].Pillar;
			pillar.EnableGraphic();
			listMat.Add(pillar);
		}
	}
	
	private void ClearPillarsGraphic()
	{
		// This loop never removes entries itself; it ends only if DisableGraphic takes the pillar
		// out of ListActiveGraphicPillars.
		while(ListActiveGraphicPillars.Count>0)
		{
			ListActiveGraphicPillars[0].DisableGraphic();
		}
	}
}
