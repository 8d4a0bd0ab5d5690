/*
 * Places the injected actor under its UI camera through a new root, named by the controller's Guid
 * and stored as UIFloor, and a Stand child loaded from TransformData. The actor is then reset
 * under Stand, and the whole tree is moved to layer 8.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.bribevex.Context.UI
{
	public class ShowUI3DActorCommand : UIBaseCommand
	{
		[Inject]
		public IUI3DActorController IUI3DActorController
		{
			get;
			set;
		}

		public override void Execute()
		{
			// Without a camera the command logs and returns before creating any object, so UIFloor
			// is left unchanged.
			if (null == IUI3DActorController.Camera)
			{
				LogManager.LogError("没有摄像机");
				return;
			}

			GameObject objRoot = new GameObject(IUI3DActorController.Guid.ToString());
			objRoot.transform.parent = IUI3DActorController.Camera.transform;
			TransformHelper.Reset(objRoot.transform);
			IUI3DActorController.UIFloor = objRoot.transform;

			GameObject objStand = new GameObject("Stand");
			objStand.transform.parent = objRoot.transform;
			TransformHelper.Reset(objStand.transform);
			IUI3DActorController.TransformData.Load(objStand.transform);

			IUI3DActorController.Transform.parent = objStand.transform;
			TransformHelper.Reset(IUI3DActorController.Transform);

			GameObjectHelper.SetLayer(objRoot, 8, true);
		}
	}
}
