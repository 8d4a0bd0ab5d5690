/*
 * A tank actor for 2D UI. It is born at the origin with zero rotation and Global.s_DefaultScale,
 * and it keeps a stand GameObject that is set only in its constructor.
 */
using com.bribevex.Common;

namespace com.bribevex.SDK
{
	using UnityEngine;

	/// <summary>
	/// 给2D UI使用的坦克模型
	/// </summary>
	public class UI2DTankActor : TankActor
	{
		/// <summary>
		/// 坦克底盘
		/// </summary>
		public GameObject UIStand { get; private set; }

		public UI2DTankActor(int modelId, GameObject uiStand, TankActorTuZhuangData tuZhuangData = null, bool isShowFlowLight = false) : base(modelId,
			 Vector3.zero,Quaternion.Euler(Vector3.zero),Global.s_DefaultScale, tuZhuangData, isShowFlowLight)
		{
			UIStand = uiStand;
		}
	}


}
