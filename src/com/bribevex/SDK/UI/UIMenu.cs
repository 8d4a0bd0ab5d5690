/*
 * Tab menu that links a UIToggleGroup to a set of panels: the group's toggle callback shows the
 * panel at the selected index and hides the rest, and Init chains a caller callback after it
 * before setting up the group.
 */
using System;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
	public class UIMenu : AutoInjectUI
	{
        public UIToggleGroup ToggleGroup;
        public GameObject[] Panels;

        void Awake()
        {
            ToggleGroup.OnToggleDelegate = UpdatePanel;
            // Syncs the panels to the index the group already holds; -1 falls outside the range
            // check and changes nothing.
            UpdatePanel(null, ToggleGroup.ToggleIndex);
        }

	    public void Init(string[] toggleNames,  UIToggleGroup.ToggleDelegate toggleDelegate, int toggleIndex = 0, Func<int, bool> clickPreFunc = null)
	    {
            // Assigning with = before += drops earlier handlers, so repeated Init calls do not
            // stack them, and UpdatePanel runs before the caller's delegate.
            ToggleGroup.OnToggleDelegate = UpdatePanel;
            ToggleGroup.OnToggleDelegate += toggleDelegate;
            ToggleGroup.Init(toggleNames, clickPreFunc, toggleIndex);
	    }

	    public void Init(int toggleCount, UIToggleGroup.ToggleDelegate toggleDelegate, int toggleIndex = 0, Func<int, bool> clickPreFunc = null)
	    {
            ToggleGroup.OnToggleDelegate = UpdatePanel;
            ToggleGroup.OnToggleDelegate += toggleDelegate;
            ToggleGroup.Init(clickPreFunc, toggleIndex, toggleCount);
	    }

	    private void UpdatePanel(GameObject go, int index)
	    {
	        // A single panel is never switched, and an index outside the panel array leaves all
	        // panels as they are.
	        if (Panels == null || Panels.Length == 1 || index < 0 || index >= Panels.Length)
	        {
	            return;
	        }
            for (var j = 0; j < Panels.Length; j++)
            {
                if (null == Panels[j]) continue;
                Panels[j].SetActiveSilent(false);
            }
            Panels[index].SetActiveSilent(true);
	    }
	}
}
