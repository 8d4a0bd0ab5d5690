/*
 * A bullet actor that only passes a model id and a birth transform to Actor.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
	/// <summary>
	/// 子弹
	/// </summary>
	public class BulletActor : Actor
	{
		public BulletActor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
			: base(modelId, bornPosition, bornRotation, bornScale)
		{
		}
	}
}
