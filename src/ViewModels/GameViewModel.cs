/*
 * Edits a game's left and right module sets, the default module on each side and an overlay
 * module, all stored as SideModules flags on the Game entity. The ActiveLeft and ActiveRight
 * setters toggle the given flags instead of assigning them, and afterwards move the default to a
 * module that is still active. Nonmembers are limited to NonmemberMfmsMax modules per side.
 * CanAddToActiveLeft and CanAddToActiveRight report whether there is room for another module.
 * FilterSideModules trims both sets when an entity is loaded or the membership status changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalvaZo.Common.Comparers;
using TalvaZo.Common.Interfaces;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Models;

namespace TalvaZo.Plugin.ViewModels
{
    internal class GameViewModel : SettingsViewModel<Game>
    {
        /// <summary>
        /// The per-side limit; FilterSideModules keeps the default plus NonmemberMfmsMax - 1
        /// others, which makes three modules in total.
        /// </summary>
        private const int NonmemberMfmsMax = 3;

        public GameViewModel(IModifySimHub plugin, IDialogService dialogService,
            IProvideMembershipStatus membershipStatusProvider, IRequestImportExportReset importExportResetRequester,
            string displayName, SideModules validModules)
            : base(plugin, dialogService, membershipStatusProvider, importExportResetRequester, displayName)
        {
            ValidModules = validModules;
        }

        public SideModules ActiveLeft
        {
            get { return Entity.ActiveLeft; }
            set
            {
                // The setter toggles: with ActiveLeft = A|B, assigning B leaves A, and assigning C
                // gives A|B|C; OnActiveLeftChanging turns a request equal to the whole current set
                // into no change, so assigning A when ActiveLeft is A keeps A instead of clearing
                // it.
                OnActiveLeftChanging(ref value);

                Entity.ActiveLeft ^= value;

                OnActiveLeftChanged();
            }
        }

        public SideModules ActiveRight
        {
            get { return Entity.ActiveRight; }
            set
            {
                OnActiveRightChanging(ref value);

                Entity.ActiveRight ^= value;

                OnActiveRightChanged();
            }
        }

        /// <summary>
        /// Members always get true; for nonmembers the result depends on the flag count computed by
        /// ActiveLeftCount.
        /// </summary>
        public bool CanAddToActiveLeft
        {
            get
            {
                // Nonmembers can only have a certain amount of modules enabled
                return IsMember || ActiveLeftCount < NonmemberMfmsMax;
            }
        }

        public bool CanAddToActiveRight
        {
            get
            {
                // Nonmembers can only have a certain amount of modules enabled
                return IsMember || ActiveRightCount < NonmemberMfmsMax;
            }
        }

        public SideModules DefaultLeft
        {
            get { return Entity.DefaultLeft; }
            set
            {
                // The equality guard prevents a notification when nothing changed;
                // OnActiveLeftChanged relies on this setter to announce a new default.
                if (Entity.DefaultLeft != value)
                {
                    Entity.DefaultLeft = value;

                    NotifyPropertyChanged(nameof(DefaultLeft));
                }
            }
        }

        public SideModules DefaultRight
        {
            get { return Entity.DefaultRight; }
            set
            {
                if (Entity.DefaultRight != value)
                {
                    Entity.DefaultRight = value;

                    NotifyPropertyChanged(nameof(DefaultRight));
                }
            }
        }

        public SideModules OverlayModule
        {
            get { return Entity.OverlayModule; }
            set
            {
                if (Entity.OverlayModule != value)
                {
                    Entity.OverlayModule = value;

                    NotifyPropertyChanged(nameof(OverlayModule));
                }
            }
        }

        public SideModules ValidModules { get; }

        /// <summary>
        /// Counts each enum value whose flag is set; because HasFlag of a zero value is always
        /// true, a SideModules member equal to zero would be counted on every call.
        /// </summary>
        private int ActiveLeftCount => Enum.GetValues(typeof(SideModules)).Cast<SideModules>()
            .Count(x => ActiveLeft.HasFlag(x));

        private int ActiveRightCount => Enum.GetValues(typeof(SideModules)).Cast<SideModules>()
            .Count(x => ActiveRight.HasFlag(x));

        /// <summary>
        /// Writes straight to Entity because assigning through ActiveLeft would XOR the trimmed set
        /// into the current one instead of replacing it.
        /// </summary>
        protected override void OnEntityChanged()
        {
            Entity.ActiveLeft = FilterSideModules(ActiveLeft, DefaultLeft);
            Entity.ActiveRight = FilterSideModules(ActiveRight, DefaultRight);

            NotifyPropertyChanged(nameof(CanAddToActiveLeft));
            NotifyPropertyChanged(nameof(CanAddToActiveRight));

            base.OnEntityChanged();
        }

        protected override void OnMembershipStatusChanged(object sender, System.EventArgs e)
        {
            Entity.ActiveLeft = FilterSideModules(ActiveLeft, DefaultLeft);
            Entity.ActiveRight = FilterSideModules(ActiveRight, DefaultRight);

            NotifyPropertyChanged(nameof(CanAddToActiveLeft));
            NotifyPropertyChanged(nameof(CanAddToActiveRight));

            base.OnMembershipStatusChanged(sender, e);
        }

        private SideModules FilterSideModules(SideModules activeModules, SideModules defaultModule)
        {
            // Members and empty sets pass through unchanged.
            if (IsMember || activeModules == default(SideModules))
            {
                return activeModules;
            }

            List<SideModules> active = Enum.GetValues(typeof(SideModules)).Cast<SideModules>()
                .Where(x => activeModules.HasFlag(x)).ToList();
            // The comparer's display order decides which modules survive trimming.
            active.Sort(new DisplayOrderComparer<SideModules>());

            // Example: for a nonmember with active set A|B|C|D, default B and display order A, C,
            // D, the result is B|A|C; the default is added even if it was not in the set, and a
            // zero default leaves only two modules.
            return active
                .Where(x => x != defaultModule)
                .Take(NonmemberMfmsMax - 1)
                .Aggregate(defaultModule, (current, next) => current | next);
        }

        private void OnActiveLeftChanged()
        {
            // The explicit zero check is needed because HasFlag of a zero default is always true;
            // if the set is empty, FirstOrDefault gives default(SideModules).
            if (!ActiveLeft.HasFlag(DefaultLeft) || DefaultLeft == default(SideModules))
            {
                DefaultLeft = Enum.GetValues(typeof(SideModules)).Cast<SideModules>()
                    .FirstOrDefault(x => ActiveLeft.HasFlag(x));
            }
            NotifyPropertyChanged(nameof(CanAddToActiveLeft));
            NotifyPropertyChanged(nameof(ActiveLeft));
        }

        private void OnActiveLeftChanging(ref SideModules value)
        {
            if ((ActiveLeft ^ value) == default(SideModules))
            {
                value = default(SideModules);
            }
        }

        private void OnActiveRightChanged()
        {
            if (!ActiveRight.HasFlag(DefaultRight) || DefaultRight == default(SideModules))
            {
                DefaultRight = Enum.GetValues(typeof(SideModules)).Cast<SideModules>()
                    .FirstOrDefault(x => ActiveRight.HasFlag(x));
            }
            NotifyPropertyChanged(nameof(CanAddToActiveRight));
            NotifyPropertyChanged(nameof(ActiveRight));
        }

        private void OnActiveRightChanging(ref SideModules value)
        {
            if ((ActiveRight ^ value) == default(SideModules))
            {
                value = default(SideModules);
            }
        }
    }
}
