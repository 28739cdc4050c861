using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Xml.Serialization;

namespace VELDATIX.VirtualKeyboard
{
    #region Key

    /// <summary>
    /// Base of every key a <see cref="VirtualKeyboard"/> shows: its content, size and lock state.
    /// A layout of keys is read by <see cref="XmlSerializer"/>, so the subclasses are named here.
    /// </summary>
    [XmlInclude(typeof(RegularKey))]
    [XmlInclude(typeof(SpecialKey))]
    [XmlInclude(typeof(NumPadKey))]
    [XmlInclude(typeof(ExtendedKey))]
    public abstract class Key : INotifyPropertyChanged, ICloneable
    {
        #region Static Keys

        public static readonly SpecialKey SHIFT = new SpecialKey(16);
        public static readonly SpecialKey TAB = new SpecialKey(9);
        public static readonly SpecialKey CAPSLOCK = new SpecialKey(20);
        public static readonly SpecialKey CONTEXT = new SpecialKey(93);
        public static readonly SpecialKey ENTER = new SpecialKey(13);
        public static readonly SpecialKey BACKSPACE = new SpecialKey(8);
        public static readonly SpecialKey KEYLEFT = new SpecialKey(37);
        public static readonly SpecialKey KEYRIGHT = new SpecialKey(39);
        public static readonly SpecialKey KEYUP = new SpecialKey(38);
        public static readonly SpecialKey KEYDOWN = new SpecialKey(40);
        public static readonly SpecialKey NUMLOCK = new SpecialKey(144);

        public static readonly NumPadKey NUM_KEYLEFT = new NumPadKey(37);
        public static readonly NumPadKey NUM_KEYRIGHT = new NumPadKey(39);
        public static readonly NumPadKey NUM_KEYUP = new NumPadKey(38);
        public static readonly NumPadKey NUM_KEYDOWN = new NumPadKey(40);

        /// <summary>
        /// The modifier keys that <see cref="SpecialKey.Send"/> keeps held for the next key.
        /// </summary>
        public static readonly SpecialKey Shift = new SpecialKey(16);
        public static readonly SpecialKey Alt = new SpecialKey(18);
        public static readonly SpecialKey AltGr = new SpecialKey(165);
        public static readonly SpecialKey Ctrl = new SpecialKey(17);

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected Key()
        {
            Width = 40;
            Height = 40;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the Windows virtual key of a WPF <paramref name="key"/>.
        /// </summary>
        public static Int32 GetVirtualKeyKode(System.Windows.Input.Key key)
        {
            return KeyInterop.VirtualKeyFromKey(key);
        }

        /// <summary>
        /// Sends this key to the focused program.
        /// </summary>
        /// <param name="canUnlockSpecialKey">Whether locked special keys are released afterwards.</param>
        public abstract void Send(Boolean canUnlockSpecialKey);

        /// <summary>
        /// Returns a copy of this key.
        /// </summary>
        public abstract object Clone();

        /// <summary>
        /// Refreshes what this key shows from the keyboard's current state.
        /// </summary>
        internal virtual void UpdateKey()
        {
        }

        /// <summary>
        /// Copies the state every key shares into <paramref name="key"/>.
        /// </summary>
        protected void Copy(Key key)
        {
            key.Content = Content;
            key.Width = Width;
            key.Height = Height;
        }

        protected void RaisePropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets/Sets what the key shows where it has no text of its own.
        /// </summary>
        public Object Content
        {
            get { return this.content; }
            set { this.content = value; RaisePropertyChanged("Content"); }
        }

        /// <summary>
        /// Gets/Sets the width of the key's button.
        /// </summary>
        public Double Width
        {
            get { return this.width; }
            set { this.width = value; RaisePropertyChanged("Width"); }
        }

        /// <summary>
        /// Gets/Sets the height of the key's button.
        /// </summary>
        public Double Height
        {
            get { return this.height; }
            set { this.height = value; RaisePropertyChanged("Height"); }
        }

        /// <summary>
        /// Gets/Sets whether the key is held or toggled on.
        /// </summary>
        [XmlIgnore]
        public Boolean IsLocked
        {
            get { return this.isLocked; }
            set { this.isLocked = value; RaisePropertyChanged("IsLocked"); }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Fields

        private Object content;
        private Double width;
        private Double height;
        private Boolean isLocked;

        #endregion
    }

    #endregion
}
