/*
 * A Unity component that creates its own LoginContext when Awake runs.
 */
namespace com.bribevex.Context.Game.Login
{
    public class LoginRoot : ContextRoot<LoginRoot, LoginContext>
    {
        void Awake()
        {
            Context = new LoginContext(this);
        }
    }
}
