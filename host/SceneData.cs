// Loads a scene data file (src/Resources/Scene/NAME.json), standing in for the scenes and prefabs the
// editor would save: object name -> { parent, active, tag, layer, position, localPosition,
// components: { Component: { field: value } } }. A value is a number, a bool, a string (an enum by name,
// an object of the scene by name, or a resource path), an array (a vector or colour, or a list), or an
// object with "type" (an asset or a plain value built with those fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WorldGenerator;

namespace Host
{
    /// <summary>
    /// Turns JSON descriptions into GameObjects in ordered phases. Value and SetMember also serve
    /// GameHost.Set.
    /// </summary>
    public static class SceneData
    {
        private static readonly Assembly[] assemblies = { typeof(SectorAsset).Assembly, typeof(GameObject).Assembly };
        /// <summary>
        /// Maps entry names to objects during one Load. It is cleared when the next Load starts,
        /// after which names resolve only through GameHost.Find.
        /// </summary>
        private static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
        /// <summary>
        /// Holds Unity objects built with a "name" key, so later string values can refer to them.
        /// It is cleared on each Load.
        /// </summary>
        private static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

        /// <summary>Builds the objects of the given data files, sets their fields, then wakes them, as a
        /// scene does: every field is set before any Awake.</summary>
        public static void Load(params string[] files)
        {
            named.Clear();
            assets.Clear();
            List<(GameObject, JObject)> loaded = new List<(GameObject, JObject)>();
            HashSet<GameObject> created = new HashSet<GameObject>();
            foreach (string file in files)
            {
                JObject scene = JObject.Parse(Resources.Load<TextAsset>("Scene/" + file).text);
                foreach (JProperty entry in scene.Properties())
                {
                    // An entry naming an existing object reuses it. A new one is created inactive,
                    // so nothing wakes before its fields are set. It joins the roots so Find can
                    // reach it while inactive.
                    GameObject go = Find(entry.Name);
                    if (go == null)
                    {
                        go = new GameObject(entry.Name);
                        go.SetActive(false);
                        SceneBuilder.roots.Add(go);
                        created.Add(go);
                    }
                    // A later file using the same name adds another entry for the same object, so
                    // several files can each add components to it.
                    named[entry.Name] = go;
                    loaded.Add((go, (JObject)entry.Value));
                }
            }
            // All components are added before any placing or field setting. A field naming a
            // component on another object then resolves whatever the file order.
            foreach ((GameObject go, JObject spec) in loaded)
            {
                foreach (JProperty component in Components(spec))
                {
                    Type type = FindType(component.Name);
                    // An existing component is not added twice. An unknown type name makes
                    // FindType throw, which ends the Load.
                    if (go.GetComponent(type) == null)
                    {
                        go.AddComponent(type);
                    }
                }
            }
            // Parents are set only after every object exists, so a parent may be listed later, or
            // in a later file.
            foreach ((GameObject go, JObject spec) in loaded)
            {
                Place(go, spec);
            }
            foreach ((GameObject go, JObject spec) in loaded)
            {
                foreach (JProperty component in Components(spec))
                {
                    Component target = go.GetComponent(FindType(component.Name));
                    foreach (JProperty field in ((JObject)component.Value).Properties())
                    {
                        SetMember(target, field.Name, field.Value);
                    }
                }
            }
            // Activation comes last, after every field is set. A created object becomes active
            // unless "active" is false. An existing object changes only with an explicit "active".
            foreach ((GameObject go, JObject spec) in loaded)
            {
                if (created.Contains(go) || spec["active"] != null)
                {
                    go.SetActive((bool?)spec["active"] ?? true);
                }
            }
        }

        private static IEnumerable<JProperty> Components(JObject spec)
        {
            return ((JObject)spec["components"] ?? new JObject()).Properties();
        }

