/*
 * Puts the Win32 file dialogs and WPF message boxes behind IDialogService so that view models can
 * ask the user for input. Each call blocks until the user closes the dialog.
 */
using System.Windows;

using Microsoft.Win32;

using TalvaZo.Common.Interfaces;

namespace TalvaZo.Common
{
    /// <summary>
    /// The file pickers return the chosen path, or null when the user cancels.
    /// </summary>
    public class DialogService : IDialogService
    {
        public string OpenFile(string filePath, string filter = null)
        {
            var dialog = new OpenFileDialog { InitialDirectory = filePath, Filter = filter };

            // ShowDialog returns a nullable bool. Only true counts, so Cancel or closing the
            // window gives null.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public string SaveFile(string filePath, string fileName, string filter = null)
        {
            var dialog = new SaveFileDialog { InitialDirectory = filePath, FileName = fileName, Filter = filter };

            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public void Show(string messageText, string caption) => MessageBox.Show(messageText, caption);

        public MessageBoxResult Show(string messageText, string caption, MessageBoxButton messageBoxButton) =>
            MessageBox.Show(messageText, caption, messageBoxButton);
    }
}
