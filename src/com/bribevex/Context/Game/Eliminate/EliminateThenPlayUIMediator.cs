/*
 * Mediator for the play-prompt view: it routes the view's click signal to OnClick and supplies an
 * empty button-action map, because the view sets its own click delegates.
 */
using System.Collections.Generic;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using com.bribevex.Common;
using com.bribevex.SDK;
using strange.extensions.signal.impl;
using com.bribevex.Context.UI;
using System;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateThenPlayUIMediator : EliminateBaseUIMediator
    {
        [Inject]
        public EliminateThenPlayUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            // The empty map is assigned before base.OnRegister runs.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>();

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.OnClickSignal.RemoveListener(OnClick);

            // Cleared only after base.OnRemove has run.
            ViewEventTriggerActions = null;
        }
    }
}
