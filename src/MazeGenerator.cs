/*
 * Builds a square grid of cells, each with a pooled pillar, then carves a maze a few steps per
 * frame. Speed sets the number of steps per Update, and IsGenerating reports whether carving is
 * still running. BlockCell carves a cell: it marks it Blocked and IsDown, lowers its pillar and
 * paints its pixel in a point-filtered texture the size of the grid. Two generators share the grid
 * and texture: a depth-first walk with backtracking, and a randomized Kruskal merge over walls
 * between odd-indexed cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class MazeGenerator : MonoBehaviour 
{
	public OPbase PoolPillars;
	
	public Color MazeTextureColor1;
	public Color MazeTextureColor2;
	
	[HideInInspector]
	public Cell StartCell;
	[HideInInspector]
	public Vector3 StartPosition;
	
	[HideInInspector]
	public Cell EndCell;
	[HideInInspector]
	public Vector3 EndPosition;
	
	[HideInInspector]
	public Texture2D MazeTexture;

	[HideInInspector]
	public Cell[,] Grid;

	[HideInInspector]
	public int CurrentSize=5;
	private Vector3 matVector3=Vector3.zero;

	public int Speed=1;

	private GameObject loadingMazeTexture;

	private void Awake()
	{
		loadingMazeTexture=GameObject.Find("mazeTexture");
		MazeTexture=new Texture2D(CurrentSize,CurrentSize,TextureFormat.ARGB32,false);
		MazeTexture.filterMode=FilterMode.Point;
		loadingMazeTexture.renderer.material.mainTexture=MazeTexture;
		
		listWalls=new List<Wall>();
		matListCell=new List<Cell>();
	}
	
	private void Update()
	{
		// The flag is rechecked inside the loop so that a step which finishes generation ends the
		// frame's batch.
		if(isGeneratingDepthFirst)
		{
			for(int i=0;i<Speed;i++)
			{
				if(isGeneratingDepthFirst)
				{
					PassageDepthFirst();
				}
				else
				{
					break;
				}
			}
		}
		else if(isGeneratingKruskal)
		{
			for(int i=0;i<Speed;i++)
			{
				if(isGeneratingKruskal)
				{
					PassageKruskal();
				}
				else
				{
					break;
				}
			}
		}
	}
	
	public bool IsGenerating()
	{
		bool toReturn=false;
		if(isGeneratingDepthFirst || isGeneratingKruskal)
		{
			toReturn=true;
		}
		return toReturn;
	}
	
	//DEPTH FIRST
	
	private Cell currentCell;
	private bool isGeneratingDepthFirst;
	
	public void GenerateMazeDepthFirst(int size)
	{
		CurrentSize=size;
		if(CurrentSize<1)
		{
			CurrentSize=1;
		}
		if(CurrentSize%2==0)
		{
			CurrentSize++;
		}
		CurrentSize+=4;
		if(CurrentSize>(PoolPillars.Number/CurrentSize))
		{
			CurrentSize=(PoolPillars.Number/CurrentSize);
			if(CurrentSize%2==0)
			{
				CurrentSize--;
			}
		}
		PoolPillars.RemoveAll();
		
		RestartTexture();
		
		Grid=new Cell[CurrentSize,CurrentSize];
		
		for(int i=0;i<CurrentSize;i++)
		{
			for(int j=0;j<CurrentSize;j++)
			{
				Cell cell=new Cell();
				cell.xPos=i;
				cell.zPos=j;
				matVector3.x=(i-CurrentSize/2f);
				matVector3.y=0;
				matVector3.z=(j-CurrentSize/2f);
				cell.Position=matVector3;
				Grid[i,j]=cell;
				
				// The outer ring is blocked and gets no pillar; the second ring gets pillars but
				// is blocked. The walk jumps two cells at a time, so it stays within indexes 2 to
				// CurrentSize-3 and never indexes past the edge.
				if(i==0 || i==CurrentSize-1 ||
					j==0 || j==CurrentSize-1)
				{
					cell.Blocked=true;
				}
				else if(i==1 || i==CurrentSize-2 ||
					j==1 || j==CurrentSize-2)
				{
					PlacePillar(cell,matVector3);
					cell.Blocked=true;
				}
				else 
				{
					PlacePillar(cell,matVector3);
				}
			}
		}
		
		StartCell=Grid[2,2];
		StartPosition=StartCell.Position;
		EndCell=Grid[CurrentSize-3,CurrentSize-3];
		EndPosition=EndCell.Position;
		
		currentCell=StartCell;
		isGeneratingDepthFirst=true;
	}
	
	private void PassageDepthFirst()
	{
		BlockCell(currentCell);
		matListCell.Clear();
		// Candidates are unvisited cells two steps away. When one is chosen, the cell between is
		// opened, and Father records the path for backtracking.
		if(!Grid[currentCell.xPos+2,currentCell.zPos].Blocked)
		{
			matListCell.Add(Grid[currentCell.xPos+2,currentCell.zPos]);
		}
		if(!Grid[currentCell.xPos-2,currentCell.zPos].Blocked)
		{
			matListCell.Add(Grid[currentCell.xPos-2,currentCell.zPos]);
		}
		if(!Grid[currentCell.xPos,currentCell.zPos+2].Blocked)
		{
			matListCell.Add(Grid[currentCell.xPos,currentCell.zPos+2]);
		}
		if(!Grid[currentCell.xPos,currentCell.zPos-2].Blocked)
		{
			matListCell.Add(Grid[currentCell.xPos,currentCell.zPos-2]);
		}
		if(matListCell.Count>0)
		{
			matRand=Random.Range(0,matListCell.Count);
			matCell=matListCell[matRand];
			matXAve=(currentCell.xPos+matCell.xPos)/2;
			matZAve=(currentCell.zPos+matCell.zPos)/2;
			BlockCell(Grid[matXAve,matZAve]);
			matCell.Father=currentCell;
			currentCell=matCell;
		}
		else if(currentCell.Father!=null)
		{
			currentCell=currentCell.Father;
		}
		else
		{
			isGeneratingDepthFirst=false;
		}
	}
	
	//KRUSKAL
	
	private List<Wall> listWalls;
	private Wall currentWall;
	private bool isGeneratingKruskal;
	private List<Cell> matListCell;
	private int matRand;
	private int matXAve;
	private int matZAve;
	private Cell matCell;
	
	public void GenerateMazeKruskal(int size)
	{
		// The size is made odd, then 4 is added for the border rings, e.g. 50 → 51 → 55. If that
		// exceeds the pool count divided by it, it is cut to that quotient and made odd, e.g. a
		// pool of 2500 gives 2500/55 = 45, which is already odd.
		CurrentSize=size;
		if(CurrentSize<1)
		{
			CurrentSize=1;
		}
		if(CurrentSize%2==0)
		{
			CurrentSize++;
		}
		CurrentSize+=4;
		if(CurrentSize>(PoolPillars.Number/CurrentSize))
		{
			CurrentSize=(PoolPillars.Number/CurrentSize);
			if(CurrentSize%2==0)
			{
				CurrentSize--;
			}
		}
		PoolPillars.RemoveAll();
		
		listWalls.Clear();
		
		RestartTexture();
		
		Grid=new Cell[CurrentSize,CurrentSize];
		
		for(int i=0;i<CurrentSize;i++)
		{
			for(int j=0;j<CurrentSize;j++)
			{
				Cell cell=new Cell();
				cell.xPos=i;
				cell.zPos=j;
				matVector3.x=(i-CurrentSize/2f);
				matVector3.y=0;
				matVector3.z=(j-CurrentSize/2f);
				cell.Position=matVector3;
				PlacePillar(cell,matVector3);
				Grid[i,j]=cell;
			}
		}
		
		for(int i=0;i<CurrentSize;i++)
		{
			for(int j=0;j<CurrentSize;j++)
			{
				matCell=Grid[i,j];
				// Odd-odd cells are rooms, each starting in its own Set. Even-even cells and the
				// border stay blocked. A cell with exactly one odd index is a wall joining two
				// rooms, either horizontally or vertically.
				if(i==0 || i==CurrentSize-1 ||
					j==0 || j==CurrentSize-1)
				{
					matCell.Blocked=true;
				}
				else if(i%2==1 && j%2==1)
				{
					matCell.CurrentSet=new Set(matCell);
				}
				else if(i%2==0 && j%2==0)
				{
					matCell.Blocked=true;
				}
				else if(i%2==0 && j%2==1)
				{
					Wall wall=new Wall();
					wall.Left=Grid[matCell.xPos-1,matCell.zPos];
					wall.Mid=matCell;
					wall.Right=Grid[matCell.xPos+1,matCell.zPos];
					listWalls.Add(wall);
				}
				else if(i%2==1 && j%2==0)
				{
					Wall wall=new Wall();
					wall.Left=Grid[matCell.xPos,matCell.zPos-1];
					wall.Mid=matCell;
					wall.Right=Grid[matCell.xPos,matCell.zPos+1];
					listWalls.Add(wall);
				}
			}
		}
		
		// Start and end are the first and last rooms, in opposite corners just inside the border.
		StartCell=Grid[1,1];
		StartPosition=StartCell.Position;
		EndCell=Grid[CurrentSize-2,CurrentSize-2];
		EndPosition=EndCell.Position;
		
		isGeneratingKruskal=true;
	}
	
	private void PassageKruskal()
	{
		if(listWalls.Count>0)
		{
			matRand=Random.Range(0,listWalls.Count);
			currentWall=listWalls[matRand];
			
			// A wall opens only if its two rooms are in different sets, so no loop can form.
			// Either way the wall is removed from the list, and generation ends when the list is
			// empty.
			if(currentWall.Left.CurrentSet!=currentWall.Right.CurrentSet)
			{
				currentWall.Left.CurrentSet.AddSet(currentWall.Right.CurrentSet);
				BlockCell(currentWall.Left);
				BlockCell(currentWall.Mid);
				BlockCell(currentWall.Right);
			}
			
			listWalls.RemoveAt(matRand);
		}
		else
		{
			isGeneratingKruskal=false;
		}
	}
	
	private void BlockCell(Cell cell)
	{
		if(!cell.Blocked)
		{
			cell.Blocked=true;
			cell.Pillar.DecreaseHeight();
			cell.IsDown=true;
			
			MazeTexture.SetPixel(cell.xPos,cell.zPos,MazeTextureColor2);
			MazeTexture.Apply();
		}
	}

	private void PlacePillar(Cell cell,Vector3 pos)
	{
		cell.Pillar=PoolPillars.Get(pos).GetComponent<Pillar>();
		cell.Pillar.CurrentCell=cell;
		// Random multiple of 90 degrees around the vertical axis.
		matRand=Random.Range(0,4);
		cell.Pillar.gameObject.transform.Rotate(0,matRand*90,0,Space.Self);
	}
	
	private void RestartTexture()
	{
		// Resizes to the new grid size and fills every pixel with MazeTextureColor1 before carving
		// draws MazeTextureColor2.
		MazeTexture.Resize(CurrentSize,CurrentSize);

		for(int i=0;i<CurrentSize;i++)
		{
			for(int j=0;j<CurrentSize;j++)
			{
				MazeTexture.SetPixel(i,j,MazeTextureColor1);
			}
		}
		MazeTexture.Apply();
	}
}

/// <summary>
/// Blocked means the cell cannot be carved; IsDown is set only when BlockCell carves it.
/// </summary>
public class Cell
{
	public int xPos;
	public int zPos;
	public Vector3 Position;
	public bool Blocked;
	public bool IsDown;
	public Cell Father;
	public Pillar Pillar;
	public Set CurrentSet;
}

public class Set
{
	public List<Cell> ListCell;
	
	public Set(Cell cell)
	{
		ListCell=new List<Cell>();
		ListCell.Add(cell);
	}
	public void AddSet(Set setToAdd)
	{
		// Moves every cell of the other set to this one by repointing CurrentSet; the other set's
		// own list is left unchanged.
		foreach(Cell cell in setToAdd.ListCell)
		{
			cell.CurrentSet=this;
			ListCell.Add(cell);
		}
	}
}

public class Wall
{
	public Cell Mid;
	public Cell Left;
	public Cell Right;
}
