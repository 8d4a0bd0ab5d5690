/*
 * Lifecycle contract for model singletons, with hooks before, during and after human login, plus
 * data load, hall entry and Tick.
 */
namespace com.bribevex.Context
{
    /// <summary> Model单例接口. <see cref="Context.Command.ContextStartupCommand" </summary>
    public interface IModelSingleton
    {
        void Init();

        void Clear();

        void OnLoadData();

        void OnHumanLoginBefore();

        void OnHumanLogin();

        void OnHumanLoginAfter();

        void AfterEnterHallScene();

        void Tick(float deltaTimeInSecond);
    }
}
