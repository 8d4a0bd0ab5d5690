/*
 * Contract for a manager advanced by elapsed seconds, then destroyed.
 */
namespace com.bribevex.Common
{
    public interface IObjectManager
    {
        void Tick(float deltaTimeInSecond);

        void Destroy();
    }
}
