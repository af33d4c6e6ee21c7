// Stand-in for the Unity engine, written for this project: box colliders and triggers, rays and rigid bodies.
// Boxes stay aligned with the world axes; a body has mass 1 and no gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size=new Vector3(1,1,1);

		internal void Bounds(out Vector3 min,out Vector3 max)
		{
			Vector3 middle=transform.position+transform.rotation*center;
			min=middle-size*0.5f;
			max=middle+size*0.5f;
		}

		internal bool Overlaps(Vector3 min,Vector3 max)
		{
			Vector3 ownMin;
			Vector3 ownMax;
			Bounds(out ownMin,out ownMax);
			for(int axis=0;axis<3;axis++)
			{
				if(ownMin[axis]>=max[axis] || min[axis]>=ownMax[axis])
				{
					return false;
				}
			}
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		private Vector3 force;

		//The force acts over the next physics step.
		public void AddForce(Vector3 force)
		{
			this.force+=force;
		}

		internal void Step(float deltaTime)
		{
			velocity+=force*deltaTime;
			force=Vector3.zero;
			if(!isKinematic)
			{
				transform.position+=velocity*deltaTime;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		internal static HashSet<(BoxCollider,BoxCollider)> Overlaps=new HashSet<(BoxCollider,BoxCollider)>();

		//The nearest active box that the ray meets, passing over triggers and boxes that hold the origin.
		public static bool Raycast(Vector3 origin,Vector3 direction,out RaycastHit hitInfo,float distance)
		{
			hitInfo=new RaycastHit();
			direction=direction.normalized;
			foreach(BoxCollider box in Engine.Colliders)
			{
				if(box.isTrigger || !box.gameObject.activeInHierarchy)
				{
					continue;
				}
				Vector3 min;
				Vector3 max;
				box.Bounds(out min,out max);
				float near=0;
				float far=distance;
				bool inside=true;
				for(int axis=0;axis<3 && near<=far;axis++)
				{
					inside&=origin[axis]>min[axis] && origin[axis]<max[axis];
					if(direction[axis]==0)
					{
						far=origin[axis]<min[axis] || origin[axis]>max[axis] ? -1 : far;
						continue;
					}
					float enter=(min[axis]-origin[axis])/direction[axis];
					float exit=(max[axis]-origin[axis])/direction[axis];
					near=Math.Max(near,Math.Min(enter,exit));
					far=Math.Min(far,Math.Max(enter,exit));
				}
				if(!inside && near<=far)
				{
					hitInfo.collider=box;
					distance=near;
				}
			}
			return hitInfo.collider!=null;
		}

		//Moves the bodies, then calls OnTriggerEnter on a trigger's scripts for each collider that starts to overlap it.
		internal static void Step(float deltaTime)
		{
			foreach(Rigidbody body in Engine.Bodies)
			{
				if(body.gameObject.activeInHierarchy)
				{
					body.Step(deltaTime);
				}
			}
			List<BoxCollider> active=Engine.Colliders.FindAll(box => box.gameObject.activeInHierarchy);
			HashSet<(BoxCollider,BoxCollider)> overlaps=new HashSet<(BoxCollider,BoxCollider)>();
			List<(BoxCollider,BoxCollider)> entered=new List<(BoxCollider,BoxCollider)>();
			foreach(BoxCollider trigger in active.FindAll(box => box.isTrigger))
			{
				Vector3 min;
				Vector3 max;
				trigger.Bounds(out min,out max);
				foreach(BoxCollider other in active)
				{
					if(other.gameObject!=trigger.gameObject && other.Overlaps(min,max))
					{
						overlaps.Add((trigger,other));
						if(!Overlaps.Contains((trigger,other)))
						{
							entered.Add((trigger,other));
						}
					}
				}
			}
			Overlaps=overlaps;
			foreach((BoxCollider trigger,BoxCollider other) in entered)
			{
				foreach(MonoBehaviour behaviour in trigger.gameObject.GetComponents<MonoBehaviour>())
				{
					if(behaviour.awake)
					{
						Engine.Send(behaviour,"OnTriggerEnter",other);
					}
				}
			}
		}
	}
}
