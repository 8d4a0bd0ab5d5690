/*
 * A command run with a template id and a name. It returns at once when the name is null or empty.
 */
namespace com.bribevex.Context.Game.Login
{
    public class CreateHumanCommand : LoginBaseCommand
    {
        [Inject]
        public int TemplateId { get; set; }
        [Inject]
        public string Name { get; set; }

        public override void Execute()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return;
            }

            var trimStringLength = Name.Replace(" ", "").Length;
            var stringLength     = Name.Length;
        }
    }
}
