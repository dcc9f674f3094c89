// Stand-in for the game engine's scene objects (UnityEngine), which these machines lack: objects,
// components, behaviours and the transform hierarchy, as far as src/ and play/ call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Gone(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        // A destroyed object counts as null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            return Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !Gone(o);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be passed here. A component throws InvalidCastException,
            // whereas Unity copies the component's whole GameObject and returns the copy's
            // component. The copy also keeps the original's name, where Unity adds "(Clone)".
            return (T)(Object)((GameObject)(Object)original).Copy(null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Carried out at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj)
                Engine.doomed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;

        // A type derived from Transform (RectTransform) takes the place of the Transform.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type place = types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)Add(place);
            foreach (Type t in types)
                if (t != place)
                    Add(t);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable is called, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // As the engine's serializer does, a public list starts empty rather than null.
            foreach (FieldInfo f in type.GetFields())
                if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            components.Add(c);
            return c;
        }

        // Calls the method, whatever its access, on each behaviour of the object.
        public void SendMessage(string methodName, object value = null)
        {
            // A behaviour without the method is skipped silently, whereas Unity by default logs an
            // error when no behaviour receives the message.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        // A copy with its children and components, fields copied, put into the scene.
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = new List<Component>();
            foreach (Component c in components)
            {
                // Fields are copied as they are, so a list stays shared with the original, and a
                // reference to another component or object of the copied hierarchy still points at
                // the original. Unity gives the copy its own lists and remaps such references to
                // the copy.
                Component k = c.Copy();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = parent;
            if (parent != null)
                parent.children.Add(copy.transform);
            Engine.objects.Add(copy);
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        internal void Call(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, a script's exception is logged and the frame goes on.
                Debug.Log(e.InnerException);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // World = parent's position + parent's rotation * local; no scale.
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        // The world position and rotation stay when the parent changes.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetChildCount()
        {
            return children.Count;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 pivot;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMax
        {
            get { return x + width; }
        }

        public float yMax
        {
            get { return y + height; }
        }
    }
}
