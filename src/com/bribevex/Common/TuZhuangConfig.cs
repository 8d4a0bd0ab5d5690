/*
 * Serializable JSON-loaded float tuning: illumination factors and main and blend texture
 * saturation amounts for the default, died and TuZhuang tank states, plus light power, interval,
 * duration and X/Y speed.
 */
using System;
namespace com.bribevex.Common {
	[Serializable]
	public class TuZhuangConfig : JsonData {
		public float TankDefaultIllumFactor;
		public float TankDiedIllumFactor;
		public float TankTuZhuangIllumFactor;
		public float MainTextureDefaultSaturationAmount;
		public float MainTextureDiedSaturationAmount;
		public float MainTextureTuZhuangSaturationAmount;
		public float BlendTextureDefaultSaturationAmount;
		public float BlendTextureDiedSaturationAmount;
		public float BlendTextureTuZhuangSaturationAmount;
		public float LightPower;
		public float LightInterval;
		public float LightDurationTime;
		public float LightSpeedX;
		public float LightSpeedY;
	}
}
