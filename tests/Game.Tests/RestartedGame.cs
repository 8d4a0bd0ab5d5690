using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The program started again: fresh copies of the game, the engine stand-in and the example host in their own
    /// load context (nothing static is shared with the running game), started the way the example starts it,
    /// on the same save folder and server, and run to its hall.
    /// </summary>
    public sealed class RestartedGame
    {
        /// <summary>
        /// The context is collectible and has a unique name, so each restart gets its own copies.
        /// Load returns null for every assembly except the three, so the runtime and xunit come
        /// from the default context and are shared.
        /// </summary>
        private sealed class FreshContext : AssemblyLoadContext
        {
            public FreshContext() : base("restart-" + Guid.NewGuid().ToString("N"), true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return name.Name == "Game" || name.Name == "Stubs" || name.Name == "Example" ? LoadFromAssemblyPath(path) : null;
            }
        }

        private readonly Assembly _game;
        private readonly Assembly _stubs;

        public RestartedGame()
        {
            var context = new FreshContext();
            _stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
            _game = context.LoadFromAssemblyName(new AssemblyName("Game"));
            context.LoadFromAssemblyName(new AssemblyName("Example")).GetType("Example.FirstScene").GetMethod("Load").Invoke(null, null);
            Type loop = _stubs.GetType("UnityEngine.EngineLoop");
            // This sets the speed on this context's own engine loop, not on the running game's.
            loop.GetProperty("Speed").SetValue(null, 1f);
            object uiModel = Instance("com.bribevex.Context.UI.UIModel");
            MethodInfo isActive = uiModel.GetType().GetMethod("IsUIActive");
            object hall = Enum.Parse(_game.GetType("com.bribevex.Context.UI.UIDefine+Name"), "SharpPuzzleHall");
            Func<bool> shown = () => (bool)isActive.Invoke(uiModel, new[] { hall });
            // The restart runs for up to 20 seconds in 1/30-second steps until the hall is shown.
            Assert.True((bool)loop.GetMethod("RunUntil").Invoke(null, new object[] { shown, 20f, 1f / 30f }));
        }

        /// <summary>The restarted program's Singleton of the named class.</summary>
        public object Instance(string typeName)
        {
            // Reflection is needed because the fresh context's types are not the types the test
            // was compiled against.
            Type singleton = _game.GetType("com.bribevex.Common.Singleton`1").MakeGenericType(_game.GetType(typeName));
            return singleton.GetProperty("Instance").GetValue(null);
        }

        /// <summary>A member of the restarted program's object, as JSON by its own JsonUtility.</summary>
        public string Json(object target, string member)
        {
            // A field is tried first, then a property. A member that is neither throws.
            object value = target.GetType().GetField(member)?.GetValue(target) ?? target.GetType().GetProperty(member).GetValue(target);
            return (string)_stubs.GetType("UnityEngine.JsonUtility").GetMethod("ToJson", new[] { typeof(object) }).Invoke(null, new[] { value });
        }
    }
}
