using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    // Starts the game as the Unity player would: loads the first scene, then runs frames at about 30 a second
    // until Application.Quit or the number of seconds given on the command line.
    public static class Program
    {
        public static void Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.MaxValue;
            FirstScene.Load();
            EngineLoop.Run(seconds, 1f / 30f);
            foreach (var canvas in Object.FindObjectsOfType<Canvas>())
            {
                foreach (Transform view in canvas.transform)
                {
                    if (view.gameObject.activeInHierarchy && view.name.EndsWith("(Clone)"))
                    {
                        Console.WriteLine("screen shown: " + view.name);
                    }
                }
            }
            Console.WriteLine("shell: " + (null == Object.FindObjectOfType<com.bribevex.shell.Shell>() ? "destroyed" : "still there"));
        }
    }
}
