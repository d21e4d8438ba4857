// Stand-in only (no such class in the Unity engine): the entry points a .NET host uses to build a
// scene, run frames, feed input and read what the engine did.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<Task> requests = new List<Task>();
		internal static bool loading;

		// Device calls (Android classes, movies, opened URLs) as readable strings.
		public static List<string> Calls { get; } = new List<string>();

		// Where Debug.Log, LogWarning and LogError write.
		public static Action<string> Log { get; set; } = text => Console.Error.WriteLine(text);

		// The scene's root objects that are not destroyed.
		public static IEnumerable<GameObject> Roots {
			get { return roots.Where(g => !g.destroyed).ToList(); }
		}

		// Objects and components made between BeginScene and EndScene get no Awake/OnEnable until
		// EndScene, so the host can set their fields first.
		public static void BeginScene()
		{
			loading = true;
		}

		public static void EndScene()
		{
			loading = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				b.Activate();
		}

		// One frame: time moves on, Start (once) and Update, coroutines, LateUpdate, OnGUI, then the
		// pending destroys.
		public static void Step(float deltaTime = 1f / 30)
		{
			Time.Advance(deltaTime);
			foreach (MonoBehaviour b in Live()) Begin(b);
			foreach (MonoBehaviour b in Live()) {
				Begin(b);
				if (IsLive(b)) Messages.Send(b, "Update");
			}
			Coroutine.ResumeAll();
			foreach (MonoBehaviour b in Live()) Messages.Send(b, "LateUpdate");
			foreach (MonoBehaviour b in Live()) Messages.Send(b, "OnGUI");
			DestroyPending();
			Input.EndFrame();
		}

		// Steps frames of 1/30 s for 'seconds' of simulated time; before each frame it waits (up to
		// 10 s of real time) for the web requests in flight, so runs come out the same every time.
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds * 30 - 1e-3));
			for (int i = 0; i < frames; i++) {
				Task[] inFlight = requests.Where(t => !t.IsCompleted).ToArray();
				requests.Clear();
				requests.AddRange(inFlight);
				if (inFlight.Length > 0) Task.WaitAny(Task.WhenAll(inFlight), Task.Delay(10000));
				Step(1f / 30);
			}
		}

		// What Resources.Load(path) gives. A GameObject registered here leaves the scene and becomes
		// an asset (like a prefab): it never runs, and Instantiate makes scene copies of it.
		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject go) {
				bool was = go.activeInHierarchy;
				go.transform.parent = null;
				roots.Remove(go);
				go.isAsset = true;
				go.ActivityChanged(was);
			}
		}

		// Touches seen by Input during the next Step only.
		public static void SetTouches(params Touch[] touches)
		{
			Input.touchList = touches;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		// Forgets the scene, time, input, resources, device calls and requests in flight.
		public static void Reset()
		{
			roots.Clear();
			components.Clear();
			pendingDestroys.Clear();
			resources.Clear();
			requests.Clear();
			Calls.Clear();
			Coroutine.running.Clear();
			loading = false;
			Time.Reset();
			Input.Reset();
		}

		static List<MonoBehaviour> Live()
		{
			return components.OfType<MonoBehaviour>().Where(IsLive).ToList();
		}

		static bool IsLive(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;
		}

		static void Begin(MonoBehaviour b)
		{
			if (b.started || !IsLive(b)) return;
			b.started = true;
			if (Messages.Send(b, "Start") is System.Collections.IEnumerator routine)
				b.StartCoroutine(routine);
		}

		static void DestroyPending()
		{
			while (pendingDestroys.Count > 0) {
				Object[] batch = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object obj in batch) {
					if (obj.destroyed) continue;
					if (obj is GameObject go) DestroyTree(go);
					else if (obj is Component c) DestroyComponent(c);
					else obj.destroyed = true;
				}
			}
		}

		static void DestroyTree(GameObject root)
		{
			var tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject go in tree) {
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) b.SendDisable();
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					if (b.awoken) Messages.Send(b, "OnDestroy");
			}
			foreach (GameObject go in tree) {
				foreach (Component c in go.components) Forget(c);
				go.destroyed = true;
			}
			if (root.transform.parentField != null) root.transform.parentField.children.Remove(root.transform);
			root.transform.parentField = null;
			roots.Remove(root);
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, tree);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b) {
				b.SendDisable();
				if (b.awoken) Messages.Send(b, "OnDestroy");
			}
			c.gameObject.components.Remove(c);
			Forget(c);
		}

		static void Forget(Component c)
		{
			if (c is MonoBehaviour b) Coroutine.StopAll(b);
			components.Remove(c);
			c.destroyed = true;
		}
	}
}
