/*
 * Two actors whose Run forwards to the App singleton, one opening help and the other the about
 * dialog; both return true as success, and Dispose does nothing.
 */
using System;
using Hnc.Frame;
using Hnc.Controls;

namespace SmartInput.Actor
{
    internal class HelpDlgActor : IActor, IDisposable
    {
        public void Dispose()
        {
        }

        public bool Run(RunEventArgs args)
        {
            App.Instance.openHelpDlg();
            return true;
        }
    }

    internal class AboutDlgActor : IActor, IDisposable
    {
        public void Dispose()
        {
        }

        public bool Run(RunEventArgs args)
        {
            App.Instance.openAboutDlg();

            return true;

        }

    }
}
