/*
 * Lets a component announce export, import or reset requests; import and export carry
 * ImportExportEventArgs.
 */
using System;

using TalvaZo.Plugin.EventArgs;

namespace TalvaZo.Plugin.Interfaces
{
    internal interface IRequestImportExportReset
    {
        event EventHandler<ImportExportEventArgs> ExportRequested;
        event EventHandler<ImportExportEventArgs> ImportRequested;
        event EventHandler ResetRequested;
    }
}
