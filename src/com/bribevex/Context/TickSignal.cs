/*
 * Signal that passes one float to its listeners.
 */
using strange.extensions.signal.impl;

namespace com.bribevex.Context
{
    public class TickSignal:Signal<float>
    {
        
    }
}
