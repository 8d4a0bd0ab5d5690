/*
 * Scene component that builds the broadcast context in Awake and passes itself as the context's
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Context.UI;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoRoot : ContextRoot<GuangBoRoot, GuangBoContext>
    {
        private void Awake()
        {
            this.Context = new GuangBoContext(this);
        }
    }
}
