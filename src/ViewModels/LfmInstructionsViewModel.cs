/*
 * Provides two instruction images for a closable view, both loaded from resources in this
 * assembly.
 */
using System;
using System.Reflection;
using System.Windows.Media.Imaging;
using TalvaZo.Common.Interfaces;
using TalvaZo.Common.ViewModels;

namespace TalvaZo.Plugin.ViewModels
{
    internal class LfmInstructionsViewModel : ClosableViewModel
    {
        public LfmInstructionsViewModel(IDialogService dialogService)
            : base(dialogService, null)
        {
        }

        /// <summary>
        /// The pack URI uses the executing assembly's name, so the PNG has to be a resource
        /// compiled into this assembly.
        /// </summary>
        public BitmapImage Lfm01 { get; } = new BitmapImage(new Uri($@"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Instructions/lfm-01.png"));

        public BitmapImage Lfm02 { get; } = new BitmapImage(new Uri($@"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Instructions/lfm-02.png"));
    }
}
