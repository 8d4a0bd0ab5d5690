using System;
using IFix;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections.Generic;

namespace com.bribevex.Context.UI
{
	public class MessageTextBoxUIView  : UIBaseUIView
	{
		[AutoUIInject()]
		public EventTriggerListener Quit;
		
		[AutoUIInject("Panel/Scroll View/Viewport/Content")]
		public RectTransform Content;
		
		[AutoUIInject("Panel/Scroll View/Viewport/Content/WarningTipText?", 0, 2)]
		public Text[] WarningTipTexts;
		
		/// <summary>
		/// Single-line texts are written directly; multi-line texts separate their lines with '|'.
		/// </summary>
		public enum MessageTextBoxType
		{
			//文字只有一行的直接写上去  拆分的 用'|'隔开
			CenterCity,//中央城规则说明
			Warning,//通用规则说明
			MingJiang_Warning,//名将规则说明
			ZhuangJiaConster_Warning,//庄家规则说明
			BossMaQiNuo_Warning,//玛奇诺规则说明
			TankZhiHuan,//坦克置换规则说明
			NvShen,
			JiFenDuiHuan,//积分兑换规则说明

			World,//世界地图规则说明
			YuanShuai,//名将总管说明
			ZhenYing,//阵营详情
			TeJiZhiHuan,//特技置换规则说明
			FanJiZhan,//反击战

            BeiSai,// 备赛阶段说明
            KuaFuSai,// 跨服赛阶段说明
            ZhanDiRanking, // 战地排行榜排行说明
            TuanXiao, // 团转小队的说明
            JiaLiNingGuiZeShuoMing,
            JiaLiNingChanLiangAdd,
            BattlefieldAdviser,
            QuartetForHegemony
		}
		
        /// <summary>
        /// Every enum value needs an entry here, or SetText logs an error and shows nothing.
        /// CenterCity, YuanShuai and ZhenYing share 44025 and show the same text.
        /// </summary>
        public static Dictionary<MessageTextBoxType,int> LanguageIds = new Dictionary<MessageTextBoxType,int> ()
        {
            {MessageTextBoxType.CenterCity,44025},
            {MessageTextBoxType.Warning,44007},
            {MessageTextBoxType.MingJiang_Warning,44008},
            {MessageTextBoxType.ZhuangJiaConster_Warning,44010},
            {MessageTextBoxType.BossMaQiNuo_Warning,44009},
            {MessageTextBoxType.TankZhiHuan,44011},
            {MessageTextBoxType.NvShen,44015},
            {MessageTextBoxType.JiFenDuiHuan,44012},
            {MessageTextBoxType.World,44013},
            {MessageTextBoxType.YuanShuai,44025},
            {MessageTextBoxType.ZhenYing,44025},
            {MessageTextBoxType.TeJiZhiHuan,44017},
            {MessageTextBoxType.FanJiZhan,44022},
            {MessageTextBoxType.BeiSai,44018},
            {MessageTextBoxType.KuaFuSai,44019},
            {MessageTextBoxType.ZhanDiRanking,44023},
            {MessageTextBoxType.TuanXiao,44024},
            {MessageTextBoxType.JiaLiNingGuiZeShuoMing, 44026 },
            {MessageTextBoxType.JiaLiNingChanLiangAdd, 44027 },
            {MessageTextBoxType.BattlefieldAdviser, 44028 },
            {MessageTextBoxType.QuartetForHegemony, 44033 },
        };
		
		protected override void InitAfterShow()
		{
			if (IFix.WrappersManagerImpl.IsPatched(714))
			{
				IFix.WrappersManagerImpl.GetPatch(714).__Gen_Wrap_1(this);
				return;
			}
			else 
			{
				base.InitAfterShow();
				// With no param 0, the Warning text is shown.
				var messageType = ShowParams.GetParam<MessageTextBoxType>(0, MessageTextBoxType.Warning);
				SetText(messageType);
			}
		}
		
		public void SetText( MessageTextBoxType type )
		{
			if (IFix.WrappersManagerImpl.IsPatched(715))
			{
				IFix.WrappersManagerImpl.GetPatch(715).__Gen_Wrap_126(this, type);
				return;
			}
			else 
			{
				if( !LanguageIds.ContainsKey(type) )
				{
					LogManager.LogError("LanguageIds not type: ",type,"  please add!!");
					return;
				}
				// Each '|' piece fills one label in order. With three labels, "A|B" fills two and
				// hides the third. Pieces beyond the label count are dropped.
				var texts = LanguageManager.ToContent(LanguageIds[type]).Split('|');
				
				for( int i = 0; i < WarningTipTexts.Length;i++ )
				{
					if(i < texts.Length)
						LanguageManager.SetText(WarningTipTexts[i],texts[i]);
					
					// A label is hidden when it has no piece, even if it held text before.
					WarningTipTexts[i].gameObject.SetActiveSilent(i < texts.Length);				
				}

				// Called after visibility is set, so it works on the final set of active labels.
				Content.SortChildrenPositionVertically(true);	
			}
		}
	}
}
