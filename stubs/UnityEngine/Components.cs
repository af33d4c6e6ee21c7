// Stand-in for the Unity engine, written for this project: lights, cameras, the screen overlay, materials,
// textures as real pixel grids, and sound as blank placeholders that play for their length.
namespace UnityEngine
{
	public class Light : Component
	{
		public float intensity=1;
		public Color color=Color.white;
	}

	public class Camera : Component
	{
		public Color backgroundColor;
	}

	public class GUITexture : Component
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material : Object
	{
		public Color color=Color.white;
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public FilterMode filterMode;
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width,int height,TextureFormat format,bool mipmap)
		{
			Resize(width,height);
		}

		public int width { get; private set; }
		public int height { get; private set; }

		public bool Resize(int width,int height)
		{
			this.width=width;
			this.height=height;
			pixels=new Color[width*height];
			return true;
		}

		public void SetPixel(int x,int y,Color color)
		{
			if(x>=0 && y>=0 && x<width && y<height)
			{
				pixels[y*width+x]=color;
			}
		}

		public Color GetPixel(int x,int y)
		{
			return pixels[y*width+x];
		}

		//The pixels live here only: there is no graphics card to send them to.
		public void Apply()
		{
		}
	}

	//A blank placeholder for a sound: a name and a length in seconds.
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name,float length)
		{
			this.name=name;
			this.length=length;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume=1;
		public bool loop;
		public float maxDistance=500;
		private bool playing;
		private float startTime;

		//Plays until Stop, or until a clip that does not loop has run its length.
		public bool isPlaying => playing && (loop || Time.time-startTime<clip.length);

		public void Play()
		{
			playing=true;
			startTime=Time.time;
		}

		public void Stop()
		{
			playing=false;
		}
	}
}
