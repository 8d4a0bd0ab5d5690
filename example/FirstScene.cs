/*
 * Builds the first scene's objects in code and returns its Shell: a tagged main camera, a canvas
 * holding a loading view and a hidden message box, an event system, and the Shell. Each view gets
 * its child widgets before the Shell is made. The Shell's private fields are then filled by
 * reflection while its GameObject is inactive.
 */
using System.Reflection;
using com.bribevex.shell;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    // The host's part: the objects of the game's first scene, with Shell's serialized fields set as the scene sets them.
    public static class FirstScene
    {
        public static Shell Load()
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            // Camera.main returns an enabled camera tagged MainCamera, so this tag lets other code
            // find this camera.
            camera.tag = "MainCamera";

            var canvasGo = new GameObject("ShellCanvas");
            new GameObject("UI2DCamera").AddComponent<Camera>().transform.SetParent(canvasGo.transform);
            var canvas = new GameObject("Normal").AddComponent<Canvas>();
            canvas.gameObject.AddComponent<CanvasScaler>();
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            canvas.transform.SetParent(canvasGo.transform);

            var loading = new GameObject("ShellLoading").AddComponent<ShellLoadingUIView>();
            loading.transform.SetParent(canvas.transform);
            loading.Tip = NewChild<Text>(loading.transform, "Tip");
            // Tip is assigned directly, but _slider is private, so it is set through SetField.
            SetField(loading, "_slider", NewChild<Slider>(loading.transform, "Slider"));

            var messageBox = new GameObject("ShellMessageBox").AddComponent<ShellMessageBoxUIView>();
            messageBox.transform.SetParent(canvas.transform);
            messageBox.Tip = NewChild<Text>(messageBox.transform, "Tip");
            // Confirm and Cancel both report to the same Click method and differ only in the flag.
            NewChild<Button>(messageBox.transform, "Confirm").onClick.AddListener(() => messageBox.Click(true));
            NewChild<Button>(messageBox.transform, "Cancel").onClick.AddListener(() => messageBox.Click(false));
            messageBox.gameObject.SetActive(false);

            var eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();

            var shellGo = new GameObject("Shell");
            // The GameObject is deactivated before AddComponent. In Unity, Awake and OnEnable of a
            // component on an inactive GameObject wait until it is activated, so any such code in
            // Shell runs only after the four fields below are set.
            shellGo.SetActive(false);
            var shell = shellGo.AddComponent<Shell>();
            SetField(shell, "_canvasGo", canvasGo);
            SetField(shell, "_shellLoadingView", loading);
            SetField(shell, "_shellMessageBoxView", messageBox);
            SetField(shell, "_eventSystem", eventSystem);
            shellGo.SetActive(true);
            return shell;
        }

        private static T NewChild<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        private static void SetField(object target, string name, object value)
        {
            // GetField finds only fields declared on the target's runtime type, not private fields
            // of a base class. A name it cannot find gives null, and the call then throws
            // NullReferenceException.
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
