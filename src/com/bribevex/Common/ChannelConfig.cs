/*
 * Plain serializable holder for a channel ID and third-party registration and server settings read
 * from JSON.
 */
using System;
namespace com.bribevex.Common
{
    [Serializable]
    public class ChannelConfig:JsonData
    {
        public int ChannelID;
        public string FeiDouThirdRegF;
        public int FeiDouThirdRegGameId;
        public int FeiDouThirdRegServerId;
        public string FeiDouThirdRegKey; 
        public string FeiDouServerBaseURL;
    }
}
