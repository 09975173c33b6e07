/*
 * Stand-in for Hnc.Controls.Manager.DlgManager of the frame library: keeps the dialogs of the
 * engine that are showing, so that they can be closed together.
 */
using System.Collections.Generic;
using Hnc.Controls.Views;

namespace Hnc.Controls.Manager
{
    public partial class DlgManager
    {
        private readonly List<Dialog> showing = new List<Dialog>();

        internal void Add(Dialog dialog)
        {
            showing.Add(dialog);
        }

        internal void Remove(Dialog dialog)
        {
            showing.Remove(dialog);
        }

        /// <summary>Closes every modal dialog that is showing.</summary>
        public void ClearModal()
        {
            foreach (var dialog in showing.ToArray())
                dialog.Close();
        }
    }
}
