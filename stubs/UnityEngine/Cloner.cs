// Stand-in for the engine's Instantiate: clones a hierarchy, copies the serialized fields, remaps references into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(pair.Key, pair.Value, map);
            }

            bool asPrefab = Engine.BuildingPrefab || (parent != null && parent.gameObject.isPrefab);
            foreach (GameObject go in Engine.Walk(clone)) go.isPrefab = asPrefab;
            Transform t = clone.transformComponent;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
                if (worldPositionStays && !position.HasValue)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            else
            {
                Engine.RegisterRoot(clone);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation ?? Quaternion.identity;
            }
            Engine.OnCloned(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(true);
            go.name = source.name;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfFlag = source.activeSelfFlag;
            map[source] = go;

            Transform st = source.transformComponent;
            Transform t = st is RectTransform ? new RectTransform() : new Transform();
            t.gameObjectRef = go;
            t.CopyLocal(st);
            if (st is RectTransform srt) ((RectTransform)t).CopyRect(srt);
            go.transformComponent = t;
            go.components.Add(t);
            map[st] = t;

            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectRef = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneTree(child.gameObjectRef, map);
                childCopy.transformComponent.parentTransform = t;
                t.children.Add(childCopy.transformComponent);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            // Unity clones a non-GameObject asset through its serializer, so only serialized
            // fields carry over and nested plain objects are copied by value. This stub instead
            // assigns every instance field of each class below Object as it stands, private and
            // non-serialized ones included. References and nested plain objects are therefore
            // shared with the original, and readonly fields keep what the constructor gave them.
            for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly) f.SetValue(copy, f.GetValue(original));
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (IsSerializable(f.FieldType)) list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Interface and abstract fields are never copied here, even when marked
            // SerializeReference, though Unity serializes such fields and carries them into the
            // clone. They keep whatever the copy's constructor or field initializers set.
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) || t.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is UnityEventBase e) return e.CloneWith(target => map.TryGetValue(target, out object m) ? m : target);
            if (depth > 10) return null;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (t.IsValueType) return value;
            object instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
