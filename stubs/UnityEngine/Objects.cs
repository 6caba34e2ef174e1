// Stand-in for the Unity engine: objects, components, transforms and the scripts' base class.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>As in Unity, a destroyed object counts as false.</summary>
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o) => Host.destroyQueue.Add(o);
    }

    public class GameObject : Object
    {
        public int layer;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Show((value ? "on " : "off ") + name);
            if (activeInHierarchy) Host.Awaken(transform);
        }

        public bool CompareTag(string value) => tag == value;

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found && !c.destroyed) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public new string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Searches this object and every child whether active or not, whereas Unity returns a
        /// component only from an active GameObject unless includeInactive is true.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).GetComponentInChildren<T>();
            return found;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: switching it calls no OnEnable or OnDisable, as Unity's enabled property
        /// does for scripts.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Call(this, methodName));

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        /// <summary>Keeps the world position, rotation and scale, as Unity does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
            localScale = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void LookAt(Vector3 worldPosition)
        {
            if ((worldPosition - position).magnitude > 1e-6f) rotation = Quaternion.LookRotation(worldPosition - position);
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);
        public Vector3 InverseTransformPoint(Vector3 point) => Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so adding the script does not add the required component, which
        /// Unity does.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
