// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with the Unity 4 member shortcuts the game's scripts use. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string nombre = "";
        internal bool destroyed;
        internal readonly long id = ++Engine.creationCounter;

        public virtual string name { get { return nombre; } set { nombre = value; } }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNulo = ReferenceEquals(a, null) || a.destroyed;
            bool bNulo = ReferenceEquals(b, null) || b.destroyed;
            if (aNulo || bNulo) return aNulo && bNulo;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }

        public override int GetHashCode() { return id.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject ?? ((Component)original).gameObject;
            return Engine.Instantiate(go, go.transform.position);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject go = original as GameObject ?? ((Component)original).gameObject;
            // The rotation argument is ignored, whereas Unity gives the copy that rotation.
            return Engine.Instantiate(go, position);
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (o != null) Engine.toDestroy.Add(o);
        }

        public static Object[] FindObjectsOfType(Type tipo)
        {
            List<Component> encontrados = new List<Component>();
            foreach (GameObject go in Engine.sceneObjects)
                if (go.activeInHierarchy)
                    encontrados.AddRange(go.components.Where(c => tipo.IsInstanceOfType(c)));
            Array resultado = Array.CreateInstance(tipo, encontrados.Count);
            for (int i = 0; i < encontrados.Count; i++) resultado.SetValue(encontrados[i], i);
            return (Object[])resultado;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        bool activo = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            inScene = !Engine.buildingPrefab;
            AddComponentInternal(typeof(Transform));
            if (inScene) Engine.sceneObjects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activo; } }

        public bool activeInHierarchy
        {
            get { return activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool valor)
        {
            if (valor == activo) return;
            bool antes = activeInHierarchy;
            activo = valor;
            if (!inScene || Engine.loading || Engine.copying) return;
            if (!antes && activeInHierarchy) Engine.Activated(this);
            if (antes && !activeInHierarchy) Engine.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type tipo)
        {
            Component c = AddComponentInternal(tipo);
            if (tipo == typeof(TextMesh)) AddComponentInternal(typeof(MeshRenderer));
            if (inScene && !Engine.loading && !Engine.copying && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        internal Component AddComponentInternal(Type tipo)
        {
            Component c = (Component)Activator.CreateInstance(tipo, true);
            c.gameObject = this;
            Engine.FillEmptyFields(c);
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type tipo) { return components.FirstOrDefault(c => tipo.IsInstanceOfType(c)); }

        public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            List<T> lista = new List<T>();
            Engine.Walk(this, go => { if (includeInactive || go.activeInHierarchy) lista.AddRange(go.components.OfType<T>()); });
            return lista.ToArray();
        }

        public void SendMessage(string metodo) { SendMessage(metodo, null); }

        public void SendMessage(string metodo, object valor)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(mb, metodo, valor == null ? null : new object[] { valor });
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        /// <summary>An active object by name, or by path ("/a/b" from a root, "a/b" anywhere).</summary>
        public static GameObject Find(string nombre)
        {
            if (!nombre.Contains("/")) return Engine.sceneObjects.FirstOrDefault(go => go.name == nombre && go.activeInHierarchy);
            string ruta = "/" + nombre.TrimStart('/');
            return Engine.sceneObjects.FirstOrDefault(go => go.activeInHierarchy && !go.destroyed
                && (nombre.StartsWith("/") ? "/" + Player.Path(go) == ruta : ("/" + Player.Path(go)).EndsWith(ruta)));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.sceneObjects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.sceneObjects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type tipo) { return gameObject.GetComponent(tipo); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string metodo) { gameObject.SendMessage(metodo); }
        public void SendMessage(string metodo, object valor) { gameObject.SendMessage(metodo, valor); }

        public Renderer renderer { get { return gameObject.renderer; } }
        public Animation animation { get { return gameObject.animation; } }
        public GUIText guiText { get { return gameObject.guiText; } }
        public AudioSource audio { get { return gameObject.audio; } }

        /// <summary>Copies what Unity serializes: the public fields, pointing references inside the copied
        /// hierarchy at the copies.</summary>
        internal virtual void CopyFrom(Component origen, Dictionary<Object, Object> copias)
        {
            // Only public instance fields are copied. Unlike Unity, private [SerializeField]
            // fields are not copied, and public fields marked [NonSerialized] are copied too.
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    f.SetValue(this, CopyValue(f.GetValue(origen), copias));
        }

        static object CopyValue(object valor, Dictionary<Object, Object> copias)
        {
            Object o = valor as Object;
            if (!ReferenceEquals(o, null)) return copias.TryGetValue(o, out Object copia) ? copia : o;
            Array arreglo = valor as Array;
            if (arreglo == null) return valor;
            Array nuevo = (Array)arreglo.Clone();
            for (int i = 0; i < nuevo.Length; i++) nuevo.SetValue(CopyValue(nuevo.GetValue(i), copias), i);
            return nuevo;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform padre;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 lossyScale
        {
            get { return padre == null ? localScale : Vector3.Scale(padre.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // World position is the parent's position plus the local offset scaled by the parent's
            // lossy scale, with no rotation term; Unity also rotates the offset by the parent's
            // rotation.
            get { return padre == null ? localPosition : padre.position + Vector3.Scale(padre.lossyScale, localPosition); }
            set { localPosition = padre == null ? value : Divide(value - padre.position, padre.lossyScale); }
        }

        /// <summary>Setting the parent keeps the world position and scale.</summary>
        public Transform parent
        {
            get { return padre; }
            set
            {
                Vector3 posicion = position;
                Vector3 escala = lossyScale;
                if (padre != null) padre.children.Remove(this);
                padre = value;
                if (padre != null) padre.children.Add(this);
                localScale = padre == null ? escala : Divide(escala, padre.lossyScale);
                position = posicion;
            }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
        }

        internal void Attach(Transform p)
        {
            padre = p;
            p.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int i) { return children[i]; }

        /// <summary>A child by name or path, inactive ones too.</summary>
        public Transform Find(string ruta)
        {
            Transform actual = this;
            foreach (string parte in ruta.Split('/'))
            {
                actual = actual.children.FirstOrDefault(c => c.name == parte && !c.destroyed);
                if (actual == null) return null;
            }
            return actual;
        }

        public Transform FindChild(string ruta) { return Find(ruta); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal override void CopyFrom(Component origen, Dictionary<Object, Object> copias)
        {
            localPosition = ((Transform)origen).localPosition;
            localScale = ((Transform)origen).localScale;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so switching it runs no OnEnable or OnDisable, as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator rutina) { return Engine.StartCoroutine(this, rutina); }

        public Coroutine StartCoroutine(string metodo)
        {
            return StartCoroutine((IEnumerator)Engine.Call(this, metodo, null));
        }

        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }

        public void Invoke(string metodo, float tiempo) { Engine.AddInvoke(this, metodo, tiempo, -1); }

        public void InvokeRepeating(string metodo, float tiempo, float intervalo) { Engine.AddInvoke(this, metodo, tiempo, intervalo); }

        /// <summary>
        /// Writes to the standard error stream, whereas Unity's print goes to Debug.Log.
        /// </summary>
        public static void print(object mensaje) { Console.Error.WriteLine(mensaje); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal Coroutine waitingFor;
        internal int lastFrame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string mensaje) : base(mensaje) { }
    }
}
