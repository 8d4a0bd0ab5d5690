/*
 * Finds the AudioId for a model and audio type. It reads the model's table row, follows its
 * ModelAudioId into the model-audio table, and returns AudioId's invalid value when that id is -1.
 */
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;

namespace com.bribevex.SDK
{
    public static class ModelUtils
    {
        public static AudioId GetAudioIdByModelAudioType(int modelId, TableTemplateModelAudio.AudioType audioType)
        {
            var modelAudioId = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(modelId).ModelAudioId;
            if(-1 != modelAudioId)
                return ManagerMediator.DataManager.GetTableData<TableTemplateModelAudio>(modelAudioId).GetAudioId(audioType);
            return TypeUtils.GetEnumInvalid<AudioId>();
        }
    }
}