        private static void Place(GameObject go, JObject spec)
        {
            if (spec.TryGetValue("parent", out JToken parent))
            {
                // An explicit null parent moves the object to the root.
                go.transform.SetParent(parent.Type == JTokenType.Null ? null : Find((string)parent).transform);
            }
            if (spec["tag"] != null)
            {
                go.tag = (string)spec["tag"];
            }
            if (spec["layer"] != null)
            {
                go.layer = (int)spec["layer"];
            }
            if (spec["position"] != null)
            {
                go.transform.position = (Vector3)Value(spec["position"], typeof(Vector3));
            }
            // This is applied after position, so when both are given, localPosition decides the
            // final place.
            if (spec["localPosition"] != null)
            {
                go.transform.localPosition = (Vector3)Value(spec["localPosition"], typeof(Vector3));
            }
        }

        /// <summary>Unity's serializer never leaves a list or a serializable class of the game null: nor does the
        /// loader in an asset or value built from data (a class without a parameterless constructor is left
        /// uninitialized, as Unity leaves it). A component's are filled by AddComponent.</summary>
        private static void FillSerializable(object target)
        {
            // Only public instance fields, one level deep, are filled. A null List<> gets a new
            // list, and a null [Serializable] game class gets an instance. Core-library types and
            // Unity objects are left null.
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
                bool plain = type.IsClass && !type.IsAbstract && Attribute.IsDefined(type, typeof(SerializableAttribute))
                    && type.Assembly != typeof(object).Assembly
                    && !typeof(UnityEngine.Object).IsAssignableFrom(type);
                if (field.GetValue(target) == null && (list || plain))
                {
                    field.SetValue(target, New(type));
                }
            }
        }

        /// <summary>As Unity does, a serialized class without a public parameterless constructor is built without one.</summary>
        private static object New(Type type)
        {
            // Value types, and types with a public parameterless constructor, are constructed
            // normally. For the others, no constructor or field initializer runs.
            return type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Sets a field or property (a dotted path goes into nested values).</summary>
        public static bool SetMember(object target, string path, JToken value)
        {
            // A path such as "settings.speed" first reads the settings member, then sets speed on
            // that value. Fields are looked up before properties, public or not.
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                FieldInfo field = target?.GetType().GetField(parts[i], flags);
                PropertyInfo property = field == null ? target?.GetType().GetProperty(parts[i], flags) : null;
                if (field == null && property == null)
                {
                    return false;
                }
                Type type = field?.FieldType ?? property.PropertyType;
                if (i == parts.Length - 1)
                {
                    // A failed conversion throws to the caller rather than returning false.
                    object converted = Value(value, type);
                    if (field != null)
                    {
                        field.SetValue(target, converted);
                    }
                    else
                    {
                        property.SetValue(target, converted);
                    }
                    return true;
                }
                object next = field != null ? field.GetValue(target) : property.GetValue(target);
                // The path stops at a null member. It also stops at a value type, because setting
                // a field on its boxed copy would never reach the owner.
                if (next == null || type.IsValueType)
                {
                    return false;
                }
                target = next;
            }
            return false;
        }

        public static object Value(JToken token, Type type)
        {
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            if (token.Type == JTokenType.String)
            {
                return FromString((string)token, type);
            }
            if (token is JObject obj)
            {
                return Build(obj, type);
            }
            if (token is JArray array)
            {
                return FromArray(array, type);
            }
            // Numbers and bools fall through to Json.NET's own conversion.
            return token.ToObject(type);
        }

