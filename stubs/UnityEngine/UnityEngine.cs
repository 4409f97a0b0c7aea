// A stand-in for the Unity engine, which can't run here: only the members that the scripts in src/ call,
// and the few (Engine, Input.Press, GameObject.prefab) that the example needs to build a scene, run its
// frames, press the mouse and list what is drawn. It renders nothing: Engine.Draw lists what would be.
using System;
using System.Collections;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine {

	public class Object {
		string myName = "";
		bool myDestroyed;

		public virtual string name { get { return myName; } set { myName = value; } }

		public static implicit operator bool (Object exists){
			return (object)exists != null && !exists.Gone ();
		}

		internal virtual bool Gone (){
			return myDestroyed;
		}

		// Clones the component's game object with its components and children, and gives back the clone's component.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation){
			GameObject copy = ((Component)original).gameObject.Clone (null);
			copy.transform.position = position;
			return copy.GetComponent (original.GetType ());
		}

		public static void Destroy (Object gone){
			gone.myDestroyed = true;
		}
	}

	public class GameObject : Object {
		public Transform transform;
		// An asset, not part of the scene: neither it nor its children are updated or drawn; its clones are.
		public bool prefab;
		Component[] myComponents = new Component[0];

		public GameObject (string newName){
			name = newName;
			transform = AddComponent<Transform> ();
		}

		// Like Unity's serializer, fills each null public array field with an empty array and each null string with "".
		public T AddComponent<T> () where T : Component, new() {
			T made = new T ();
			foreach (FieldInfo field in typeof(T).GetFields (BindingFlags.Public | BindingFlags.Instance)) {
				if (field.GetValue (made) == null && field.FieldType == typeof(string))
					field.SetValue (made, "");
				else if (field.GetValue (made) == null && field.FieldType.IsArray)
					field.SetValue (made, Array.CreateInstance (field.FieldType.GetElementType (), 0));
			}
			Attach (made);
			return made;
		}

		void Attach (Component part){
			part.gameObject = this;
			Engine.Append (ref myComponents, part);
			Engine.Append (ref Engine.myComponents, part);
		}

		public Component GetComponent (string typeName){
			foreach (Component part in myComponents)
				if (part.GetType ().Name == typeName)
					return part;
			return null;
		}

		public Component GetComponent (Type type){
			foreach (Component part in myComponents)
				if (type.IsInstanceOfType (part))
					return part;
			return null;
		}

		internal GameObject Clone (Transform parent){
			GameObject copy = new GameObject (name);
			foreach (Component part in myComponents) {
				if (part is Transform)
					continue;
				Component made = part.Copy ();
				if (made is Renderer)
					((Renderer)made).material = new Material { color = ((Renderer)part).material.color };
				copy.Attach (made);
			}
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			foreach (Transform child in transform)
				child.gameObject.Clone (copy.transform);
			return copy;
		}

		internal bool InScene (){
			Transform root = transform;
			while (root.parent != null)
				root = root.parent;
			return !Gone () && !root.gameObject.prefab;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.GetComponent (typeof(Renderer)) as Renderer; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool Gone (){
			return base.Gone () || gameObject.Gone ();
		}

		internal Component Copy (){
			return (Component)MemberwiseClone ();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		// Runs the coroutine up to its first yield now; the engine goes on with it in later frames.
		public void StartCoroutine (IEnumerator routine){
			if (routine.MoveNext ())
				Engine.Append (ref Engine.myRoutines, routine);
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 forward = new Vector3 (0, 0, 1);
		public Vector3 up = new Vector3 (0, 1, 0);
		Vector3 myLocal;
		Transform myParent;
		Transform[] myChildren = new Transform[0];

		// A child keeps its offset from its parent, so it moves with it.
		public Vector3 position {
			get { return myParent != null ? myParent.position + myLocal : myLocal; }
			set { myLocal = myParent != null ? value - myParent.position : value; }
		}

		public Transform parent {
			get { return myParent; }
			set {
				Vector3 world = position;
				if (myParent != null)
					myParent.myChildren = Array.FindAll (myParent.myChildren, kid => kid != this);
				myParent = value;
				if (value != null)
					Engine.Append (ref value.myChildren, this);
				position = world;
			}
		}

		public IEnumerator GetEnumerator (){
			return myChildren.GetEnumerator ();
		}

		public void LookAt (Vector3 target){
			Vector3 way = target - position;
			forward = way * (1 / (float)Math.Sqrt (way.x * way.x + way.y * way.y + way.z * way.z));
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material ();
		public Bounds bounds { get { return new Bounds (transform.position, 0.1f); } }
	}

	public class Material {
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class TextAsset : Object {
		public string text;

		public TextAsset (string newText){
			text = newText;
		}
	}

	// Looks along +z; the screen is 800 by 600 pixels, its centre on the camera and 100 pixels to a world unit.
	public class Camera : Component {
		public static Camera main {
			get {
				foreach (Component part in Engine.myComponents)
					if (part is Camera && part)
						return (Camera)part;
				return null;
			}
		}

		public Ray ScreenPointToRay (Vector3 pixel){
			return new Ray (transform.position + new Vector3 ((pixel.x - 400) / 100, (pixel.y - 300) / 100, 0), new Vector3 (0, 0, 1));
		}

		public Vector3 WorldToScreenPoint (Vector3 spot){
			Vector3 offset = spot - transform.position;
			return new Vector3 (400 + offset.x * 100, 300 + offset.y * 100, offset.z);
		}
	}

	public static class Input {
		public static Vector3 mousePosition;
		internal static bool down;

		public static bool GetMouseButtonDown (int button){
			return down && button == 0;
		}

		// The host presses the left button at a screen pixel for the next frame.
		public static void Press (float x, float y){
			mousePosition = new Vector3 (x, y, 0);
			down = true;
		}
	}

	public static class Debug {
		public static void Log (object message){
			Console.Error.WriteLine (message);
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray (Vector3 newOrigin, Vector3 newDirection){
			origin = newOrigin;
			direction = newDirection;
		}
	}

	// A box of the same half size on each axis.
	public struct Bounds {
		Vector3 myCenter;
		float myExtent;

		public Bounds (Vector3 center, float extent){
			myCenter = center;
			myExtent = extent;
		}

		// The slab test: the ray meets the box when its entry and exit distances on the three axes overlap.
		public bool IntersectRay (Ray ray){
			float[] start = { ray.origin.x - myCenter.x, ray.origin.y - myCenter.y, ray.origin.z - myCenter.z };
			float[] way = { ray.direction.x, ray.direction.y, ray.direction.z };
			float near = 0, far = float.MaxValue;
			for (int axis = 0; axis < 3; axis++) {
				if (way [axis] == 0) {
					if (Math.Abs (start [axis]) > myExtent)
						return false;
				} else {
					float first = (-myExtent - start [axis]) / way [axis];
					float second = (myExtent - start [axis]) / way [axis];
					near = Math.Max (near, Math.Min (first, second));
					far = Math.Min (far, Math.Max (first, second));
				}
			}
			return near <= far;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float newR, float newG, float newB, float newA){
			r = newR;
			g = newG;
			b = newB;
			a = newA;
		}

		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color blue { get { return new Color (0, 0, 1, 1); } }

		public static bool operator == (Color one, Color other){
			return one.r == other.r && one.g == other.g && one.b == other.b && one.a == other.a;
		}

		public static bool operator != (Color one, Color other){
			return !(one == other);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float newX, float newY, float newZ){
			x = newX;
			y = newY;
			z = newZ;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public static Vector3 operator + (Vector3 one, Vector3 other){
			return new Vector3 (one.x + other.x, one.y + other.y, one.z + other.z);
		}

		public static Vector3 operator - (Vector3 one, Vector3 other){
			return new Vector3 (one.x - other.x, one.y - other.y, one.z - other.z);
		}

		public static Vector3 operator * (Vector3 one, float times){
			return new Vector3 (one.x * times, one.y * times, one.z * times);
		}
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	// The host's side of the engine: the scene, its frames and what is drawn.
	public static class Engine {
		internal static Component[] myComponents = new Component[0];
		internal static IEnumerator[] myRoutines = new IEnumerator[0];

		internal static void Append<T> (ref T[] list, T item){
			Array.Resize (ref list, list.Length + 1);
			list [list.Length - 1] = item;
		}

		public static void Clear (){
			myComponents = new Component[0];
			myRoutines = new IEnumerator[0];
		}

		// One frame: Start for each behaviour not yet started, in the order they were made (a Start that gives
		// an IEnumerator runs as a coroutine), Update on each, then the coroutines that yielded before this frame go on.
		public static void Frame (){
			IEnumerator[] waiting = myRoutines;
			myRoutines = new IEnumerator[0];
			Component[] all = myComponents;
			foreach (Component part in all) {
				MonoBehaviour script = part as MonoBehaviour;
				if (script && script.gameObject.InScene () && !script.started) {
					script.started = true;
					IEnumerator routine = Call (script, "Start") as IEnumerator;
					if (routine != null)
						script.StartCoroutine (routine);
				}
			}
			foreach (Component part in all)
				if (part is MonoBehaviour && part && part.gameObject.InScene ())
					Call (part, "Update");
			foreach (IEnumerator routine in waiting)
				if (routine.MoveNext ())
					Append (ref myRoutines, routine);
			Input.down = false;
		}

		static object Call (Component script, string method){
			MethodInfo found = script.GetType ().GetMethod (method, Type.EmptyTypes);
			return found == null ? null : found.Invoke (script, null);
		}

		// A line for each scene object with an enabled Renderer: its name, screen pixel, colour and text if any.
		public static string[] Draw (){
			string[] lines = new string[0];
			foreach (Component part in myComponents) {
				Renderer shown = part as Renderer;
				if (shown && shown.enabled && shown.gameObject.InScene ()) {
					Vector3 pixel = Camera.main.WorldToScreenPoint (shown.transform.position);
					Color colour = shown.material.color;
					TextMesh label = shown.gameObject.GetComponent (typeof(TextMesh)) as TextMesh;
					Append (ref lines, string.Format ("{0} at {1:0},{2:0} colour {3:0.##},{4:0.##},{5:0.##}{6}",
						shown.name, pixel.x, pixel.y, colour.r, colour.g, colour.b, label ? " text " + label.text : ""));
				}
			}
			return lines;
		}
	}
}
