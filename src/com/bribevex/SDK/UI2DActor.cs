/*
 * An actor for 2D UI that can be built from a model id or a prefab path. It converts the Euler
 * birth rotation to a quaternion, fixes the scale at one, and keeps a stand GameObject.
 */
using com.bribevex.Common;

namespace com.bribevex.SDK
{
	using UnityEngine;

	/// <summary>
	/// 给UI使用的2D演员类
	/// </summary>
	public class UI2DActor : Actor
	{
		/// <summary>
		/// 坦克底盘
		/// </summary>
		public GameObject UIStand { get; private set; }

		public UI2DActor(int modelId, GameObject uiStand, Vector3 bornPosition, Vector3 bornRotation)
			: base(
				modelId,
				bornPosition,
				Quaternion.Euler(bornRotation),
				Vector3.one)
		{
			UIStand = uiStand;
		}

		public UI2DActor(string prefabResourcePath,GameObject uiStand, Vector3 bornPosition, Vector3 bornRotation)
			: base(
				prefabResourcePath,
				bornPosition,
				Quaternion.Euler(bornRotation),
				Vector3.one)
		{
			UIStand = uiStand;
		}
	}
}
