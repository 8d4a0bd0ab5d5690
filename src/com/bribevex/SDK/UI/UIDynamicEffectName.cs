/*
 * Effect names grouped by game under the comment headings. Values are implicit, so all groups
 * share one sequence, and inserting or reordering a name shifts every later value.
 */
namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// UI动效名（UIDynamicEffectConfig的键）
    /// </summary>
    public enum UIDynamicEffectName
    {
        Prompt,
        QiPao,

        // SharpPuzzle
        BackgroundEffect,
        GameStartEffect,
        ShadowEffect,
        EvaluateEffect,
        ScoreEffect,
        StarDisappear,
        StarFly,
        LightningEffect,
        LightningDisappear,
        ThunderShow,
        CollectorShow,
        GhostEffect,
        GrinderShow,

        // Eliminate
        EliminateEffect,
        EliminateCellFlyEffect,
        SmokePuff,
        GoldEffect,
        BonusGoldEffect,
        JiFlyEffect,
        ConsumeTiLi,
        YunMove,
        BurstEffect,
    }
}
