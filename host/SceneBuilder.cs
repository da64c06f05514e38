// Builds what the game's scenes would hold: the canvas with each state's connector and its widgets, the
// state objects, and, from the data files under src/Resources/Scene/, the managers, the world, the player
// and the gameplay UI with their inspector values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class SceneBuilder
    {
        private static readonly Assembly game = typeof(Manager).Assembly;

        /// <summary>Every root object the builder made, so inactive objects can be found by name.</summary>
        public static readonly List<GameObject> roots = new List<GameObject>();

        public static void BuildGame()
        {
            roots.Clear();
            GameObject canvasObject = Root("Canvas", typeof(RectTransform), typeof(Canvas));
            Type connectorBase = game.GetTypes().First(t => t.Name == "UIConnector");
            foreach (Type type in Concrete(connectorBase))
            {
                GameObject connector = Child(canvasObject.transform, type.Name, typeof(RectTransform));
                connector.SetActive(false);
                connector.AddComponent(type);
                AddWidgets(connector, type);
            }

            Type stateBase = game.GetTypes().First(t => t.Name == "UIConnectedState`1").BaseType;
            GameObject states = Root("States");
            foreach (Type type in Concrete(stateBase))
            {
                Child(states.transform, type.Name).AddComponent(type);
            }

            SceneData.Load("boot", "items", "world", "player", "menu", "economy", "map", "modules");
            Manager.Get<StateMachineManager>().SetState<Menu.LoadingState>(null);
        }

        /// <summary>The editor-tools scene: the world generator and its test components.</summary>
        public static void BuildEditor()
        {
            roots.Clear();
            SceneData.Load("editor");
        }

        /// <summary>The name of the state on top of the state machine.</summary>
        public static string CurrentStateName()
        {
            object state = Manager.Get<StateMachineManager>()?.currentState;
            return state == null ? "none" : state.GetType().Name;
        }

        /// <summary>One child per public widget field (a component or GameObject), named after the field.</summary>
        private static void AddWidgets(GameObject connector, Type type)
        {
            Component component = connector.GetComponent(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(component, Child(connector.transform, field.Name, typeof(RectTransform)));
                }
                else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract
                    && field.FieldType.Assembly == typeof(GameObject).Assembly)
                {
                    Transform parent = connector.transform;
                    if (field.FieldType == typeof(Button))
                    {
                        // A button sits in a holder of its own, which the connectors show and hide.
                        parent = Child(parent, field.Name + "Holder", typeof(RectTransform)).transform;
                    }
                    GameObject widget = Child(parent, field.Name, typeof(RectTransform));
                    Component value = widget.GetComponent(field.FieldType) ?? widget.AddComponent(field.FieldType);
                    if (value is Button)
                    {
                        Child(widget.transform, "Text", typeof(RectTransform), typeof(Text));
                    }
                    field.SetValue(component, value);
                }
            }
        }

        public static GameObject Root(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            roots.Add(go);
            return go;
        }

        public static GameObject Child(Transform parent, string name, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>Concrete, non-generic types of the game deriving from the base; a type with a concrete
        /// subclass stands for it.</summary>
        private static IEnumerable<Type> Concrete(Type baseType)
        {
            List<Type> types = game.GetTypes()
                .Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                .ToList();
            return types.Where(t => !types.Any(o => o != t && t.IsAssignableFrom(o)));
        }
    }
}
