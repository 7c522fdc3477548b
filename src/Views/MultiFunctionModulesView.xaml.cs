/*
 * Code-behind that does nothing beyond loading its XAML layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace TalvaZo.Plugin.Views
{
    public partial class MultiFunctionModulesView : UserControl
    {
        public MultiFunctionModulesView()
        {
            InitializeComponent();
        }
    }
}
