// Stand-in for the Unity 3 player loop: the objects of the loaded scene, messages by name, coroutines, Invoke,
// Destroy at the end of the frame, Instantiate, and level loading. The Player (player/) drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// scene set-ups by level name, in build order (the order gives the level index)
		static List<KeyValuePair<FieldInfo, object>> s_Statics;
		static readonly List<string> s_SceneOrder = new List<string>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		public static Action<string> SceneLoaded;
		public static readonly List<string> Errors = new List<string>();
		public static Assembly GameAssembly;
		public static string SaveFolder = ".";
		public static int Seed;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Component> s_Pending = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> s_Invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_TimedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly Dictionary<MethodInfo, Func<object, object, object>> s_Invokers = new Dictionary<MethodInfo, Func<object, object, object>>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly List<WeakReference<Object>> s_All = new List<WeakReference<Object>>();
		static bool s_Loading;
		static string s_LoadRequest;
		static bool s_LoadAdditive, s_RestartRequested;
		static GUIElement s_Hover, s_Pressed;
		internal static string s_LoadedLevel = "";
		internal static readonly List<string> s_Draws = new List<string>();
		public static bool Quit;

		public static void AddScene(string name, Action setup) { if (!s_Scenes.ContainsKey(name)) s_SceneOrder.Add(name); s_Scenes[name] = setup; }
		public static IList<string> Draws { get { return s_Draws; } }

		// ---- objects ----
		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void Track(Object o)
		{
			if (s_All.Count > 4096 && (s_All.Count & 4095) == 0) s_All.RemoveAll(w => { Object x; return !w.TryGetTarget(out x); });
			s_All.Add(new WeakReference<Object>(o));
		}
		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
		}
		public static GameObject[] Objects() { return new List<GameObject>(LiveObjects()).ToArray(); }

		// A prefab: an object kept as an asset, outside the scene, that Instantiate copies.
		public static T Prefab<T>(T obj) where T : Object
		{
			GameObject go = obj is Component ? ((Component)(Object)obj).gameObject : obj as GameObject;
			if (go != null) MarkAsset(go);
			return obj;
		}
		static void MarkAsset(GameObject go)
		{
			go.m_IsAsset = true;
			s_Pending.RemoveAll(c => c.m_GameObject == go);
			foreach (Transform t in go.transform.Children()) MarkAsset(t.gameObject);
		}

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
			if (go.m_IsAsset) return;
			c.EngineAdded();
			if (s_Loading) s_Pending.Add(c);
			else if (go.m_Active) Wake(c);
		}
		static void Wake(Component c)
		{
			if (c.m_Awoken || c.m_Destroyed) return;
			c.m_Awoken = true;
			c.EngineAwake();
			if (c is MonoBehaviour) Call((MonoBehaviour)c, "Awake", null);
			Behaviour b = c as Behaviour;
			if (b != null && b.m_Enabled && c.m_GameObject.m_Active && !c.m_Destroyed) Enable(b);
		}
		static void Enable(Behaviour b)
		{
			if (b.m_EnableSent) return;
			b.m_EnableSent = true;
			b.OnEnableInternal();
			if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnEnable", null);
		}
		static void Disable(Behaviour b)
		{
			if (!b.m_EnableSent) return;
			b.m_EnableSent = false;
			b.OnDisableInternal();
			if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDisable", null);
		}
		internal static void Activated(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!c.m_Awoken) { if (!s_Loading) Wake(c); }
				else if (c is Behaviour && ((Behaviour)c).m_Enabled) Enable((Behaviour)c);
			}
		}
		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is Behaviour) Disable((Behaviour)c);
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
			}
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.m_Awoken || !b.m_GameObject.m_Active || b.m_GameObject.m_IsAsset) return;
			if (b.m_Enabled) Enable(b); else Disable(b);
		}
		static bool Runs(MonoBehaviour b)
		{
			return !b.m_Destroyed && b.m_Started && b.m_Enabled && b.m_GameObject.m_Active && !b.m_GameObject.m_IsAsset;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
				if (found != null) break;
			}
			byName[name] = found;
			return found;
		}
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			Invoke(b, m, arg);
			return true;
		}
		// a compiled call per method: (target, argument) => result
		static Func<object, object, object> Invoker(MethodInfo m)
		{
			Func<object, object, object> f;
			if (s_Invokers.TryGetValue(m, out f)) return f;
			ParameterExpression target = Expression.Parameter(typeof(object)), arg = Expression.Parameter(typeof(object));
			ParameterInfo[] ps = m.GetParameters();
			Expression[] args = new Expression[ps.Length];
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args[0] = pt.IsValueType
					? (Expression)Expression.Condition(Expression.Equal(arg, Expression.Constant(null)), Expression.Default(pt), Expression.Convert(arg, pt))
					: Expression.Convert(arg, pt);
			}
			Expression call = Expression.Call(Expression.Convert(target, m.DeclaringType), m, args);
			Expression body = m.ReturnType == typeof(void) ? (Expression)Expression.Block(call, Expression.Constant(null)) : Expression.Convert(call, typeof(object));
			f = Expression.Lambda<Func<object, object, object>>(body, target, arg).Compile();
			s_Invokers[m] = f;
			return f;
		}
		static void Invoke(MonoBehaviour b, MethodInfo m, object arg)
		{
			try
			{
				object r = Invoker(m)(b, arg);
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, null);
			}
			catch (Exception e) { Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}
		internal static void Report(Exception e)
		{
			string msg = e.GetType().Name + ": " + e.Message;
			string[] lines = (e.StackTrace ?? "").Split('\n');
			if (lines.Length > 0) msg += " " + lines[0].Trim();
			// each distinct error is printed once
			if (Errors.Contains(msg)) return;
			Errors.Add(msg);
			Debug.LogError(msg);
		}
		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.m_Active || go.m_Destroyed) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_Destroyed) continue;
				MethodInfo m = FindMethod(b.GetType(), name);
				if (m == null) continue;
				any = true;
				Invoke(b, m, value);
			}
			return any;
		}
		internal static Type TypeByName(string name)
		{
			Type t;
			if (s_Types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type x in SafeTypes(a)) if (x.Name == name && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
				if (t != null) break;
			}
			s_Types[name] = t;
			return t;
		}
		static Type[] SafeTypes(Assembly a)
		{
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, x => x != null); }
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner; c.m_Name = name;
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			c.m_StepFrame = Time.frameCount;
			c.m_Wait = null;
			while (c.m_Stack.Count > 0)
			{
				IEnumerator e = c.m_Stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Report(ex); c.m_Stack.Clear(); break; }
				if (c.m_Done) return;
				if (!more) { c.m_Stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.m_Stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine && ((Coroutine)y).m_Done) continue;
				if (y is WaitForSeconds) c.m_ResumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
				c.m_Wait = y;
				return;
			}
			c.m_Done = true;
		}
		// phase 0: after Update; 1: after a fixed step; 2: at the end of the frame
		static void Resume(int phase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
				object w = c.m_Wait;
				bool go;
				if (w is WaitForFixedUpdate) go = phase == 1;
				else if (w is WaitForEndOfFrame) go = phase == 2;
				else if (phase != 0 || c.m_StepFrame == Time.frameCount) go = false;
				else if (w is WaitForSeconds) go = Time.time >= c.m_ResumeTime;
				else if (w is Coroutine) go = ((Coroutine)w).m_Done;
				else go = true;
				if (go) Step(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}
		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)owner && (name == null || c.m_Name == name)) { c.m_Done = true; c.m_Stack.Clear(); }
		}
		internal static void ScheduleInvoke(MonoBehaviour b, string name, float delay)
		{
			s_Invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + delay, new KeyValuePair<MonoBehaviour, string>(b, name)));
		}
		static void RunInvokes()
		{
			foreach (var inv in s_Invokes.ToArray())
			{
				if (inv.Key > Time.time) continue;
				s_Invokes.Remove(inv);
				MonoBehaviour b = inv.Value.Key;
				if (!b.m_Destroyed) Call(b, inv.Value.Value, null);
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object o, float t)
		{
			if (t > 0) s_TimedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, o));
			else if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o);
		}
		static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.Children()) DestroyNow(t.gameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
				go.m_Destroyed = true;
				Transform tr = go.transform;
				if (tr.m_Parent != null) tr.m_Parent.m_Children.Remove(tr);
				s_Objects.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp != null) { DestroyComponent(comp); comp.m_GameObject.m_Components.Remove(comp); return; }
			o.m_Destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null) Disable(b);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_Awoken) Call(mb, "OnDestroy", null);
				StopCoroutines(mb, null);
				s_Behaviours.Remove(mb);
			}
			c.OnDestroyInternal();
			if (s_Hover == (object)c) s_Hover = null;
			if (s_Pressed == (object)c) s_Pressed = null;
			c.m_Destroyed = true;
		}

		// ---- find ----
		internal static IEnumerable<Object> Find(Type type, bool all)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && (all || (go.m_Active && !go.m_IsAsset))) yield return go;
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				foreach (GameObject go in s_Objects.ToArray())
				{
					if (go.m_Destroyed || (!all && (!go.m_Active || go.m_IsAsset))) continue;
					foreach (Component c in go.m_Components.ToArray())
						if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
				}
			}
			else
			{
				foreach (WeakReference<Object> w in s_All.ToArray())
				{
					Object o;
					if (w.TryGetTarget(out o) && !o.m_Destroyed && type.IsInstanceOfType(o)) yield return o;
				}
			}
		}
		internal static Object[] ToArray(Type type, IEnumerable items)
		{
			List<object> l = new List<object>();
			foreach (object o in items) l.Add(o);
			Array a = Array.CreateInstance(type, l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Object[])a;
		}
		// A name, or a path: "A/B" finds B below an object named A; "/A/B" starts at a root.
		internal static GameObject FindGameObject(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in LiveObjects())
			{
				if (go.name != parts[0] || (rooted && go.transform.m_Parent != null)) continue;
				Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.m_Active) return t.gameObject;
			}
			return null;
		}

		// ---- instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
			if (srcGo == null)
			{
				Object copy = original.CloneObject();
				copy.NewId(); copy.m_Destroyed = false;
				Track(copy);
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasLoading = s_Loading;
			int pendingFrom = s_Pending.Count;
			s_Loading = true;
			GameObject root = CopyTree(srcGo, map);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component) CopyFields((Component)p.Key, (Component)p.Value, map);
			root.name = srcGo.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			s_Loading = wasLoading;
			if (!wasLoading)
			{
				List<Component> woken = s_Pending.GetRange(pendingFrom, s_Pending.Count - pendingFrom);
				s_Pending.RemoveRange(pendingFrom, woken.Count);
				foreach (Component c in woken) if (c.m_GameObject.m_Active) Wake(c);
			}
			return original is GameObject ? (Object)root : map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer;
			go.m_Active = src.m_Active;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
				ComponentAdded(n);
			}
			foreach (Transform t in src.transform.m_Children)
			{
				GameObject child = CopyTree(t.gameObject, map);
				child.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(child.transform);
			}
			return go;
		}
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Host).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (engine) { if (f.Name == "m_Awoken" || f.Name == "m_Started" || f.Name == "m_EnableSent") continue; }
					else if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map, engine, 0));
				}
			}
			dst.AfterClone(map);
		}
		static object Remap(object v, Dictionary<Object, Object> map, bool engine, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object r; return map.TryGetValue(o, out r) ? r : o; }
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)((Array)v).Clone();
				if (!t.GetElementType().IsPrimitive)
					for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map, engine, depth + 1), i);
				return a;
			}
			if (v is IList && t.IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) l.Add(Remap(x, map, engine, depth + 1));
				return l;
			}
			if (depth < 4 && !(v is string) && !t.IsPrimitive && !t.IsEnum && (t.IsSerializable || t.IsValueType) && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Host).Assembly)
			{
				object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly) f.SetValue(c, Remap(f.GetValue(c), map, engine, depth + 1));
				return c;
			}
			return v;
		}

		// ---- levels ----
		internal static void RequestLoad(string name, bool additive) { s_LoadRequest = name; s_LoadAdditive = additive; }
		internal static int LevelIndex(string name) { return s_SceneOrder.IndexOf(name); }
		// The console's restart of the program (the "Executor" scene, WiiOS.Restart), done at the end of the frame.
		public static void Restart() { s_RestartRequested = true; }

		public static void Boot(string scene)
		{
			// the console's runtime reads and writes numbers with a "." whatever the machine's culture (FillScores parses "score.player")
			System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			Time.Reset(Seed);
			Random.seed = Seed;
			PlayerPrefs.Load();
			LoadNow(scene, false, false);
		}
		static void LoadNow(string name, bool additive, bool notify)
		{
			if (!additive)
				foreach (GameObject go in LiveObjects())
					if (!Kept(go)) DestroyNow(go);
			s_LoadedLevel = name;
			if (SceneLoaded != null) SceneLoaded(name);
			Action setup;
			// This stub throws on an unknown scene. Unity logs an error and does not load.
			if (!s_Scenes.TryGetValue(name, out setup)) throw new InvalidOperationException("no set-up for scene " + name);
			s_Loading = true;
			try { setup(); }
			finally { s_Loading = false; }
			if (s_RestartRequested) { s_RestartRequested = false; RestartNow(); return; }
			List<Component> pending = new List<Component>(s_Pending);
			s_Pending.Clear();
			foreach (Component c in pending) if (c.m_GameObject.m_Active && !c.m_GameObject.m_IsAsset) Wake(c);
			if (notify)
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (!b.m_Destroyed && b.m_GameObject.m_Active && !b.m_GameObject.m_IsAsset) Call(b, "OnLevelWasLoaded", LevelIndex(name));
		}
		static bool Kept(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.m_Parent) if (t.gameObject.m_DontDestroy) return true;
			return false;
		}
		static void RestartNow()
		{
			Shutdown();
			LoadNow("Starting", false, false);
		}
		// Everything destroyed and the game's static state as at start; PlayerPrefs and the save folder are kept.
		public static void Shutdown()
		{
			foreach (GameObject go in LiveObjects()) DestroyNow(go);
			s_Coroutines.Clear(); s_Invokes.Clear(); s_DestroyQueue.Clear(); s_TimedDestroy.Clear(); s_Pending.Clear();
			s_Hover = s_Pressed = null;
			s_LoadRequest = null; s_RestartRequested = false; Quit = false;
			Errors.Clear();
			// the static fields' first values are kept at the first shutdown (reading them runs the type initializers, which
			// the runtime does not run twice) and put back at each one
			if (GameAssembly != null && s_Statics == null)
			{
				s_Statics = new List<KeyValuePair<FieldInfo, object>>();
				foreach (Type t in SafeTypes(GameAssembly))
				{
					if (t.ContainsGenericParameters) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) s_Statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
				}
			}
			if (s_Statics != null)
				foreach (KeyValuePair<FieldInfo, object> s in s_Statics)
					s.Key.SetValue(null, s.Value is Array ? ((Array)s.Value).Clone() : s.Value);
			Time.Reset(Seed);
			AudioListener.pause = false;
			GUI.color = Color.white;
			WiiOS.Reset();
			WiiInput.Reset();
			WiiMoviePlayer.Stop();
			Input.s_MousePosition = Vector3.zero;
			Physics.Reset();
			iTween.s_CameraFade = null;
		}

		// ---- the frame ----
		public static void Frame()
		{
			Time.BeginFrame();
			WiiInput.BeginFrame();
			RunStarts();
			while (Time.NextFixedStep())
			{
				foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (Runs(b)) Call(b, "FixedUpdate", null);
				Physics.Step();
				Resume(1);
				Time.EndFixedStep();
			}
			MouseEvents();
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (Runs(b)) Call(b, "Update", null);
			Resume(0);
			RunInvokes();
			foreach (var d in s_TimedDestroy.ToArray())
				if (d.Key <= Time.time) { s_TimedDestroy.Remove(d); ScheduleDestroy(d.Value, 0); }
			foreach (GameObject go in LiveObjects())
				if (go.m_Active) foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed) c.EngineUpdate();
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (Runs(b)) Call(b, "LateUpdate", null);
			s_Draws.Clear();
			// In this stub OnGUI runs once a frame. Unity calls it at least twice a frame, once
			// for layout and once for repaint, and again for each input event.
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (Runs(b)) Call(b, "OnGUI", null);
			Resume(2);
			foreach (Object o in s_DestroyQueue.ToArray()) DestroyNow(o);
			s_DestroyQueue.Clear();
			if (s_RestartRequested) { s_RestartRequested = false; s_LoadRequest = null; RestartNow(); }
			if (s_LoadRequest != null)
			{
				string name = s_LoadRequest;
				s_LoadRequest = null;
				LoadNow(name, s_LoadAdditive, true);
			}
		}
		static void RunStarts()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Started || !b.m_Awoken || b.m_Destroyed || !b.m_Enabled || !b.m_GameObject.m_Active || b.m_GameObject.m_IsAsset) continue;
				b.m_Started = true;
				Call(b, "Start", null);
			}
		}
		// OnMouseEnter/Over/Exit/Down/Up for the GUITexture or GUIText under the pointer.
		static void MouseEvents()
		{
			// Only GUI elements get mouse events in this stub. Unity also sends them to the
			// collider under the pointer.
			GUIElement top = null;
			// GUI elements answer the pointer through the main camera's GUILayer
			Camera cam = Camera.main;
			GUILayer layer = cam != null ? cam.GetComponent<GUILayer>() : null;
			foreach (GameObject go in layer != null && !layer.enabled ? new GameObject[0] : LiveObjects())
			{
				if (!go.m_Active) continue;
				foreach (Component c in go.m_Components)
				{
					GUIElement e = c as GUIElement;
					if (e != null && e.m_Enabled && !e.m_Destroyed && e.HitTest(Input.mousePosition) && (top == null || go.transform.position.z >= top.transform.position.z)) top = e;
				}
			}
			if (top != s_Hover)
			{
				if (s_Hover != null) Send(s_Hover.gameObject, "OnMouseExit", null);
				s_Hover = top;
				if (top != null) Send(top.gameObject, "OnMouseEnter", null);
			}
			if (top != null) Send(top.gameObject, "OnMouseOver", null);
			// This stub never sends OnMouseDrag. Unity sends it each frame the button stays held
			// after OnMouseDown.
			if (Input.GetMouseButtonDown(0) && top != null) { s_Pressed = top; Send(top.gameObject, "OnMouseDown", null); }
			if (Input.GetMouseButtonUp(0) && s_Pressed != null)
			{
				GUIElement p = s_Pressed;
				s_Pressed = null;
				Send(p.gameObject, "OnMouseUp", null);
				if (p == top) Send(p.gameObject, "OnMouseUpAsButton", null);
			}
		}
	}
}
