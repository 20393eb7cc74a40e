/*
 * On game start, initializes the interface controller and sets its default state; on game end,
 * hides all interfaces.
 */
namespace Isometric.Management
{
    public class LevelManagersController : ManagersController
    {
        public override void StartTheGame()
        {
            m_InterfaceController.Initilize();
            m_InterfaceController.SetDefaultStatement();
        }

        public override void EndTheGame()
        {
            m_InterfaceController.HideAll();
        }
    }
}
