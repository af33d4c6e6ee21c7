// Stand-in for the Unity engine, written for this project: the vector, rotation and colour maths the scripts use,
// handed on to System.Numerics where it does the work.
using System;
using System.Globalization;
using Numerics=System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x,float y,float z)
		{
			this.x=x;
			this.y=y;
			this.z=z;
		}

		public static Vector3 zero => new Vector3(0,0,0);
		public static Vector3 up => new Vector3(0,1,0);
		public static Vector3 forward => new Vector3(0,0,1);

		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, while Unity throws an
		/// IndexOutOfRangeException for an index outside 0 to 2.
		/// </summary>
		public float this[int index] => index==0 ? x : index==1 ? y : z;
		public float magnitude => ToNumerics().Length();
		/// <summary>
		/// A zero vector gives NaN components here, while Unity returns the zero vector for one too
		/// small to normalize.
		/// </summary>
		public Vector3 normalized => From(Numerics.Vector3.Normalize(ToNumerics()));

		public static float Distance(Vector3 a,Vector3 b)
		{
			return Numerics.Vector3.Distance(a.ToNumerics(),b.ToNumerics());
		}

		public static Vector3 Lerp(Vector3 a,Vector3 b,float t)
		{
			return From(Numerics.Vector3.Lerp(a.ToNumerics(),b.ToNumerics(),Mathf.Clamp01(t)));
		}

		public static Vector3 operator +(Vector3 a,Vector3 b) => From(a.ToNumerics()+b.ToNumerics());
		public static Vector3 operator -(Vector3 a,Vector3 b) => From(a.ToNumerics()-b.ToNumerics());
		public static Vector3 operator -(Vector3 a) => From(-a.ToNumerics());
		public static Vector3 operator *(Vector3 a,float d) => From(a.ToNumerics()*d);
		public static Vector3 operator *(float d,Vector3 a) => From(a.ToNumerics()*d);

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture,"({0:F1}, {1:F1}, {2:F1})",x,y,z);
		}

		internal Numerics.Vector3 ToNumerics()
		{
			return new Numerics.Vector3(x,y,z);
		}

		internal static Vector3 From(Numerics.Vector3 vector)
		{
			return new Vector3(vector.X,vector.Y,vector.Z);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x,float y,float z,float w)
		{
			this.x=x;
			this.y=y;
			this.z=z;
			this.w=w;
		}

		public static Quaternion identity => new Quaternion(0,0,0,1);

		//Turns by z, then x, then y degrees, as Unity does.
		public static Quaternion Euler(float x,float y,float z)
		{
			return From(Numerics.Quaternion.CreateFromYawPitchRoll(Radians(y),Radians(x),Radians(z)));
		}

		public static Quaternion AngleAxis(float angle,Vector3 axis)
		{
			return From(Numerics.Quaternion.CreateFromAxisAngle(axis.normalized.ToNumerics(),Radians(angle)));
		}

		//The turn that points the forward axis along forward, with its up axis towards upwards.
		public static Quaternion LookRotation(Vector3 forward,Vector3 upwards)
		{
			// A zero forward gives NaN components here, while Unity logs that the viewing vector
			// is zero and returns the identity.
			Numerics.Vector3 axisZ=Numerics.Vector3.Normalize(forward.ToNumerics());
			Numerics.Vector3 axisX=Numerics.Vector3.Normalize(Numerics.Vector3.Cross(upwards.ToNumerics(),axisZ));
			Numerics.Vector3 axisY=Numerics.Vector3.Cross(axisZ,axisX);
			Numerics.Matrix4x4 basis=new Numerics.Matrix4x4(axisX.X,axisX.Y,axisX.Z,0,axisY.X,axisY.Y,axisY.Z,0,axisZ.X,axisZ.Y,axisZ.Z,0,0,0,0,1);
			return From(Numerics.Quaternion.CreateFromRotationMatrix(basis));
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return From(Numerics.Quaternion.Inverse(rotation.ToNumerics()));
		}

		public static Quaternion Slerp(Quaternion a,Quaternion b,float t)
		{
			return From(Numerics.Quaternion.Slerp(a.ToNumerics(),b.ToNumerics(),Mathf.Clamp01(t)));
		}

		public static Quaternion Lerp(Quaternion a,Quaternion b,float t)
		{
			return From(Numerics.Quaternion.Lerp(a.ToNumerics(),b.ToNumerics(),Mathf.Clamp01(t)));
		}

		public static Quaternion operator *(Quaternion a,Quaternion b) => From(a.ToNumerics()*b.ToNumerics());
		public static Vector3 operator *(Quaternion rotation,Vector3 point) => Vector3.From(Numerics.Vector3.Transform(point.ToNumerics(),rotation.ToNumerics()));

		private Numerics.Quaternion ToNumerics()
		{
			return new Numerics.Quaternion(x,y,z,w);
		}

		private static Quaternion From(Numerics.Quaternion rotation)
		{
			return new Quaternion(rotation.X,rotation.Y,rotation.Z,rotation.W);
		}

		private static float Radians(float degrees)
		{
			return degrees*MathF.PI/180;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r,float g,float b,float a)
		{
			this.r=r;
			this.g=g;
			this.b=b;
			this.a=a;
		}

		public Color(float r,float g,float b) : this(r,g,b,1)
		{
		}

		public static Color clear => new Color(0,0,0,0);
		public static Color white => new Color(1,1,1,1);

		public static Color Lerp(Color a,Color b,float t)
		{
			t=Mathf.Clamp01(t);
			return new Color(a.r+(b.r-a.r)*t,a.g+(b.g-a.g)*t,a.b+(b.b-a.b)*t,a.a+(b.a-a.a)*t);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture,"RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})",r,g,b,a);
		}
	}

	public static class Mathf
	{
		public static float Clamp01(float value)
		{
			return Math.Clamp(value,0f,1f);
		}

		public static float Lerp(float a,float b,float t)
		{
			return a+(b-a)*Clamp01(t);
		}
	}
}
