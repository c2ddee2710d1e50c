// Stand-in for the Unity engine (UnityEngine.Object): names, destruction that compares equal to null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		// As in Unity, a destroyed object can still be compared with null but no longer used.
		internal void Alive()
		{
			if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Copier.Copy(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copier.Copy(original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t <= 0f) Host.destroyQueue.Add(obj);
			else Host.timers.Add(new Host.Timer { due = Time.time + t, action = () => { if (obj) Host.destroyQueue.Add(obj); } });
		}
		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}
		public static Object FindObjectOfType(Type type) { foreach (Object t in FindObjectsOfType(type)) return t; return null; }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Host.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	// Instantiate's copy: the hierarchy with its components; references into the copied hierarchy point at the copy.
	static class Copier
	{
		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object plain = (Object)CloneValue(original, new Dictionary<object, object>());
				plain.name = original.name + "(Clone)";
				return plain;
			}
			var map = new Dictionary<object, object>();
			GameObject copy = CopyTree(srcGo, null, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = srcGo.name + "(Clone)";
			copy.prefab = false;
			Transform t = copy.transform;
			t.localPosition = srcGo.transform.position; t.localRotation = srcGo.transform.rotation;
			if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
			Host.Register(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer; go.activeSelf = src.activeSelf;
			Transform st = src.transform, tt = go.transform;
			map[st] = tt;
			tt.localPosition = st.localPosition; tt.localRotation = st.localRotation; tt.localScale = st.localScale;
			if (parent != null) tt.AttachTo(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, tt, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			bool engine = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type type = src.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					bool userType = type.Assembly != typeof(Object).Assembly;
					if (userType && !f.IsPublic) continue;
					if (!userType && !engine) continue;
					f.SetValue(dst, MapValue(f.GetValue(src), map));
				}
			if (src is Behaviour) ((Behaviour)dst).enabledField = ((Behaviour)src).enabledField;
			if (src is Animation) ((Animation)dst).states = ((Animation)src).states.ConvertAll(st => (AnimationState)CloneValue(st, map));
		}

		static object MapValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(MapValue(a.GetValue(i), map), i);
				return a;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) list.Add(MapValue(o, map));
				return list;
			}
			return v;
		}

		internal static object CloneValue(object v, Dictionary<object, object> map)
		{
			object copy = Activator.CreateInstance(v.GetType(), true);
			for (Type type = v.GetType(); type != null && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) f.SetValue(copy, MapValue(f.GetValue(v), map));
			return copy;
		}
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Method)] public class RPC : Attribute { }
}
