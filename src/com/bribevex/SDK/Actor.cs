using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.Curvy;
using com.bribevex.SDK.Audio;
using UnityEngine;
using Object = System.Object;
using Random = System.Random;

namespace com.bribevex.SDK
{
	/// <summary>
	/// 演员
	/// </summary>
	public class Actor : IActor
	{
		/// <summary>
		/// ID
		/// </summary>
		public int ModelId { get; set; }

		/// <summary>
		/// 模型模板
		/// </summary>
		public TableTemplateModel ModelTemplate { get; set; }

		/// <summary>
		/// Prefab资源存储路径
		/// </summary>
		public string PrefabResourcePath { get; set; }

		/// <summary>
		/// Prefab资源池
		/// </summary>
		public PrefabPool PrefabPool { get; set; }

		/// <summary>
		/// Prefab是否被实例化
		/// </summary>
		public bool IsInstantiated { get; set; }

		/// <summary>
		/// 变换
		/// </summary>
		public Transform Transform { get; set; }

		/// <summary>
		/// 出生点位置
		/// </summary>
		public Vector3 BornPosition { get; set; }

		/// <summary>
		/// 出生点方向
		/// </summary>
		public Quaternion BornRotation { get; set; }

		/// <summary>
		/// 出生点缩放
		/// </summary>
		public Vector3 BornScale { get; set; }

		/// <summary>
		/// 变换旋转相关信息
		/// </summary>
		public RotateInfo TransformRotateInfo { get; set; }

		/// <summary>
		/// 模型参数辅助器
		/// </summary>
		public ModelHelper ModelHelper { get; set; }

		/// <summary>
		/// 曲线行走实例
		/// </summary>
		public SplineWalker SplineWalker { get; set; }

		/// <summary>
		/// 坦克身上的声源
		/// </summary>
		public AudioManager.AudioTypeSource AudioTypeSource { get; set; }

		/// <summary>
		/// 坦克身上的动作声源(发射火炮的声音)
		/// </summary>
		public AudioManager.AudioTypeSource AudioActionSource { get; set; }


		/// <summary>
		/// 坦克身下阴影预设体加载器
		/// </summary>
		public RInstancePrefabLoader BaseShadowLoader { get; set; }

		/// <summary>
		/// 坦克身下阴影渲染器
		/// </summary>
		public MeshRenderer BaseShadowRenderer { get; set; }

		/// <summary>
		/// 坦克炮台阴影预设体加载器
		/// </summary>
		public RInstancePrefabLoader TurretShadowLoader { get; set; }

		/// <summary>
		/// 坦克炮台阴影渲染器
		/// </summary>
		public MeshRenderer TurretShadowRenderer { get; set; }

		/// <summary>
		/// 特效列表
		/// </summary>
		public List<GameObject> Effects { get; set; }

		/// <summary>
		/// 特效列表
		/// </summary>
		public Dictionary<int, EffectSegment> EffectsWithId { get; set; }

		/// <summary>
		/// 透明类型 <see cref="ModelAlphaRender.AlphaType"/>
		/// </summary>
		public ModelAlphaRender.AlphaType AlphaType { get; set; }

		/// <summary>
		/// 速度
		/// </summary>
		public float Speed { get; set; }

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="modelId">模型编号</param>
		/// <param name="bornPosition">出生点位置</param>
		/// <param name="bornRotation">出生点方向</param>
		/// <param name="bornScale">出生点缩放</param>
		public Actor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
		{
			// A real model id means Init loads the TableTemplateModel row.
			ModelId = modelId;

			BornPosition = bornPosition;
			BornRotation = bornRotation;
			BornScale = bornScale;

			// False means InstantiateAsync will resolve the prefab path and create a pool.
			IsInstantiated = false;

			Init();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="prefabPath">模型资源路径</param>
		/// <param name="bornPosition">出生点位置</param>
		/// <param name="bornRotation">出生点方向</param>
		/// <param name="bornScale">出生点缩放</param>
		public Actor(string prefabPath, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
		{
			// A ModelId of -1 marks an actor with no model table row, so the prefab comes from
			// PrefabResourcePath alone.
			ModelId = -1;
			PrefabResourcePath = prefabPath;

			BornPosition = bornPosition;
			BornRotation = bornRotation;
			BornScale = bornScale;

			IsInstantiated = false;

			Init();

		}

		/// <summary>
		/// 构造函数2
		/// </summary>
		/// <param name="prefabPool">Prefab资源池</param>
		/// <param name="bornPosition">出生点位置</param>
		/// <param name="bornRotation">出生点方向</param>
		/// <param name="bornScale">出生点缩放</param>
		public Actor(PrefabPool prefabPool, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
		{
			// A supplied pool counts as instantiated, so InstantiateAsync spawns from this pool
			// instead of creating one.
			ModelId = -1;

			BornPosition = bornPosition;
			BornRotation = bornRotation;
			BornScale = bornScale;

			PrefabPool = prefabPool;
			IsInstantiated = true;

			Init();
		}

		/// <summary>
		/// 初始化函数
		/// </summary>
		private void Init()
		{
			// Init runs last in every constructor because it reads ModelId. It skips the table
			// lookup when ModelId is -1.
			if (-1 != ModelId)
			{
				ModelTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(ModelId);
			}

			TransformRotateInfo = new RotateInfo(false);

			// Created here so Effects and EffectsWithId are never null on a new actor.
			Effects = new List<GameObject>();
			EffectsWithId = new Dictionary<int, EffectSegment>();
			AlphaType = ModelAlphaRender.AlphaType.None;
		}
		
	}

}
