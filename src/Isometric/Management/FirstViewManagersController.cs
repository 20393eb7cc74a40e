/*
 * A managers controller whose game start and end add nothing beyond the base initialization.
 */
namespace Isometric.Management
{
    public class FirstViewManagersController : ManagersController
    {
        public override void EndTheGame()
        {
        }

        public override void StartTheGame()
        {
        }
    }
}
