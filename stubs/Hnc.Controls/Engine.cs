/*
 * Stand-in for Hnc.Controls.Engine of the frame library (Hnc.Controls.dll): the controls engine of
 * one program, holding its path, string, image, dialog and context-menu managers.
 */
using Hnc.Controls.Manager;

namespace Hnc.Controls
{
    public partial class Engine
    {
        public Engine()
        {
            PathManager = new PathManager();
            StringManager = new StringManager(this);
            ImageManager = new ImageManager(this);
            DlgManager = new DlgManager();
        }

        public PathManager PathManager { get; private set; }
        public StringManager StringManager { get; private set; }
        public ImageManager ImageManager { get; private set; }
        public DlgManager DlgManager { get; private set; }
        public ContextMenuManager ContextMenuManager { get; set; }
    }
}
