// Stand-in for the Unity engine: Object with Unity's null rules, Instantiate, Destroy and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		internal bool _destroyed;
		internal virtual bool Alive { get { return !_destroyed; } }

		static bool IsNull(Object o) { return (object)o == null || !o.Alive; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, position, rotation, null);
		}

		/// <summary>
		/// Clones the whole hierarchy of original with every component and its serialized fields,
		/// places (and parents) the clone, then runs its Awake and OnEnable.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			clone.name = source.name + "(Clone)";
			clone.transform.parent = parent;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Activate(clone);
			Engine.Refresh(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.layer = source.layer;
			clone._activeSelf = source._activeSelf;
			map[source] = clone;
			foreach (Component c in source._components)
			{
				if (c is Transform)
				{
					map[c] = clone.transform;
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				clone.Attach(copy);
				map[c] = copy;
			}
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Transform child in source.transform._children.ToArray())
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.SetParentLocal(clone.transform);
			}
			return clone;
		}

		/// <summary>Copies the fields that Unity serializes: public or [SerializeField], not [NonSerialized].</summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serialized(f.FieldType))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
		}

		static bool Serialized(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			// Any struct is copied here, unlike Unity, which serializes only structs marked
			// [Serializable].
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			// A null stays null in the clone, unlike Unity's serializer, which gives an empty
			// string, array or list, or a new instance.
			if (value == null) return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				// A reference inside the original hierarchy points to the clone's counterpart.
				Object counterpart;
				return map.TryGetValue(o, out counterpart) ? counterpart : o;
			}
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (t.IsClass && t != typeof(string))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroys the object at the end of the frame once the given seconds have passed.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// A child object makes its whole root hierarchy persist here, unlike Unity, which only
			// warns and keeps nothing when the object is not a root.
			go.transform.root.gameObject._keep = true;
		}
	}
}
