/*
 * Voice ids start at 1, so the default 0 is unnamed.
 */
namespace com.bribevex.Common
{
    public enum VoiceId
    {
        Voice_JiChuan = 1,
    }
}
