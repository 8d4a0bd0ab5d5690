/*
 * Defines a scene record that holds a game object, a dead flag and a combat reference, and a tank
 * actor subclass that passes its spawn and appearance arguments to the base actor and keeps an
 * automatic animation flag.
 */
using UnityEngine;


namespace com.bribevex.SDK
{
	/// <summary>
	/// <para>场景白间</para>
	/// </summary>
	public class BaiJianObject
	{
		public const int HpChange = 1;

		public GameObject Instance;

		public bool IsDead;

		public CombatJianZu JianZhu;
		
	}

	/// <summary>
	/// 关卡中使用的坦克演员
	/// </summary>
	public class SceneTankActor : TankActor
	{
		public BaiJianObject BaiJian { get; set; }

		public bool IsAutoPlayAnimation { get; set; }

		public SceneTankActor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale,ulong tankGuid,
			bool isAutoPlayAnimation, TankActorTuZhuangData tuZhuangData = null, bool isShowFlowLight = false)
			: base(modelId, bornPosition, bornRotation, bornScale, tuZhuangData, isShowFlowLight)
		{
			// Assigned after the base constructor has run, so any base construction code reads
			// this property as false.
			IsAutoPlayAnimation = isAutoPlayAnimation;
		}
	}
}
