// The typed commands of the host: what a user's finger (or a scene button bound to a script) does
// to the app, the frames that follow, and the screen as text. Paths are object names from a root
// joined by '/'; "Name#i" (or "#i") is child number i, for siblings that share a name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Turns one typed line into an action on the app and returns the reply to show. An empty reply
/// means the command ran and had nothing to print.
/// </summary>
public class Commands
{
	/// <summary>
	/// DeclaredOnly makes each lookup see one class only, so the loops below walk the base chain
	/// themselves and find private members of base classes too.
	/// </summary>
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	/// <summary>
	/// Marks "nothing to print" apart from a real null result, which prints as "null".
	/// </summary>
	static readonly object NoValue = new object();
	/// <summary>
	/// Fields count for JSON both ways, so plain data classes with public fields read and write
	/// like properties.
	/// </summary>
	static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

	// Simulated seconds of frames run after each command that acts on the app.
	public float FrameTime = 0.2f;

	public bool Quit { get; private set; }

	public string Execute(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with '#' are comments and get no reply.
		if (line.Length == 0 || line.StartsWith("#")) {
			return string.Empty;
		}
		int space = line.IndexOf(' ');
		// The verb is the text up to the first space, and the rest is trimmed. "tap  a/b" gives
		// "tap" and "a/b".
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		try {
			switch (verb) {
			// The whole rest is the path, so a path with spaces works quoted or unquoted.
			case "tap": return Tap(Unquote(rest));
			case "call": return Call(rest);
			case "type": return Type(rest);
			case "drag": return Drag(rest);
			case "hover": return Hover(rest);
			case "swipe": return Swipe(Number(rest));
			case "key": return Key(rest);
			case "wait":
				EngineHost.Run(Number(rest));
				return string.Empty;
			case "screen": return Screen();
			case "calls": return string.Join("\n", EngineHost.Calls);
			case "quit":
				Quit = true;
				return string.Empty;
			default:
				return "unknown command: " + verb + " (tap, call, type, drag, hover, swipe, key, wait, screen, calls, quit)";
			}
		} catch (ArgumentException e) {
			return e.Message;
		} catch (Exception e) {
			// A method called through reflection has its own exception wrapped, and only the inner
			// message says what went wrong.
			return "error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message);
		}
	}

	// The object at a path, or null.
	public static GameObject Find(string path)
	{
		// Leading and trailing '/' are ignored. Each name is looked up among the children of the
		// previous match, starting from the scene roots.
		string[] names = path.Trim('/').Split('/');
		List<GameObject> candidates = EngineHost.Roots.ToList();
		GameObject found = null;
		foreach (string name in names) {
			found = Pick(candidates, name);
			if (found == null) {
				return null;
			}
			candidates = Enumerable.Range(0, found.transform.childCount).Select(i => found.transform.GetChild(i).gameObject).ToList();
		}
		return found;
	}

	static GameObject Pick(List<GameObject> list, string name)
	{
		// "#i" counts all siblings, not only those with that name. A base name, when given, must
		// be the name of child i. The last '#' is used, and if no number follows it the whole text
		// is taken as the name.
		int hash = name.LastIndexOf('#');
		if (hash >= 0 && int.TryParse(name.Substring(hash + 1), out int index)) {
			string baseName = name.Substring(0, hash);
			return index < list.Count && (baseName.Length == 0 || list[index].name == baseName) ? list[index] : null;
		}
		// Without an index, an active match wins over an earlier inactive one with the same name.
		return list.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? list.FirstOrDefault(g => g.name == name);
	}

	static GameObject Shown(string path)
	{
		GameObject go = Find(path);
		if (go == null) {
			throw new ArgumentException("unknown path: " + path);
		}
		// A user can only act on what is shown, so an object under an inactive parent is refused
		// too.
		if (!go.activeInHierarchy) {
			throw new ArgumentException("not shown: " + path);
		}
		return go;
	}

	string Tap(string path)
	{
		GameObject go = Shown(path);
		// No frames run when nothing on the object handles OnClick.
		if (!Send(go, "OnClick", null)) {
			return "nothing to tap at " + path;
		}
		EngineHost.Run(FrameTime);
		return string.Empty;
	}

