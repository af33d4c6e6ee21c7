// Stand-in for the Unity engine, written for this project: time, random numbers, keys, quitting, the cursor,
// resources, the console, and the enums and attribute that the scripts name.
using System;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public enum FilterMode
	{
		Point
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public enum KeyCode
	{
		Escape=27
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	public static class Time
	{
		//The host's step.
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random
	{
		private static int currentSeed;
		private static System.Random generator=new System.Random();

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed=value;
				generator=new System.Random(value);
			}
		}

		//From min up to max, max excluded.
		public static int Range(int min,int max)
		{
			return min<max ? generator.Next(min,max) : min;
		}
	}

	public static class Input
	{
		//True in the frame in which the host pressed the key.
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.KeysDown.Contains(key);
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.IsQuitting=true;
		}
	}

	public static class Screen
	{
		public static bool showCursor { get; set; }
	}

	public static class Resources
	{
		//What the host registered under that path.
		public static Object Load(string path)
		{
			Object asset;
			Engine.Assets.TryGetValue(path,out asset);
			return asset;
		}
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: "+message);
		}
	}
}
