// Stand-in for the game engine itself (UnityEngine), which these machines lack: the frame loop, camera,
// input, animator, renderers, audio, UI, resources and scene loading, as far as src/ and play/ call
// them. It draws nothing and plays no sound: what would be heard is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        static List<Routine> routines = new List<Routine>();
        static GameObject pressed;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        // The active objects of the scene, in the order they were made.
        public static List<GameObject> Live()
        {
            return objects.Where(g => g.activeInHierarchy).ToList();
        }

        // The components of type T on the active objects of the scene.
        internal static List<T> Components<T>()
        {
            return Live().SelectMany(g => g.components.OfType<T>()).ToList();
        }

        // Keeps an object and its children out of the scene, as a prefab: Instantiate puts copies in.
        public static GameObject Prefab(GameObject original)
        {
            objects.Remove(original);
            foreach (Transform child in original.transform.children)
                Prefab(child.gameObject);
            return original;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (r.steps.MoveNext())
                r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
            else
                routines.Remove(r);
        }

        static bool Running(MonoBehaviour b)
        {
            return b && b.gameObject && b.enabled && b.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Components<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        static void Begin(MonoBehaviour b)
        {
            if (!b.started && Running(b))
            {
                b.started = true;
                b.Call("Start");
            }
        }

        // One frame: Start, Update, late Starts, coroutines, physics, animators, mouse, destroys.
        public static void Frame()
        {
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all)
                Begin(b);
            foreach (MonoBehaviour b in all)
                if (Running(b))
                    b.Call("Update");
            for (List<MonoBehaviour> added; (added = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
                foreach (MonoBehaviour b in added)
                    Begin(b);
            foreach (Routine r in routines.ToList())
                if (!Running(r.owner))
                    routines.Remove(r);
                else if ((r.wait -= Time.deltaTime) <= 0)
                    Step(r);
            Physics.Step(Time.deltaTime);
            foreach (Animator a in Components<Animator>().Where(a => a.enabled))
                a.Advance(Time.deltaTime);
            Mouse();
            foreach (Object o in doomed.ToList())
                Kill(o);
            doomed.Clear();
            Input.wasHeld = Input.held;
        }

        // The collider under the mouse when the button goes down gets OnMouseDown, then OnMouseDrag
        // while the button is held and OnMouseUp when it is let go.
        static void Mouse()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Camera cam = Camera.main;
                pressed = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
                if (pressed)
                    pressed.SendMessage("OnMouseDown");
            }
            else if (Input.held && pressed)
                pressed.SendMessage("OnMouseDrag");
            else if (Input.GetMouseButtonUp(0) && pressed)
            {
                pressed.SendMessage("OnMouseUp");
                pressed = null;
            }
        }

        static void Kill(Object o)
        {
            if (o.destroyed)
                return;
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)o;
            if (g.transform.parent != null)
                g.transform.parent.children.Remove(g.transform);
            foreach (Transform child in g.transform.children.ToList())
                Kill(child.gameObject);
            foreach (Component k in g.components)
                k.destroyed = true;
            objects.Remove(g);
        }

        // Every object of the old scene is destroyed.
        internal static void Clear()
        {
            foreach (GameObject g in objects.ToList())
                Kill(g);
            doomed.Clear();
            routines.Clear();
            Physics.Clear();
            pressed = null;
            Random.Reset();
        }
    }

    // Perspective from its transform, over the whole screen.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        float Height(float depth)
        {
            return depth * MathF.Tan(fieldOfView * MathF.PI / 360f);
        }

        float Width(float depth)
        {
            return Height(depth) * Screen.width / Screen.height;
        }

        // z is the depth, negative behind the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(0.5f + l.x / Width(l.z) / 2, 0.5f + l.y / Height(l.z) / 2, l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 l = new Vector3((position.x / Screen.width * 2 - 1) * Width(position.z), (position.y / Screen.height * 2 - 1) * Height(position.z), position.z);
            return transform.position + transform.rotation * l;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
        }
    }

    public static class Input
    {
        // The host sets where the mouse is, and whether its button is held, before each frame.
        public static Vector3 mousePosition;
        public static bool held;
        internal static bool wasHeld;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && held && !wasHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !held && wasHeld;
        }
    }

    // The host gives it clips: a state (a trigger's or a bool's), a length and the events sent, with
    // SendMessage to its object, when that length has passed. A trigger's clip then ends and keeps
    // out other triggers while it plays; a bool's clip loops while the bool stays true.
    public class Animator : Behaviour
    {
        Dictionary<string, (float length, string[] events)> clips = new Dictionary<string, (float, string[])>();
        HashSet<string> bools = new HashSet<string>();
        string playing, looping, lastTrigger;
        float playTime, loopTime;

        public string state
        {
            get { return playing ?? (looping != null && bools.Contains(looping) ? looping : lastTrigger); }
        }

        public void AddClip(string state, float length, params string[] events)
        {
            clips[state] = (length, events);
        }

        public void SetBool(string name, bool value)
        {
            if (!value)
                bools.Remove(name);
            else if (bools.Add(name))
            {
                looping = name;
                loopTime = 0;
            }
        }

        public void SetTrigger(string name)
        {
            if (playing != null)
                return;
            lastTrigger = name;
            if (clips.ContainsKey(name))
            {
                playing = name;
                playTime = 0;
            }
        }

        internal void Advance(float dt)
        {
            if (playing != null)
            {
                (float length, string[] events) clip = clips[playing];
                if ((playTime += dt) < clip.length - 1e-4f)
                    return;
                playing = null;
                foreach (string e in clip.events)
                    gameObject.SendMessage(e);
            }
            else if (looping != null && bools.Contains(looping) && clips.TryGetValue(looping, out var clip) && (loopTime += dt) >= clip.length - 1e-4f)
            {
                loopTime = 0;
                foreach (string e in clip.events)
                    gameObject.SendMessage(e);
            }
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    // Plays nothing: it prints what would be heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            Console.WriteLine(name + " plays " + (clip == null ? "nothing" : clip.name) + " at volume " + volume);
        }
    }

    // The objects that the host registered under a name.
    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string name, Object asset)
        {
            assets[name] = asset;
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers each scene by name with the code that builds it.
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.Log("No scene named " + sceneName);
                return;
            }
            Engine.Clear();
            build();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}
