/*
 * Player model registered as a singleton with the model lifecycle hooks. Every hook, Tick
 * included, has an empty body, so the model holds no state.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerModel : Singleton<PlayerModel>, IModelSingleton
	{
		public void Init()
		{
		}

		public void Clear()
		{
		}

		public void OnLoadData()
		{
		}

		public void OnHumanLoginBefore()
		{
		}

		public void OnHumanLogin()
		{
		}

		public void OnHumanLoginAfter()
		{
		}

		public void AfterEnterHallScene()
		{
		}

		public void Tick(float deltaTimeInSecond)
		{
		}
	}
}
