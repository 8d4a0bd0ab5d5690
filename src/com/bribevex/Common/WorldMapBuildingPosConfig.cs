/*
 * Init stores the anchored positions of every RectTransform except the first, so n rects give n-1
 * positions. It needs at least one rect.
 */
using System;
using UnityEngine;
namespace com.bribevex.Common {
	[Serializable]
	public partial class WorldMapBuildingPosConfig : JsonData {
		public void Init(RectTransform[] rects) {
			WorldMapBuildingPositions = new Vector2[rects.Length - 1];
			for (int i = 1; i < rects.Length; i++) {
				WorldMapBuildingPositions[i - 1] = rects[i].anchoredPosition;
			}
		}
	}
}
