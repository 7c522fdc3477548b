using System.Windows;
using System.Windows.Controls;

using TalvaZo.Plugin.Models;
using TalvaZo.Plugin.ViewModels;

namespace TalvaZo.Plugin.Views
{
    /// <summary>
    /// A module's check box hands that module to ActiveLeft or ActiveRight, which toggle it.
    /// </summary>
    public partial class GameView : UserControl
    {
        public GameView()
        {
            InitializeComponent();
        }

        private void OnActiveLeftClick(object sender, RoutedEventArgs e) =>
            ((GameViewModel)DataContext).ActiveLeft = (SideModules)((FrameworkElement)sender).DataContext;

        private void OnActiveRightClick(object sender, RoutedEventArgs e) =>
            ((GameViewModel)DataContext).ActiveRight = (SideModules)((FrameworkElement)sender).DataContext;
    }
}
