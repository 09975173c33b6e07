/*
 * Stand-in for Hnc.Controls.Manager.ContextMenuManager of the frame library: the context-menu
 * manager a program gives its controls engine. The program builds its own menus, so it only holds
 * the engine.
 */
namespace Hnc.Controls.Manager
{
    public partial class ContextMenuManager
    {
        public ContextMenuManager(Engine engine)
        {
            Engine = engine;
        }

        public Engine Engine { get; private set; }
    }
}