        private static object FromString(string text, Type type)
        {
            if (type.IsEnum)
            {
                // Enum names are matched case-insensitively, so "fast" sets Fast.
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(string))
            {
                return text;
            }
            if (type == typeof(GameObject))
            {
                return Find(text);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // A missing object, or one without that component, gives null.
                return Find(text)?.GetComponent(type);
            }
            // Named assets come before the resource lookups, so a name built earlier in the files
            // wins over a resource path.
            if (assets.TryGetValue(text, out UnityEngine.Object asset) && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (type == typeof(SectorAsset))
            {
                return SectorAssetFiles.LoadFromResources(text);
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                return Resources.Load(text, type);
            }
            // For any other type, the text is converted with the invariant culture: "2.5" becomes
            // a float, "3" an int.
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static object FromArray(JArray array, Type type)
        {
            // Only all-numeric arrays become floats; integers are accepted, so [0, 1, 2] works as
            // a Vector3.
            float[] n = array.All(t => t.Type == JTokenType.Integer || t.Type == JTokenType.Float)
                ? array.Select(t => (float)t).ToArray() : null;
            if (type == typeof(Vector3) && n != null)
            {
                return new Vector3(n[0], n[1], n[2]);
            }
            if (type == typeof(Vector2) && n != null)
            {
                return new Vector2(n[0], n[1]);
            }
            if (type == typeof(Vector4) && n != null)
            {
                return new Vector4(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(Color) && n != null)
            {
                // The alpha defaults to 1, so [1, 0, 0] gives opaque red.
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            }
            if (type == typeof(Quaternion) && n != null)
            {
                // Quaternions are given as Euler angles in degrees: [0, 90, 0] turns a quarter
                // around Y.
                return Quaternion.Euler(n[0], n[1], n[2]);
            }
            // Otherwise the field must be an array or a generic list. Each item is converted
            // against the element type, and an array is filled through a list because its length
            // is known only at the end.
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (JToken item in array)
            {
                list.Add(Value(item, element));
            }
            if (!type.IsArray)
            {
                return list;
            }
            Array result = Array.CreateInstance(element, list.Count);
            list.CopyTo(result, 0);
            return result;
        }

        /// <summary>An asset or plain value of the named type (or the field's), with the given members.</summary>
        private static object Build(JObject spec, Type type)
        {
            if (spec["type"] != null)
            {
                // "type" overrides the field's type, which allows a subclass or an asset in place
                // of the declared type.
                type = FindType((string)spec["type"]);
            }
            if (type == typeof(SectorAsset))
            {
                return SectorAssetFiles.LoadFromResources((string)spec["resource"]);
            }
            object result;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                result = ScriptableObject.CreateInstance(type);
            }
            else if (type == typeof(Material))
            {
                // The shader defaults to "Standard" when no "shader" key is given.
                result = new Material(Shader.Find((string)spec["shader"] ?? "Standard"));
            }
            else
            {
                result = New(type);
            }
            if (result is UnityEngine.Object built && spec["name"] != null)
            {
                // The asset is registered before its members are set, so a value nested inside it
                // can refer back to it by name.
                assets[(string)spec["name"]] = built;
            }
            // Nested lists and classes are filled before the members are applied, so a dotted path
            // into them finds an object to set.
            FillSerializable(result);
            foreach (JProperty property in spec.Properties())
            {
                // "type", "shader" and "resource" are consumed by the builder itself. To set a
                // field named type, write "Foo.type" for a type Foo.
                if (property.Name != "type" && property.Name != "shader" && property.Name != "resource")
                {
                    // "Type.field" names a field that a key of the data format ("type") would hide.
                    string name = property.Name.StartsWith(type.Name + ".")
                        ? property.Name.Substring(type.Name.Length + 1) : property.Name;
                    SetMember(result, name, property.Value);
                }
            }
            return result;
        }

        private static GameObject Find(string name)
        {
            // A name from the current Load is used only if its object still exists. Otherwise the
            // whole scene, inactive roots included, is searched.
            return named.TryGetValue(name, out GameObject go) && go != null ? go : GameHost.Find(name, false);
        }

        public static Type FindType(string name)
        {
            foreach (Assembly assembly in assemblies)
            {
                // The full name is tried first, then the simple name. The game's assembly comes
                // first, so its type wins over a Unity type of the same simple name.
                Type type = assembly.GetType(name) ?? assembly.GetTypes().FirstOrDefault(t => t.Name == name);
                if (type != null)
                {
                    return type;
                }
            }
            throw new ArgumentException("No type " + name);
        }
    }
}
