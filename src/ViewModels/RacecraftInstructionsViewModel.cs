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
    internal class RacecraftInstructionsViewModel : ClosableViewModel
    {
        public RacecraftInstructionsViewModel(IDialogService dialogService)
            : base(dialogService, null)
        {
        }

        /// <summary>
        /// The pack URI uses the executing assembly's name, so the PNG has to be a resource
        /// compiled into this assembly.
        /// </summary>
        public BitmapImage Racecraft01 { get; } = new BitmapImage(new Uri($@"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Instructions/racecraft-01.png"));
        public BitmapImage Racecraft02 { get; } = new BitmapImage(new Uri($@"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Instructions/racecraft-02.png"));
    }
}
