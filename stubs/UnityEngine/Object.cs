// Stand-in for the Unity engine, written for this project: objects, components and their places in the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		private static Dictionary<Type,FieldInfo[]> fields=new Dictionary<Type,FieldInfo[]>();

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied in this stub, so any other Object throws an
			// InvalidCastException at this cast, while Unity also copies components and assets.
			Transform place=((GameObject)original).transform;
			return Instantiate(original,place.position,place.rotation);
		}

		//Copies the object with its children and components; references to parts of the original point at the copy's parts.
		public static Object Instantiate(Object original,Vector3 position,Quaternion rotation)
		{
			Dictionary<Object,Object> copies=new Dictionary<Object,Object>();
			List<Component> clones=new List<Component>();
			GameObject copy=Copy((GameObject)original,copies,clones);
			copy.transform.position=position;
			copy.transform.rotation=rotation;
			foreach(Component clone in clones)
			{
				foreach(FieldInfo field in FieldsOf(clone.GetType()))
				{
					Object value=field.GetValue(clone) as Object;
					if(value!=null && copies.ContainsKey(value))
					{
						field.SetValue(clone,copies[value]);
					}
				}
				Engine.Register(clone);
			}
			Engine.WakeTree(copy);
			return copy;
		}

		//The active objects' components of that type.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found=new List<Object>();
			foreach(GameObject gameObject in Engine.Objects)
			{
				if(gameObject.activeInHierarchy)
				{
					found.AddRange(gameObject.components.FindAll(type.IsInstanceOfType));
				}
			}
			return found.ToArray();
		}

		private static GameObject Copy(GameObject original,Dictionary<Object,Object> copies,List<Component> clones)
		{
			// The copy keeps the original's name here, while Unity appends "(Clone)" to it.
			GameObject copy=new GameObject(original.name);
			copy.layer=original.layer;
			copy.active=original.activeSelf;
			copy.transform.worldPosition=original.transform.worldPosition;
			copy.transform.worldRotation=original.transform.worldRotation;
			copies[original]=copy;
			copies[original.transform]=copy.transform;
			foreach(Component component in original.components)
			{
				if(!(component is Transform))
				{
					// Every field is copied, private and unserialized ones too, and arrays and
					// lists stay shared with the original, while Unity copies only serialized
					// fields and gives the copy its own arrays and lists.
					Component clone=(Component)component.MemberwiseClone();
					clone.gameObject=copy;
					if(clone is MonoBehaviour behaviour)
					{
						behaviour.awake=false;
						behaviour.started=false;
					}
					copy.components.Add(clone);
					copies[component]=clone;
					clones.Add(clone);
				}
			}
			foreach(Transform child in original.transform.children)
			{
				Copy(child.gameObject,copies,clones).transform.Attach(copy.transform);
			}
			return copy;
		}

		private static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] found;
			if(!fields.TryGetValue(type,out found))
			{
				List<FieldInfo> list=new List<FieldInfo>();
				for(Type current=type;current!=typeof(Component);current=current.BaseType)
				{
					list.AddRange(current.GetFields(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.DeclaredOnly));
				}
				found=list.ToArray();
				fields[type]=found;
			}
			return found;
		}
	}

	public class GameObject : Object
	{
		public int layer;
		internal bool active=true;
		internal List<Component> components=new List<Component>();

		public GameObject(string name)
		{
			this.name=name;
			transform=new Transform();
			transform.gameObject=this;
			components.Add(transform);
			Engine.Objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent==null || transform.parent.gameObject.activeInHierarchy);
		public Light light => GetComponent<Light>();
		public Renderer renderer => GetComponent<Renderer>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		//Finds an active object by name.
		public static GameObject Find(string name)
		{
			// Only an exact name matches in this stub, while Unity also accepts a path of parent
			// and child names joined by slashes.
			return Engine.Objects.Find(gameObject => gameObject.name==name && gameObject.activeInHierarchy);
		}

		/// <summary>
		/// Turning an object off only clears the flag, and unlike Unity no OnEnable or OnDisable
		/// message is sent either way.
		/// </summary>
		public void SetActive(bool value)
		{
			active=value;
			if(value)
			{
				Engine.WakeTree(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			T component=(T)Activator.CreateInstance(typeof(T),true);
			component.gameObject=this;
			components.Add(component);
			Engine.Register(component);
			Engine.Wake(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(component => component is T);
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.FindAll(component => component is T).ConvertAll(component => (T)component).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Light light => gameObject.light;
		public Collider collider => GetComponent<Collider>();

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake;
		internal bool started;
	}

	//Keeps the world place; moving or turning an object carries its children along.
	public class Transform : Component
	{
		internal Vector3 worldPosition;
		internal Quaternion worldRotation=Quaternion.identity;
		internal List<Transform> children=new List<Transform>();
		private Transform parentTransform;

		internal Transform()
		{
		}

		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				Move(value-worldPosition,Quaternion.identity,worldPosition);
				worldPosition=value;
			}
		}

		public Quaternion rotation
		{
			get { return worldRotation; }
			set
			{
				Move(Vector3.zero,value*Quaternion.Inverse(worldRotation),worldPosition);
				worldRotation=value;
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { Attach(value); }
		}

		public Vector3 forward => worldRotation*Vector3.forward;

		public void Translate(float x,float y,float z,Space relativeTo)
		{
			Vector3 move=new Vector3(x,y,z);
			position+=relativeTo==Space.World ? move : worldRotation*move;
		}

		public void Rotate(float xAngle,float yAngle,float zAngle,Space relativeTo)
		{
			Quaternion turn=Quaternion.Euler(xAngle,yAngle,zAngle);
			rotation=relativeTo==Space.Self ? worldRotation*turn : turn*worldRotation;
		}

		public void RotateAround(Vector3 point,Vector3 axis,float angle)
		{
			Move(Vector3.zero,Quaternion.AngleAxis(angle,axis),point);
		}

		public void LookAt(Vector3 worldPosition,Vector3 worldUp)
		{
			rotation=Quaternion.LookRotation(worldPosition-this.worldPosition,worldUp);
		}

		internal void Attach(Transform newParent)
		{
			if(parentTransform!=null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform=newParent;
			if(newParent!=null)
			{
				newParent.children.Add(this);
			}
		}

		//Turns this object and its children around the pivot, then moves them.
		private void Move(Vector3 move,Quaternion turn,Vector3 pivot)
		{
			worldPosition=pivot+turn*(worldPosition-pivot)+move;
			worldRotation=turn*worldRotation;
			foreach(Transform child in children)
			{
				child.Move(move,turn,pivot);
			}
		}
	}
}
