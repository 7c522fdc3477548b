/*
 * Wraps open and save file prompts and message boxes behind one interface; the Show overload that
 * takes buttons returns the button the user chose.
 */
using System.Windows;

namespace TalvaZo.Common.Interfaces
{
    public interface IDialogService
    {
        string OpenFile(string filePath, string filter = null);
        string SaveFile(string filePath, string fileName, string filter = null);

        void Show(string messageText, string caption);
        MessageBoxResult Show(string messageText, string caption, MessageBoxButton messageBoxButton);
    }
}