	// call <path> <Component.Method> [args...]: as a scene button bound to that method would;
	// call <Class.Method> [args...] calls a static one.
	string Call(string rest)
	{
		List<string> tokens = Tokens(rest);
		// The first word is tried as a path first. Only when no object has that path is it read as
		// "Class.Method" of a static member.
		GameObject go = tokens.Count > 0 ? Find(tokens[0]) : null;
		System.Type staticType = go == null && tokens.Count > 0 ? StaticType(tokens[0]) : null;
		if (staticType != null) {
			// An empty path is put in front so the member is the second token in both forms.
			tokens.Insert(0, string.Empty);
		}
		if (tokens.Count < 2 || tokens[1].IndexOf('.') < 0) {
			return "usage: call <path> <Component.Method> [args...]";
		}
		if (go == null && staticType == null) {
			return "unknown path: " + tokens[0];
		}
		// The split is at the last '.'. "UILabel.text" gives type "UILabel" and member "text".
		string typeName = tokens[1].Substring(0, tokens[1].LastIndexOf('.'));
		string member = tokens[1].Substring(typeName.Length + 1);
		string[] args = tokens.Skip(2).ToArray();
		// "GameObject" targets the object itself; any other name is the first component type with
		// that simple name.
		object target = staticType != null ? null : typeName == "GameObject" ? go : ComponentOf(go, typeName);
		if (target == null && staticType == null) {
			return "no " + typeName + " at " + tokens[0];
		}
		object result;
		if (!Invoke(target, staticType ?? target.GetType(), member, args, out result)) {
			return "no " + typeName + "." + member + " taking " + args.Length + " argument(s)";
		}
		// A returned coroutine is started on the target so it runs in the frames that follow
		// instead of being dropped.
		if (result is IEnumerator routine) {
			((MonoBehaviour)target).StartCoroutine(routine);
			result = NoValue;
		}
		// Frames run even after a plain read, so its effects show in the next screen.
		EngineHost.Run(FrameTime);
		return result == NoValue ? string.Empty : Format(result);
	}

	string Type(string rest)
	{
		// Everything after the path is the text, taken as is, spaces included.
		string path = FirstToken(rest, out string text);
		GameObject go = Shown(path);
		UIInput input = go.GetComponent<UIInput>();
		if (input == null) {
			return "no input at " + path;
		}
		// The whole value is set at once; no per-key input is simulated.
		input.value = text;
		EngineHost.Run(FrameTime);
		return string.Empty;
	}

	// A finger dragged over a control: OnDragStart, OnDrag(delta), OnDragEnd, with the touch seen
	// by the rest of the app in the same frames.
	string Drag(string rest)
	{
		List<string> tokens = Tokens(rest);
		if (tokens.Count < 3) {
			return "usage: drag <path> <dx> <dy>";
		}
		// The last two words are dx and dy, and every word before them is the path joined by
		// single spaces.
		string path = string.Join(" ", tokens.Take(tokens.Count - 2));
		Vector2 delta = new Vector2(Number(tokens[tokens.Count - 2]), Number(tokens[tokens.Count - 1]));
		GameObject go = Shown(path);
		// The touch starts at the screen centre and makes the whole move in one Moved frame.
		Vector2 start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		// Each message goes out before the touch frame of the same phase, so a script sees its
		// event and then the touch. Any handler that answers makes the drag count.
		bool any = Send(go, "OnDragStart", null);
		Touch(TouchPhase.Began, start, new Vector2(0, 0));
		any |= Send(go, "OnDrag", delta);
		Touch(TouchPhase.Moved, Add(start, delta), delta);
		any |= Send(go, "OnDragEnd", null);
		Touch(TouchPhase.Ended, Add(start, delta), new Vector2(0, 0));
		EngineHost.Run(FrameTime);
		return any ? string.Empty : "nothing to drag at " + path;
	}

	string Hover(string rest)
	{
		// The last word is the flag and all before it is the path, which may be quoted. A flag
		// other than true or false fails as "error: ".
		int space = rest.LastIndexOf(' ');
		if (space < 0) {
			return "usage: hover <path> <true|false>";
		}
		string path = Unquote(rest.Substring(0, space).Trim());
		GameObject go = Shown(path);
		if (!Send(go, "OnHover", bool.Parse(rest.Substring(space + 1)))) {
			return "nothing to hover at " + path;
		}
		EngineHost.Run(FrameTime);
		return string.Empty;
	}

	// One finger across the screen: Began, Moved by dx, Ended dx from the start.
	string Swipe(float dx)
	{
		Vector2 start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		Vector2 delta = new Vector2(dx, 0);
		// Each phase takes one frame of its own, and FrameTime follows.
		Touch(TouchPhase.Began, start, new Vector2(0, 0));
		Touch(TouchPhase.Moved, Add(start, delta), delta);
		Touch(TouchPhase.Ended, Add(start, delta), new Vector2(0, 0));
		EngineHost.Run(FrameTime);
		return string.Empty;
	}

