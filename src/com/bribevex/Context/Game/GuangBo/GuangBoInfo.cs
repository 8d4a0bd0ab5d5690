/*
 * Builds a client-side broadcast record. The constructor stores its flags and type, then looks the
 * type up in the client broadcast table to fill in the channel and the display text. A type
 * missing from the table logs an error, leaves Content empty, and keeps the channel at its default
 * of Main. Id starts at -1, and StrParam and IntParam stay null unless a caller assigns them.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.GuangBo
{

    public class GuangBoInfo
    {
        /// <summary>
        /// The parameter named guangBoChannelType sets ClientGuangBoType. SetClientData must run
        /// last because it reads that field.
        /// </summary>
        public GuangBoInfo(bool isClientGuangBo, GuangBoDefine.ClientGuangBoType guangBoChannelType, bool isCanControl)
        {
            IsClientGuangBo = isClientGuangBo;
          
            ClientGuangBoType = guangBoChannelType;
            IsCanControl = isCanControl;
            SetClientData();
        }

        /// <summary>
        /// Starts at -1; nothing in this class assigns it.
        /// </summary>
        public long Id = -1;
      
        public bool IsClientGuangBo;
        public GuangBoDefine.GuangBoChannelType GuangBoChannelType;
        public GuangBoDefine.ClientGuangBoType ClientGuangBoType;
        public List<string> StrParam;
        public List<int> IntParam;
        public string Content;
        public bool IsCanControl;


        private void SetClientData()
        {
            if (!TableTemplateClientGuangbo.sClientGuangBoDic.ContainsKey(this.ClientGuangBoType))
            {
                LogManager.LogError("sClientGuangBoDic not Key", this.ClientGuangBoType);
                this.Content = string.Empty;
                return;
            }

            TableTemplateClientGuangbo clientGuangBo = TableTemplateClientGuangbo.sClientGuangBoDic[ClientGuangBoType];
            // The channel comes from the table row, not from the caller.
            this.GuangBoChannelType = clientGuangBo.GuangBoChannelType;

            // Every defined ClientGuangBoType copies the row's Content. Only a table key outside
            // these eleven members would reach default and get an empty string.
            switch (this.ClientGuangBoType)
            {
                case GuangBoDefine.ClientGuangBoType.ZhuangBeiHuiShou:
                case GuangBoDefine.ClientGuangBoType.TankZhiHuan:
                case GuangBoDefine.ClientGuangBoType.TankZhuanJing:
                case GuangBoDefine.ClientGuangBoType.TuZhuang:
                case GuangBoDefine.ClientGuangBoType.Level:
                case GuangBoDefine.ClientGuangBoType.EquipPeiJian:
                case GuangBoDefine.ClientGuangBoType.HelloWord:

                case GuangBoDefine.ClientGuangBoType.DaXiYangBiLeiJiJiangLaiXi:
                case GuangBoDefine.ClientGuangBoType.DaXiYangBiLeiAlreadyLaiXi:
                case GuangBoDefine.ClientGuangBoType.MaQiNuoFangXianJiJiangLaiXi:
                case GuangBoDefine.ClientGuangBoType.MaQiNuoFangXianAlreadyLaiXi:

                    this.Content = clientGuangBo.Content;
                    break;
                default:
                    this.Content = string.Empty;
                    break;
            }
        }

        private void SetServerData()
        {
        }
    }
}
