/*
 * An empty implementation of IGSService, which GameContext binds as a cross-context singleton.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using com.bribevex.Common;


namespace com.bribevex.Context.Game
{
    public class GSService : IGSService
    {

    }
}
