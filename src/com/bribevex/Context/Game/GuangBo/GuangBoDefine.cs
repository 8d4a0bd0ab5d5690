/*
 * Broadcast constants. A two-way map gives the UI screens on which each channel's broadcasts
 * appear, and two enums list the channels and the client-side broadcast types.
 */
namespace com.bribevex.Context.Game.GuangBo
{
    using System.Collections.Generic;
    using com.bribevex.Context.UI;
    using com.bribevex.Common;

    /// <summary>
    /// Only Main lists any screens: the hall main screen and SharpPuzzleHall. QiangDiLaiXi,
    /// ZhenYing and JingJiChang map to empty lists, and All has no entry at all.
    /// </summary>
    public class GuangBoDefine
    {
        //客户端UI显示方式
        public static readonly TwoWayDictionary<GuangBoDefine.GuangBoChannelType, List<UIDefine.Name>> sGuangBoUIDic = new TwoWayDictionary<GuangBoChannelType, List<UIDefine.Name>>
		{
			{
				GuangBoChannelType.Main,
				new List<UIDefine.Name>
				{
                        UIDefine.Name.HallMain,
                        UIDefine.Name.SharpPuzzleHall
				}
			},
			{
				GuangBoChannelType.QiangDiLaiXi,
				new List<UIDefine.Name>
				{
                   
				}
			},
            {
				GuangBoChannelType.ZhenYing,
				new List<UIDefine.Name>
				{

				}
			},
            {
				GuangBoChannelType.JingJiChang,
				new List<UIDefine.Name>
				{

				}
			},
		};

        public enum GuangBoChannelType
        {
            Main,
            QiangDiLaiXi,
            ZhenYing,
            JingJiChang,
            /// <summary>
            /// All is not a key in sGuangBoUIDic, so a lookup with it finds nothing.
            /// </summary>
            All
        }
        /// <summary>
        /// 客户端广播类型
        /// </summary>
        public enum ClientGuangBoType
        {
            /// <summary>
            /// Values 1 to 7 are ordinary client broadcasts, and the 20000 range holds the
            /// incoming-event notices. GuangBoInfo treats all eleven values the same way, copying
            /// the table content.
            /// </summary>
            ZhuangBeiHuiShou = 1,
            TankZhiHuan = 2,
            TankZhuanJing = 3,
            TuZhuang = 4,
            Level = 5,
            EquipPeiJian = 6,
            HelloWord = 7,

            DaXiYangBiLeiJiJiangLaiXi = 20000,//累积来袭并计算时间为
            DaXiYangBiLeiAlreadyLaiXi = 20001,//累积来袭已经报名
            MaQiNuoFangXianJiJiangLaiXi = 20002,//马其诺防线即将来袭并计算时间为
            MaQiNuoFangXianAlreadyLaiXi = 20003,//马其诺防线已经报名
        }
    }
}
