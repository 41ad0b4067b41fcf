// Stand-in for the Unity 3 engine: Object, GameObject, Component, Behaviour and the attributes that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal int m_Id = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";
		public Object() { Host.Track(this); }

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_Id; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.ScheduleDestroy(obj, t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Host.Find(type, false)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type) { return Host.ToArray(type, Host.Find(type, false)); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return Host.ToArray(type, Host.Find(type, true)); }

		protected internal virtual Object CloneObject() { return (Object)MemberwiseClone(); }
		internal void NewId() { m_Id = ++s_NextId; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_DontDestroy;
		internal bool m_IsAsset;
		string m_Tag = "Untagged";
		/// <summary>
		/// A public field here, so any number is kept; Unity's layer setter accepts only 0 to 31
		/// and logs an error otherwise.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Host.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is stored and compared here; Unity's tag setter throws for a tag that is not
		/// defined in the tag manager, and CompareTag logs an error for one.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string t) { return m_Tag == t; }

		// Unity 3: active is this object's own flag; children keep theirs.
		public bool active
		{
			get { return m_Active; }
			set
			{
				if (m_Active == value) return;
				m_Active = value;
				if (m_IsAsset || m_Destroyed) return;
				if (value) Host.Activated(this); else Host.Deactivated(this);
			}
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform c in transform.Children()) c.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type type)
		{
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent rc = (RequireComponent)a;
				if (rc.m_Type != null && GetComponent(rc.m_Type) == null) AddComponent(rc.m_Type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Host.ComponentAdded(c);
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Host.TypeByName(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type) { Type t = Host.TypeByName(type); return t == null ? null : GetComponent(t); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type)
		{
			List<Component> l = new List<Component>();
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
			return (Component[])Host.ToArray(type, l);
		}
		public Component GetComponentInChildren(Type type)
		{
			if (m_Active) { Component c = GetComponent(type); if (c != null) return c; }
			foreach (Transform t in transform.Children())
			{
				Component c = t.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			CollectInChildren(type, includeInactive, l);
			return (Component[])Host.ToArray(type, l);
		}
		internal void CollectInChildren(Type type, bool includeInactive, List<Component> l)
		{
			if (m_Active || includeInactive)
				foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
			foreach (Transform t in transform.Children()) t.gameObject.CollectInChildren(type, includeInactive, l);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Host.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.parent) any |= Host.Send(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object value)
		{
			bool any = Host.Send(this, methodName, value);
			foreach (Transform t in transform.Children()) any |= t.gameObject.Broadcast(methodName, value);
			return any;
		}

		public static GameObject Find(string name) { return Host.FindGameObject(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.LiveObjects()) if (go.m_Active && go.m_Tag == tag) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array here, while Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Host.LiveObjects()) if (go.m_Active && go.m_Tag == tag) l.Add(go);
			return l.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started;
		// the engine's own work for its components: when added, on Awake, each frame after Update, on Destroy, after Instantiate
		internal virtual void EngineAdded() { }
		internal virtual void EngineAwake() { }
		internal virtual void EngineUpdate() { }
		internal virtual void OnDestroyInternal() { }
		internal virtual void AfterClone(Dictionary<Object, Object> map) { }
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }

		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }
		public GUIText guiText { get { return m_GameObject.guiText; } }
		public ParticleEmitter particleEmitter { get { return m_GameObject.particleEmitter; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return m_GameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { m_GameObject.SendMessageUpwards(methodName); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { m_GameObject.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_EnableSent;
		internal virtual void OnEnableInternal() { }
		internal virtual void OnDisableInternal() { }
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Host.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return r is IEnumerator ? Host.StartCoroutine(this, (IEnumerator)r, methodName) : null;
		}
		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Host.StopCoroutines(this, null); }
		public void Invoke(string methodName, float time) { Host.ScheduleInvoke(this, methodName, time); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		internal bool m_Done;
		internal object m_Wait;
		internal float m_ResumeTime;
		internal int m_StepFrame;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type;
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
}
