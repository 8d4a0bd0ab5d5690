/*
 * Start signal for the editor build, plus a signal manager singleton whose command and view groups
 * are empty nested classes, each held in one field.
 */
using strange.extensions.signal.impl;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.EditorBuilder
{
    public class EditorBuilderStartSignal : Signal
    {
        
    }

    public class EditorBuilderSignalManager : Singleton<EditorBuilderSignalManager>
    {

        public class ViewManager
        {
        }

        public class CommandManager
        {
        }

        public CommandManager CommandSignalManager = new CommandManager();

        public ViewManager ViewSignalManager = new ViewManager();

    }
}
