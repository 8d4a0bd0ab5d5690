using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
	/// <summary>
	/// 坦克土装数据
	/// </summary>
	public class TankActorTuZhuangData
	{
		/// <summary>
		/// 装备模板ID
		/// </summary>
		public ulong TuZhuangId;
	}

	/// <summary>
	/// 坦克演员
	/// </summary>
	public abstract class TankActor : Actor
	{
		/// <summary>
		/// Local angles the turret returns to on reset, a -90 degree turn about Y.
		/// </summary>
		public static readonly Vector3 DefaultTurretLocalEulerAngle = new Vector3(0, -90f, 0);

		/// <summary>
		/// 炮台Transform
		/// </summary>
		public Transform TurretTransform { get; set; }

		/// <summary>
		/// 坦克底盘游戏物体
		/// </summary>
		public GameObject BaseGameobj { get; set; }

		/// <summary>
		/// 炮台旋转相关信息
		/// </summary>
		public RotateInfo TurretRotateInfo { get; set; }

		/// <summary>
		/// 土装数据
		/// </summary>
		public TankActorTuZhuangData TuZhuangData;

		/// <summary>
		/// 是否已经死亡
		/// </summary>
		public bool IsDead { set; get; }

		/// <summary>
		/// 如果是己方坦克是否需要显示流光光效
		/// </summary>
		public bool IsShowFlowLight { set; get; }

		/// <summary>
		/// TurretRotateInfo is always created here. A null tuZhuangData is read by the controller
		/// as having no paint id.
		/// </summary>
		protected TankActor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale, TankActorTuZhuangData tuZhuangData = null,bool isShowFlowLight = false)
			: base(modelId, bornPosition, bornRotation, bornScale)
		{
			TurretRotateInfo = new RotateInfo(true);
			TuZhuangData = tuZhuangData;
			IsShowFlowLight = isShowFlowLight;
		}

	}
}
