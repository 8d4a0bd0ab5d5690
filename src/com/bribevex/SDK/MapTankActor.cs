/*
 * A tank actor for map use. It is born at the origin with zero rotation and Global.s_DefaultScale,
 * and it carries UI transform data that only its constructor sets.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
	public class MapTankActor : TankActor
	{
		public TransformHelper.TransformData UITransformData { get; private set; }

		public MapTankActor(int modelId, TransformHelper.TransformData uiTransformData, TankActorTuZhuangData tuZhuangData = null, bool isShowFlowLight = false)
			: base(modelId, Vector3.zero, Quaternion.Euler(Vector3.zero), Global.s_DefaultScale, tuZhuangData,  isShowFlowLight)
		{
			UITransformData = uiTransformData;
		}
	}
}
