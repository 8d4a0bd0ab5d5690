/*
 * A SharpPuzzle start command derived from CommandBase; its Execute has an empty body.
 */
using UnityEngine;
using strange.extensions.command.impl;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleStartCommand : CommandBase
    {
        public override void Execute()
        {
        }
    }
}
