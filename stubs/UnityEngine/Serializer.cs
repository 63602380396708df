// Stand-in for the Unity engine's serializer, as far as the game sees it: serialized fields left
// null start empty, and Instantiate copies a prefab's fields into new components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serializer
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// The fields the serializer keeps: on scripts the public and [SerializeField] ones, on the
		/// engine's own components all of them.
		/// </summary>
		private static bool IsScript(Type type)
		{
			return typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(Serializer).Assembly;
		}

		private static IEnumerable<FieldInfo> Kept(Type type)
		{
			bool script = IsScript(type);
			for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour))
					continue;
				foreach (FieldInfo field in t.GetFields(Fields))
				{
					if (field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType))
						continue;
					// A public field marked [NonSerialized] is still kept here, though Unity's
					// serializer skips it.
					if (!script || t == typeof(Behaviour) || field.IsPublic || field.IsDefined(typeof(SerializeField), false))
						yield return field;
				}
			}
		}

		private static bool IsSerializableClass(Type type)
		{
			return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type)
				&& !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string) && !type.IsArray && type.GetConstructor(Type.EmptyTypes) != null;
		}

		internal static void FillEmpty(object target)
		{
			if (target is Component && !IsScript(target.GetType()))
				return;
			foreach (FieldInfo field in Kept(target.GetType()))
			{
				if (field.GetValue(target) != null)
					continue;
				Type type = field.FieldType;
				if (type == typeof(string))
					field.SetValue(target, string.Empty);
				else if (type.IsArray)
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					field.SetValue(target, Activator.CreateInstance(type));
				else if (IsSerializableClass(type))
				{
					object value = Activator.CreateInstance(type);
					FillEmpty(value);
					field.SetValue(target, value);
				}
			}
		}

		/// <summary>
		/// An active scene copy of the object and its children: each component is made anew with its own
		/// constructor, then its fields are copied, pointing references inside the original at the copy.
		/// </summary>
		internal static GameObject CloneTree(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<GameObject, GameObject>> made = new List<KeyValuePair<GameObject, GameObject>>();
			GameObject root = MakeCopies(original, map, made);
			root.name = original.name + "(Clone)";

			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component source = pair.Key as Component;
				if (source == null || source is Transform)
					continue;
				foreach (FieldInfo field in Kept(source.GetType()))
					field.SetValue(pair.Value, Copy(field.GetValue(source), map));
			}

			Vector3 offset = position - original.transform.position;
			foreach (KeyValuePair<GameObject, GameObject> pair in made)
			{
				pair.Value.transform.position = pair.Key.transform.position + offset;
				pair.Value.transform.rotation = pair.Key.transform.rotation;
			}
			root.transform.rotation = rotation;

			foreach (KeyValuePair<GameObject, GameObject> pair in made)
			{
				foreach (Component component in pair.Value.components.ToArray())
				{
					if (component is MonoBehaviour)
						Engine.Activate((MonoBehaviour)component);
				}
			}
			return root;
		}

		private static GameObject MakeCopies(GameObject original, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, GameObject>> made)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			if (!original.activeSelf)
				copy.SetActive(false);
			map[original] = copy;
			map[original.transform] = copy.transform;
			made.Add(new KeyValuePair<GameObject, GameObject>(original, copy));
			foreach (Component component in original.components)
			{
				if (component is Transform)
					continue;
				Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in original.transform.children)
				MakeCopies(child.gameObject, map, made).transform.parent = copy.transform;
			return copy;
		}

		private static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object unityObject = value as Object;
			if (!ReferenceEquals(unityObject, null))
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					array.SetValue(Copy(source.GetValue(i), map), i);
				return array;
			}
			if (value is IList && type.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(Copy(item, map));
				return list;
			}
			// Dictionaries are copied entry by entry, so an Instantiate copy gets the prefab's
			// entries; Unity does not serialize dictionaries, so its copy keeps whatever the new
			// component's own constructor made.
			if (value is IDictionary && type.IsGenericType)
			{
				IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in (IDictionary)value)
					dictionary[entry.Key] = Copy(entry.Value, map);
				return dictionary;
			}
			if (IsSerializableClass(type))
			{
				object clone = Activator.CreateInstance(type, true);
				// Every instance field of the class is copied, private and [NonSerialized] ones
				// too, whereas Unity copies only the public and [SerializeField] fields of a
				// serializable class.
				for (Type t = type; t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(Fields))
						field.SetValue(clone, Copy(field.GetValue(value), map));
				}
				return clone;
			}
			return value;
		}
	}
}
