// Stand-in for Unity's Instantiate (Unity is not available here): clones a GameObject hierarchy and its serialized fields, re-pointing references inside the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		public static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object asset = original.ShallowCopy();
				asset.destroyed = false;
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> order = new List<GameObject>();
			GameObject clone = CloneTree(src, null, map, order);
			clone.name = src.name + "(Clone)";
			// When a parent is given, position and rotation are ignored and the clone keeps the
			// original's local placement under that parent. Unity's Instantiate with position,
			// rotation and parent instead puts the clone at that world position and rotation.
			if (parent != null) clone.tr.SetParent(parent, false);
			else if (placed) { clone.tr.localPos = position; clone.tr.localRot = rotation; }
			else { clone.tr.localPos = src.tr.position; clone.tr.localRot = src.tr.rotation; clone.tr.localScl = src.tr.lossyScale; }

			List<Component[]> pairs = new List<Component[]>();
			foreach (GameObject from in order)
			{
				GameObject to = (GameObject)map[from];
				pairs.Add(new Component[] { from.tr, to.tr });
				foreach (Component c in from.components)
				{
					if (c is Transform) continue;
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = to;
					to.components.Add(n);
					map[c] = n;
					pairs.Add(new Component[] { c, n });
				}
			}
			foreach (Component[] p in pairs) CopyFields(p[0], p[1], map, 0);
			foreach (Component[] p in pairs)
				if (p[1] is MonoBehaviour mb && !mb.destroyed && !mb.go.destroyed) EngineLoop.AddBehaviour(mb);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<GameObject> order)
		{
			GameObject g = src.tr is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			g.activeFlag = src.activeFlag;
			g.tag = src.tag;
			g.layer = src.layer;
			g.tr.localPos = src.tr.localPos;
			g.tr.localRot = src.tr.localRot;
			g.tr.localScl = src.tr.localScl;
			if (parent != null)
			{
				g.tr.parentT = parent.tr;
				parent.tr.children.Add(g.tr);
			}
			map[src] = g;
			map[src.tr] = g.tr;
			order.Add(src);
			foreach (Transform child in src.tr.children) CloneTree(child.go, g, map, order);
			return g;
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] found;
			if (fieldCache.TryGetValue(type, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), map, depth + 1));
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the clone. Unity's serializer instead turns a null array,
			// list or [Serializable] plain-class field into an empty or default instance.
			if (v == null) return null;
			if (v is Object o)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
			if (depth > 10) return t.IsValueType ? v : null;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (v is IList list && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object item in list) n.Add(Copy(item, map, depth + 1));
				return n;
			}
			object copy = v;
			if (!t.IsValueType)
				copy = t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth);
			return copy;
		}
	}
}
