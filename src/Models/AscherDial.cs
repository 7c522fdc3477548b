/*
 * Holds twelve editable text labels for the positions of a dial and tells listeners, such as a
 * data-bound UI, whenever one of them changes. Each label lives in its own backing field and is
 * exposed through a property. Each setter stores a new value and raises PropertyChanged with that
 * property's name, and does nothing when the value is equal. A dial starts either empty, with
 * every label null, or filled with one of two fixed sets of default labels chosen by a left or
 * right flag.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TalvaZo.Plugin.Models
{
    /// <summary>
    /// Represents the 12 position labels on an Ascher dial control
    /// </summary>
    internal class AscherDial : INotifyPropertyChanged
    {
        /// <summary>
        /// One backing field per position; Position1 through Position12 read and write these
        /// directly, and they stay null until a constructor or setter assigns them.
        /// </summary>
        private string _position1;
        private string _position2;
        private string _position3;
        private string _position4;
        private string _position5;
        private string _position6;
        private string _position7;
        private string _position8;
        private string _position9;
        private string _position10;
        private string _position11;
        private string _position12;

        /// <summary>
        /// Leaves all twelve labels null, so a caller must set each position afterwards; reading a
        /// label before that returns null.
        /// </summary>
        public AscherDial()
        {
        }

        /// <summary>
        /// Creates a dial with default labels for all positions
        /// </summary>
        /// <param name="isLeft">If true, creates a left dial; if false, creates a right dial</param>
        public AscherDial(bool isLeft)
        {
            // The constructor writes the fields rather than the properties, so building a default
            // dial raises no PropertyChanged events.
            if (isLeft)
            {
                // Default labels for Left Dial
                _position1 = "BIAS";
                _position2 = "TC";
                _position3 = "TC2";
                _position4 = "ABS";
                _position5 = "MAP";
                _position6 = "MGUK";
                _position7 = "DPLY";
                _position8 = "F ARB";
                _position9 = "R ARB";
                _position10 = "ENTR";
                _position11 = "MID";
                _position12 = "EXIT";
            }
            else
            {
                // Default labels for Right Dial
                _position1 = "DISP";
                _position2 = "FAN";
                _position3 = "SHKR";
                _position4 = "PAGE";
                _position5 = "GAME VOL";
                _position6 = "SPOT VOL";
                _position7 = "CHAT VOL";
                _position8 = "BBOX";
                _position9 = "CAM";
                _position10 = "PIT 5|6";
                _position11 = "PIT 3|4";
                _position12 = "PIT 1|2";
            }
        }

        /// <summary>
        /// Every position property follows this shape: the getter returns the field, and the setter
        /// notifies only on an actual change.
        /// </summary>
        public string Position1
        {
            get => _position1;
            set
            {
                // String != compares contents, so assigning "ABS" over an equal "ABS" is a no-op
                // with no event; null over null is also skipped, while any non-null value over
                // null counts as a change.
                if (_position1 != value)
                {
                    _position1 = value;
                    // Called with no argument so CallerMemberName fills in "Position1"; listeners
                    // receive the exact property name they bound to.
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position2
        {
            get => _position2;
            set
            {
                if (_position2 != value)
                {
                    _position2 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position3
        {
            get => _position3;
            set
            {
                if (_position3 != value)
                {
                    _position3 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position4
        {
            get => _position4;
            set
            {
                if (_position4 != value)
                {
                    _position4 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position5
        {
            get => _position5;
            set
            {
                if (_position5 != value)
                {
                    _position5 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position6
        {
            get => _position6;
            set
            {
                if (_position6 != value)
                {
                    _position6 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position7
        {
            get => _position7;
            set
            {
                if (_position7 != value)
                {
                    _position7 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position8
        {
            get => _position8;
            set
            {
                if (_position8 != value)
                {
                    _position8 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position9
        {
            get => _position9;
            set
            {
                if (_position9 != value)
                {
                    _position9 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position10
        {
            get => _position10;
            set
            {
                if (_position10 != value)
                {
                    _position10 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Position11
        {
            get => _position11;
            set
            {
                if (_position11 != value)
                {
                    _position11 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Last position; as with the others, renaming a property changes the name sent in its
        /// event with no further edits, because the name comes from CallerMemberName.
        /// </summary>
        public string Position12
        {
            get => _position12;
            set
            {
                if (_position12 != value)
                {
                    _position12 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Null until someone subscribes; raised after the field has been updated, so a handler
        /// reading the property sees the new label.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Builds the event arguments from the calling member's name, which the compiler supplies
        /// through CallerMemberName when a setter calls this with no argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional call skips raising when there are no subscribers, so setting a
            // label on an unobserved dial is just a field write.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
