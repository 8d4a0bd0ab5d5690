using UnityEngine;
using strange.extensions.command.impl;
using com.bribevex.Common;
using Signals;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleStartCommand : CommandBase
    {
        public override void Execute()
        {
        }
    }
}