	string Key(string name)
	{
		// The key name is case-insensitive. The key is down for exactly one step and released
		// before the remaining frames.
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		EngineHost.SetKey(key, true);
		EngineHost.Step();
		EngineHost.SetKey(key, false);
		EngineHost.Run(FrameTime);
		return string.Empty;
	}

	static Vector2 Add(Vector2 a, Vector2 b)
	{
		return new Vector2(a.x + b.x, a.y + b.y);
	}

	/// <summary>
	/// Only one touch exists per frame, and each call runs one step with it.
	/// </summary>
	static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
	{
		Touch t = new Touch();
		t.phase = phase;
		t.position = position;
		t.deltaPosition = delta;
		EngineHost.SetTouches(t);
		EngineHost.Step();
	}

	// Sends a message to the scripts of an object that have it; false when none has.
	static bool Send(GameObject go, string message, object value)
	{
		bool any = false;
		foreach (MonoBehaviour b in Behaviours(go)) {
			for (System.Type t = b.GetType(); t != typeof(MonoBehaviour) && !any; t = t.BaseType) {
				any = t.GetMethods(Members).Any(m => m.Name == message && m.GetParameters().Length <= 1);
			}
		}
		if (any) {
			go.SendMessage(message, value);
		}
		return any;
	}

	/// <summary>
	/// Asks the object for each concrete script type, so the cost grows with the number of known
	/// component types.
	/// </summary>
	static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
	{
		return ComponentTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t))
			.Select(t => ComponentOf(go, t)).OfType<MonoBehaviour>().Distinct();
	}

	// The class of "Class.Member" when no object has that path.
	static System.Type StaticType(string name)
	{
		int dot = name.LastIndexOf('.');
		// Needs a dot after at least one character. The class is matched by simple name, and app
		// types win over System and Microsoft ones of the same name.
		return dot <= 0 ? null : AllTypes().FirstOrDefault(t => t.Name == name.Substring(0, dot));
	}

	static List<System.Type> allTypes;

	/// <summary>
	/// Built once per process, so assemblies loaded later are not seen. From an assembly that only
	/// partly loads, the types that did load are kept.
	/// </summary>
	static List<System.Type> AllTypes()
	{
		if (allTypes == null) {
			allTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => {
				try {
					return a.GetTypes();
				} catch (ReflectionTypeLoadException e) {
					return e.Types.Where(t => t != null).ToArray();
				}
			}).OrderBy(t => t.Namespace != null && (t.Namespace.StartsWith("System") || t.Namespace.StartsWith("Microsoft"))).ToList();
		}
		return allTypes;
	}

	static List<System.Type> componentTypes;

	static List<System.Type> ComponentTypes()
	{
		if (componentTypes == null) {
			// Abstract types are left out so each component is reached through its own concrete
			// type.
			componentTypes = AllTypes().Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();
		}
		return componentTypes;
	}

	static object ComponentOf(GameObject go, System.Type type)
	{
		MethodInfo get = typeof(GameObject).GetMethod("GetComponent", System.Type.EmptyTypes).MakeGenericMethod(type);
		object c = get.Invoke(go, null);
		// GetComponent<T> also returns subclasses of T. Only an exact match is kept, so a script
		// is not found a second time under its base type.
		return c != null && c.GetType() == type ? c : null;
	}

	static object ComponentOf(GameObject go, string typeName)
	{
		// Unlike the overload above, this accepts a subclass component; the first type with that
		// simple name decides.
		System.Type type = ComponentTypes().FirstOrDefault(t => t.Name == typeName);
		if (type == null) {
			return null;
		}
		MethodInfo get = typeof(GameObject).GetMethod("GetComponent", System.Type.EmptyTypes).MakeGenericMethod(type);
		return get.Invoke(go, null);
	}

	// A method (private ones too) taking these arguments, else a field or property to set (one
	// argument) or read (none).
	static bool Invoke(object target, System.Type type, string member, string[] args, out object result)
	{
		result = NoValue;
		for (System.Type t = type; t != null && t != typeof(object); t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(Members).Where(m => m.Name == member)) {
				ParameterInfo[] ps = m.GetParameters();
				// Counts must fit: M(int a, int b = 2) takes 1 or 2 arguments. Missing optional
				// ones get their defaults.
				if (args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional)) {
					continue;
				}
				object[] values = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) {
					values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
				}
				result = m.Invoke(target, values);
				// A void method prints nothing, while a non-void null result prints "null".
				if (m.ReturnType == typeof(void)) {
					result = NoValue;
				}
				return true;
			}
			FieldInfo f = t.GetField(member, Members);
			PropertyInfo p = t.GetProperty(member, Members);
			if (f != null || p != null) {
				System.Type memberType = f != null ? f.FieldType : p.PropertyType;
				if (args.Length == 1) {
					object value = Convert(args[0], memberType);
					if (f != null) {
						f.SetValue(target, value);
					} else {
						p.SetValue(target, value);
					}
				} else {
					result = f != null ? f.GetValue(target) : p.GetValue(target);
				}
				// A field or property given two or more arguments reports no match.
				return args.Length <= 1;
			}
		}
		return false;
	}

	// A typed argument as a value of the parameter's type: numbers, words, enums, "x,y,z" vectors
	// and "r,g,b" colours, paths for objects and components, JSON for other data.
	static object Convert(string text, System.Type type)
	{
		if (type == typeof(string)) {
			return text;
		}
		if (type.IsEnum) {
			return Enum.Parse(type, text, true);
		}
		// Parses with the invariant culture, so "1.5" reads the same whatever the device locale.
		if (type.IsPrimitive) {
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
		float[] n = null;
		if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color)) {
			n = text.Split(',').Select(Number).ToArray();
		}
		if (type == typeof(Vector2)) {
			return new Vector2(n[0], n[1]);
		}
		if (type == typeof(Vector3)) {
			// The third number of a vector defaults to 0 and the alpha of a colour to 1. "1,0.5,0"
			// gives an opaque colour.
			return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
		}
		if (type == typeof(Color)) {
			return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
			GameObject go = Find(text);
			if (go == null) {
				throw new ArgumentException("unknown path: " + text);
			}
			// A component parameter is looked up by its type name on the object at the path and
			// may come back null.
			return type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : ComponentOf(go, type.Name);
		}
		return JsonSerializer.Deserialize(text, type, Json);
	}

	static string Format(object value)
	{
		if (value == null) {
			return "null";
		}
		// Strings are checked before IEnumerable, since a string would otherwise print as its
		// characters.
		if (value is string s) {
			return s;
		}
		if (value is UnityEngine.Object o) {
			// Unity's == makes a destroyed object print as "null".
			return o == null ? "null" : o.name;
		}
		if (value is IEnumerable list) {
			return string.Join(", ", list.Cast<object>().Select(Format));
		}
		System.Type type = value.GetType();
		// True only when the type overrides ToString itself; inherited text would just be the type
		// name.
		bool ownText = type.GetMethod("ToString", System.Type.EmptyTypes).DeclaringType == type;
		if (type.IsPrimitive || type.IsEnum || (ownText && type.Namespace == "UnityEngine")) {
			// Invariant culture keeps "0.5" from printing as "0,5".
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		return JsonSerializer.Serialize(value, type, Json);
	}

	// The active windows as an indented list of the active objects that hold text (labels, inputs
	// as [value], sprites as (name), sliders, textures as <image WxH>).
	public static string Screen()
	{
		// Input labels are gathered from all roots, inactive ones included. They are left out of
		// the tree and shown inside their input's line instead.
		HashSet<GameObject> inputLabels = new HashSet<GameObject>();
		foreach (GameObject root in EngineHost.Roots) {
			CollectInputLabels(root, inputLabels);
		}
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in EngineHost.Roots.Where(r => r.activeInHierarchy)) {
			Dump(root, 0, root.name, false, inputLabels, sb);
		}
		return sb.ToString().TrimEnd('\n');
	}

	static void CollectInputLabels(GameObject go, HashSet<GameObject> set)
	{
		UIInput input = go.GetComponent<UIInput>();
		if (input != null && input.label != null) {
			set.Add(input.label.gameObject);
		}
		for (int i = 0; i < go.transform.childCount; i++) {
			CollectInputLabels(go.transform.GetChild(i).gameObject, set);
		}
	}

	/// <summary>
	/// Returns whether anything was written. An object is written when it has text, has a written
	/// descendant, or has a UIRoot parent ('always'), so every window under the UI shows even when
	/// empty.
	/// </summary>
	static bool Dump(GameObject go, int depth, string name, bool always, HashSet<GameObject> skip, StringBuilder sb)
	{
		bool isRoot = go.GetComponent<UIRoot>() != null;
		// Children go to their own buffer first, because the parent's line comes before them but
		// depends on them.
		StringBuilder inner = new StringBuilder();
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) {
			GameObject child = t.GetChild(i).gameObject;
			if (!child.activeInHierarchy || skip.Contains(child)) {
				continue;
			}
			// The "#i" form matches Find and counts all siblings, inactive ones too, so a printed
			// name works as a path. Two "Label" children at 0 and 3 print as "Label#0" and
			// "Label#3".
			bool shared = Enumerable.Range(0, t.childCount).Count(j => t.GetChild(j).name == child.name) > 1;
			Dump(child, depth + 1, shared ? child.name + "#" + i : child.name, isRoot, skip, inner);
		}
		string text = TextOf(go);
		if (text == null && inner.Length == 0 && !always) {
			return false;
		}
		sb.Append(new string(' ', depth * 2)).Append(name);
		if (text != null) {
			sb.Append(": ").Append(text);
		}
		sb.Append('\n').Append(inner);
		return true;
	}

	static string TextOf(GameObject go)
	{
		List<string> parts = new List<string>();
		UIInput input = go.GetComponent<UIInput>();
		if (input != null) {
			// The value is shown in brackets; when it is empty, the placeholder text follows.
			parts.Add("[" + input.value + "]" + (string.IsNullOrEmpty(input.value) && input.label != null ? " " + input.label.text : string.Empty));
		}
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(label.text)) {
			// A multi-line label folds into one line: "a\nb\n" gives "a / b".
			parts.Add(label.text.TrimEnd('\n').Replace("\n", " / "));
		}
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) {
			parts.Add("(" + sprite.spriteName + (sprite.spriteName == "swatch" ? " " + Hex(sprite.color) : string.Empty) + ")");
		}
		// Fill is shown only below 1, so plain sprites stay quiet.
		if (sprite != null && sprite.fillAmount < 1f) {
			parts.Add(string.Format(CultureInfo.InvariantCulture, "fill {0:0.00}", sprite.fillAmount));
		}
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null) {
			parts.Add(string.Format(CultureInfo.InvariantCulture, "slider {0:0.00}", slider.value));
		}
		UITexture texture = go.GetComponent<UITexture>();
		if (texture != null && texture.mainTexture != null) {
			parts.Add("<image " + texture.mainTexture.width + "x" + texture.mainTexture.height + ">");
		}
		return parts.Count == 0 ? null : string.Join(" ", parts);
	}

	static string Hex(Color c)
	{
		// Channels are clamped, then rounded to even: (1, 0.5, 0) gives 255, 128, 0 and prints
		// "#FF8000". Alpha is left out.
		return "#" + string.Concat(new[] { c.r, c.g, c.b }.Select(v => ((int)Math.Round(Math.Clamp(v, 0f, 1f) * 255)).ToString("X2")));
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static string Unquote(string text)
	{
		// Only a matching pair around the whole text is removed; a lone '"' stays.
		return text.Length > 1 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
	}

	// The first word (or "quoted words") and the text after it.
	static string FirstToken(string text, out string rest)
	{
		text = text.TrimStart();
		// A quote with no closing mate makes the whole text the token. The rest skips the one
		// separator after the token: "\"My Name\" hi" gives "My Name" and "hi".
		int end = text.StartsWith("\"") ? text.IndexOf('"', 1) + 1 : text.IndexOf(' ');
		if (end <= 0) {
			end = text.Length;
		}
		rest = end < text.Length ? text.Substring(end + 1) : string.Empty;
		return Unquote(text.Substring(0, end));
	}

	// Words split at spaces; "quoted text" and JSON {...} or [...] stay one word each.
	static List<string> Tokens(string s)
	{
		List<string> list = new List<string>();
		int i = 0;
		while (true) {
			while (i < s.Length && s[i] == ' ') {
				i++;
			}
			if (i >= s.Length) {
				return list;
			}
			int start = i;
			if (s[i] == '"') {
				int end = s.IndexOf('"', i + 1);
				end = end < 0 ? s.Length : end;
				list.Add(s.Substring(i + 1, end - i - 1));
				// A word may follow a closing quote directly: "\"a\"b" gives "a" and "b".
				i = end + 1;
				continue;
			}
			if (s[i] == '{' || s[i] == '[') {
				int depth = 0;
				bool inString = false;
				for (; i < s.Length; i++) {
					char c = s[i];
					if (inString) {
						if (c == '\\') {
							i++;
						} else if (c == '"') {
							inString = false;
						}
					} else if (c == '"') {
						inString = true;
					} else if (c == '{' || c == '[') {
						depth++;
					} else if ((c == '}' || c == ']') && --depth == 0) {
						i++;
						break;
					}
				}
				list.Add(s.Substring(start, i - start));
				continue;
			}
			while (i < s.Length && s[i] != ' ') {
				i++;
			}
			list.Add(s.Substring(start, i - start));
		}
	}
}
