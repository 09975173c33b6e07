/*
 * Two enums that name the shortcut modes and the view kinds, valued from zero in declaration
 * order.
 */
using System;

namespace HwordAppModule
{

    public enum HwordShortCutMode
    {
        Default,
        Object,
        Table,
        InTable
    }

    public enum HwordViewType
    {
        EditView,
        Preview,
        Taskview,
        OleView
    }

}
