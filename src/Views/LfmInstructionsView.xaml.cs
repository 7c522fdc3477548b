/*
 * Code-behind that only loads the XAML layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace TalvaZo.Plugin.Views
{
    public partial class LfmInstructionsView : UserControl
    {
        public LfmInstructionsView()
        {
            InitializeComponent();
        }
    }
}
