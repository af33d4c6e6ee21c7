// Stand-in for the Unity engine, written for this project: the host's side of the engine (the scene, play,
// the frame loop, keys and resources) and the messages it sends to the scripts, found by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> Objects=new List<GameObject>();
		internal static List<MonoBehaviour> Behaviours=new List<MonoBehaviour>();
		internal static List<MonoBehaviour> Updating=new List<MonoBehaviour>();
		internal static List<BoxCollider> Colliders=new List<BoxCollider>();
		internal static List<Rigidbody> Bodies=new List<Rigidbody>();
		internal static Dictionary<string,Object> Assets=new Dictionary<string,Object>();
		internal static HashSet<KeyCode> KeysDown=new HashSet<KeyCode>();
		internal static bool IsPlaying;

		private static Dictionary<(Type,string),MethodInfo> messages=new Dictionary<(Type,string),MethodInfo>();

		//Set by Application.Quit: the host ends its loop.
		public static bool IsQuitting { get; internal set; }

		//Empties the scene, so that the host can build a new one.
		public static void Reset()
		{
			Objects.Clear();
			Behaviours.Clear();
			Updating.Clear();
			Colliders.Clear();
			Bodies.Clear();
			Assets.Clear();
			KeysDown.Clear();
			Physics.Overlaps.Clear();
			IsPlaying=false;
			IsQuitting=false;
			Time.deltaTime=0;
			Time.time=0;
		}

		public static void AddResource(string path,Object asset)
		{
			Assets[path]=asset;
		}

		//The key is down in the next frame.
		public static void PressKey(KeyCode key)
		{
			KeysDown.Add(key);
		}

		//Starts play: Awake for the components of active objects, in the order they were added.
		public static void Play()
		{
			IsPlaying=true;
			foreach(MonoBehaviour behaviour in Behaviours.ToArray())
			{
				Wake(behaviour);
			}
		}

		//One frame: Start where it is due, FixedUpdate, the physics step, then Update.
		public static void Frame(float deltaTime)
		{
			Time.deltaTime=deltaTime;
			Time.time+=deltaTime;
			int count=Updating.Count;
			for(int i=0;i<count;i++)
			{
				MonoBehaviour behaviour=Updating[i];
				if(behaviour.awake && !behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started=true;
					Send(behaviour,"Start");
				}
			}
			SendToStarted("FixedUpdate",count);
			Physics.Step(deltaTime);
			SendToStarted("Update",count);
			KeysDown.Clear();
		}

		internal static void Register(Component component)
		{
			if(component is MonoBehaviour behaviour)
			{
				Behaviours.Add(behaviour);
				Type type=behaviour.GetType();
				if(Find(type,"Start")!=null || Find(type,"Update")!=null || Find(type,"FixedUpdate")!=null)
				{
					Updating.Add(behaviour);
				}
			}
			else if(component is BoxCollider box)
			{
				Colliders.Add(box);
			}
			else if(component is Rigidbody body)
			{
				Bodies.Add(body);
			}
		}

		internal static void Wake(Component component)
		{
			if(IsPlaying && component is MonoBehaviour behaviour && !behaviour.awake && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.awake=true;
				Send(behaviour,"Awake");
			}
		}

		//Wakes what waits in an object and its children, once they are active.
		internal static void WakeTree(GameObject gameObject)
		{
			for(int i=0;i<gameObject.components.Count;i++)
			{
				Wake(gameObject.components[i]);
			}
			foreach(Transform child in gameObject.transform.children.ToArray())
			{
				WakeTree(child.gameObject);
			}
		}

		internal static void Send(MonoBehaviour behaviour,string message,params object[] args)
		{
			MethodInfo method=Find(behaviour.GetType(),message);
			if(method!=null)
			{
				method.Invoke(behaviour,BindingFlags.DoNotWrapExceptions,null,args,null);
			}
		}

		private static void SendToStarted(string message,int count)
		{
			for(int i=0;i<count;i++)
			{
				MonoBehaviour behaviour=Updating[i];
				if(behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					Send(behaviour,message);
				}
			}
		}

		private static MethodInfo Find(Type type,string message)
		{
			MethodInfo method;
			if(!messages.TryGetValue((type,message),out method))
			{
				method=type.GetMethod(message,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
				messages[(type,message)]=method;
			}
			return method;
		}
	}
}
