// The start's scene-building helpers: what the editor's scene and prefab files would hold, made from code.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class SceneKit
    {
        static GameObject prefabHolder;

        /// <summary>A plain object under parent (or at the root) with the given components.</summary>
        public static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A UI object (RectTransform) under parent.</summary>
        public static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A prefab: an active template kept under an inactive holder, so only its copies run.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            return Obj(name, Holder(), components);
        }

        /// <summary>A UI prefab (RectTransform) kept under the inactive holder.</summary>
        public static GameObject UiPrefab(string name, params Type[] components)
        {
            return Ui(name, Holder(), components);
        }

        static Transform Holder()
        {
            if (prefabHolder == null)
            {
                prefabHolder = new GameObject("Prefabs");
                prefabHolder.SetActive(false);
            }
            return prefabHolder.transform;
        }

        public static void Reset()
        {
            prefabHolder = null;
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            var label = Ui(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Image Picture(string name, Transform parent)
        {
            return Ui(name, parent).AddComponent<Image>();
        }

        /// <summary>A uGUI button whose onClick runs the given handlers, as the scene wires them.</summary>
        public static Button Btn(string name, Transform parent, params UnityAction[] onClick)
        {
            GameObject go = Ui(name, parent, typeof(Image));
            var button = go.AddComponent<Button>();
            foreach (UnityAction action in onClick) button.onClick.AddListener(action);
            return button;
        }

        public static Mesh Cube(string name)
        {
            var mesh = new Mesh { name = name };
            mesh.vertices = new[]
            {
                new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, -0.5f), new Vector3(-0.5f, 0.5f, -0.5f),
                new Vector3(-0.5f, -0.5f, 0.5f), new Vector3(0.5f, -0.5f, 0.5f), new Vector3(0.5f, 0.5f, 0.5f), new Vector3(-0.5f, 0.5f, 0.5f),
            };
            mesh.triangles = new[] { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 2, 3, 7, 2, 7, 6, 1, 2, 6, 1, 6, 5, 0, 4, 7, 0, 7, 3 };
            return mesh;
        }
    }
}
