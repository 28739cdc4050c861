using System;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VELDATIX.VirtualKeyboard
{
    #region RegularKey

    /// <summary>
    /// Represents a button, which represents a regular unicode key.
    /// </summary>
    public sealed class RegularKey : Key
    {

        #region  Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RegularKey() : base()
        {
            // Repetition starts at 1 so a new key sends its character once.
            this.repetition = 1;
            Width = 40;
            Height = 40;
        }

        /// <summary>
        /// Initializes a instance with a <paramref name="virtualKey"/>.
        /// </summary>
        /// <param name="virtualKey">The virtual key-id assosiated with this key-instance.</param>
        public RegularKey(Int32 virtualKey)
            : this()
        {
            VirtualKey = virtualKey;
        }

        #endregion

        #region Overwritten Methods

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Sends a unicode char to the target application.
        /// </summary>
        /// <param name="canUnlockSpecialKey">Whether locked special keys are released afterwards.</param>
        public override void Send(Boolean canUnlockSpecialKey)
        {
            // A Repetition of zero or less sends nothing, but locks may still be released below.
            for (int i = 0; i < this.Repetition; i++)
            {
                // Every repetition carries this key's own lock flags; the cast keeps only the low
                // byte of the virtual key, so 300 is sent as 44.
                KeyboardInterop.Win32Call.Keyboard(this.shiftLock, this.controlLock, this.altLock, this.altGrLock, (byte)this.virtualKey);
            }
            if (canUnlockSpecialKey)
            {
                KeyboardInterop.Win32Call.ReleaseLock();
            }
        }

        /// <summary>
        /// Implements a copy method of <see cref="Key"/>.
        /// </summary>
        /// <returns>Object to copy</returns>
        public override object Clone()
        {
            RegularKey key = new RegularKey(this.virtualKey);
            // The constructor has already read the key texts; the lock flags and Repetition are
            // copied after the shared base state.
            Copy(key);
            key.AltGrLock = this.altGrLock;
            key.AltLock = this.altLock;
            key.ControlLock = this.controlLock;
            key.Repetition = this.repetition;
            key.ShiftLock = this.shiftLock;
            return key;

        }

        /// <summary>
        /// Reads the texts of the virtual key and picks the one for the current lock state.
        /// </summary>
        internal override void UpdateKey()
        {
            Records.StringSet texts = KeyboardInterop.Win32Call.GetVirtualKeyInfo((byte)this.virtualKey);
            UpperCase = texts.UpperCase;
            LowerCase = texts.LowerCase;
            AlterCase = texts.AlterCase;
            CapitalCase = texts.CapitalCase;

            // Order matters: AltGr without Shift gives the AltGr text, Shift without AltGr gives
            // the upper text, and Shift together with AltGr falls through to the upper-cased
            // AltGr text.
            if (!VirtualKeyboard.ShiftLocked && VirtualKeyboard.AltGrLocked)
            {
                CurrentCase = AlterCase;
                return;
            }
            if (VirtualKeyboard.ShiftLocked && !VirtualKeyboard.AltGrLocked)
            {
                CurrentCase = UpperCase;
                return;
            }
            if (VirtualKeyboard.AltGrLocked)
            {
                CurrentCase = AlterCase.ToUpper();
                return;
            }
            // Caps Lock is only looked at when neither Shift nor AltGr is locked.
            if (VirtualKeyboard.CapsLocked)
            {
                CurrentCase = CapitalCase;
                return;
            }
            CurrentCase = LowerCase;
        }

        #endregion

        #region Properties


        /// <summary>
        /// Gets the lower case text of this key.
        /// </summary>
        [XmlIgnore]
        public String LowerCase
        {
            get { return this.lowerCase; }
            private set { this.lowerCase = value; RaisePropertyChanged("LowerCase"); }
        }

        /// <summary>
        /// Gets the upper case text of this key.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public String UpperCase
        {
            get { return this.upperCase; }
            private set { this.upperCase = value; RaisePropertyChanged("UpperCase"); }
        }

        /// <summary>
        /// Gets the alt gr text of this key.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public String AlterCase
        {
            get { return this.alterCase; }
            private set { this.alterCase = value; RaisePropertyChanged("AlterCase"); }
        }

        /// <summary>
        /// Gets the caps lock text of this key.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public String CapitalCase
        {
            get { return this.capitalCase; }
            private set { this.capitalCase = value; RaisePropertyChanged("CapitalCase"); }
        }

        /// <summary>
        /// Gets/Sets a value indicating whether <see cref="Key"/> is locked as alted key.
        /// </summary>
        public Boolean AltLock
        {
            get { return this.altLock; }
            set { this.altLock = value; RaisePropertyChanged("AltLock"); }
        }

        /// <summary>
        /// Gets/Sets a value indicating whether <see cref="Key"/> is locked as shifted key.
        /// </summary>
        public Boolean ShiftLock
        {
            get { return this.shiftLock; }
            set {this.shiftLock = value; RaisePropertyChanged("ShiftLock");}
        }

        /// <summary>
        /// Gets/Sets a value indicating whether <see cref="Key"/> is locked as alt gr key.
        /// </summary>
        public Boolean AltGrLock
        {
            get { return this.altGrLock; }
            set { this.altGrLock = value; RaisePropertyChanged("AltGrLock");}
        }

        /// <summary>
        /// Gets/Sets a value indicating whether <see cref="Key"/> is locked as controled key.
        /// </summary>
        public Boolean ControlLock
        {
            get { return this.controlLock; }
            set {this.controlLock = value; RaisePropertyChanged("ControlLock");}
        }

        /// <summary>
        /// Gets/Sets a value indicating what virtual-key this button represents.
        /// </summary>
        public Int32 VirtualKey
        {
            get { return this.virtualKey; }
            // Setting the key re-reads its texts at once, so the case properties always match the
            // current virtual key.
            set { this.virtualKey = value; RaisePropertyChanged("VirtualKey"); UpdateKey(); }
        }


        /// <summary>
        /// Gets/Sets how many times the virtual key is sent.
        /// </summary>
        public Int32 Repetition
        {
            get { return this.repetition; }
            set { this.repetition = value; RaisePropertyChanged("Repetition"); }
        }

        /// <summary>
        /// Gets the text of this key for the current lock state.
        /// </summary>
        [XmlIgnore]
        public String CurrentCase
        {
            get { return this.currentCase; }
            private set { this.currentCase = value; RaisePropertyChanged("CurrentCase"); }
        }



        #endregion

        #region Fields

        Int32 virtualKey;
        Int32 repetition;
        private String lowerCase;
        private String upperCase;
        private String alterCase;
        private String capitalCase;
        String currentCase;
        private Boolean shiftLock;
        private Boolean altLock;
        Boolean altGrLock;
        private Boolean controlLock;
        #endregion


    }

    #endregion

    #region SpecialKey

    /// <summary>
    /// Represent a button, which represents a special key's.
    /// </summary>
    public sealed class SpecialKey : Key
    {

        #region  Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SpecialKey()
            : base()
        {

        }

        /// <summary>
        /// Initializes an instance with a <paramref name="virtualKey"/>.
        /// </summary>
        /// <param name="virtualKey">The virtual key-id assosiated with this key-instance.</param>
        public SpecialKey(Int32 virtualKey)
            : this()
        {
            VirtualKey = virtualKey;

        }

        /// <summary>
        /// Initializes an instance with a <paramref name="virtualKey"/>.
        /// </summary>
        /// <param name="virtualKey">The virtual key-id assosiated with this key-instance.</param>
        /// <param name="content">The user-defined content.</param>
        public SpecialKey(Int32 virtualKey, object content)
            : this(virtualKey)
        {
            Content = content;

        }
        #endregion

        #region Overwritten Methods

        public override bool Equals(object obj)
        {
            SpecialKey other = obj as SpecialKey;

            if (other == null)
            {
                return false;
            }

            return this.virtualKey == other.virtualKey;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal override void UpdateKey()
        {
            base.UpdateKey();
            // The lock state is read from the system here, not taken from this object.
            this.IsLocked = KeyboardInterop.Win32Call.IsLocked((byte)this.virtualKey);
            // Runs on every UpdateKey, so for virtual key 0 it replaces any content given to the
            // constructor.
            if (VirtualKey == 0)
            {
                Content = KeyboardInterop.Win32Call.GetLanguageName();
            }

        }

        /// <summary>
        /// Sends a virtual keycode to the target application.
        /// </summary>
        public override void Send(Boolean canUnlockSpecialKey)
        {
            KeyboardInterop.Win32Call.SimpleKeyboard((byte)this.virtualKey);
            // Read after sending, so the state shown includes the toggle this send just caused.
            this.IsLocked = KeyboardInterop.Win32Call.IsLocked((byte)virtualKey);

            // Equals compares only virtual key ids and only matches another SpecialKey, so any
            // SpecialKey with the same id as Shift, Alt, AltGr or Ctrl stays held for the next
            // key.
            if (Equals(Key.Shift) || Equals(Key.Alt) || Equals(Key.AltGr) || Equals(Key.Ctrl))
            {
                return;
            }

            if (canUnlockSpecialKey)
            {
                KeyboardInterop.Win32Call.ReleaseLock();
            }
        }


        /// <summary>
        /// Implements a copy method of <see cref="Key"/>.
        /// </summary>
        /// <returns>Object to copy</returns>
        public override object Clone()
        {
            SpecialKey key = new SpecialKey(this.virtualKey, this.Content);
            Copy(key);

            return key;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Specifies a virtual key-id assosiated with this key-instance.
        /// </summary>
        public Int32 VirtualKey
        {
            get { return this.virtualKey; }
            // Unlike RegularKey, setting the key does not refresh the lock state; that happens
            // only in UpdateKey or Send.
            set { this.virtualKey = value; RaisePropertyChanged("VirtualKey"); }
        }
        #endregion

        #region Fields

        Int32 virtualKey;
        #endregion

    }

    #endregion


    #region NumPadKey

    /// <summary>
    /// Represent a button, which represents a numpad-key.
    /// </summary>
    public sealed class NumPadKey : Key
    {

        Int32 virtualKey;
        private String numCase;

        /// <summary>
        /// Specifies a virtual key-id assosiated with this key-instance.
        /// </summary>
        public Int32 VirtualKey
        {
            get { return this.virtualKey; }
            set
            {
                this.virtualKey = value;

                RaisePropertyChanged("VirtualKey");

                // Read for every key, but only used when the id is none of the named navigation
                // keys below.
                Records.StringSet keyInfo = KeyboardInterop.Win32Call.GetVirtualKeyInfo((byte)this.virtualKey);

                // Navigation ids get a fixed name instead of the system text; 101 is shown as
                // "NumPadCenter".
                if (this.virtualKey.Equals(46))
                    this.NumCase = "Delete";
                else if (this.virtualKey.Equals(35))
                    this.NumCase = "End";
                else if (this.virtualKey.Equals(36))
                    this.NumCase = "Home";
                else if (this.virtualKey.Equals(45))
                    this.NumCase = "Insert";
                else if (this.virtualKey.Equals(40))
                    this.NumCase = "Down";
                else if (this.virtualKey.Equals(37))
                    this.NumCase = "Left";
                else if (this.virtualKey.Equals(39))
                    this.NumCase = "Right";
                else if (this.virtualKey.Equals(38))
                    this.NumCase = "Up";
                else if (this.virtualKey.Equals(34))
                    this.NumCase = "PageDown";
                else if (this.virtualKey.Equals(33))
                    this.NumCase = "PageUp";
                else if (this.virtualKey.Equals(101))
                    this.NumCase = "NumPadCenter";
                else
                    this.NumCase = keyInfo.UpperCase;
            }
        }

        /// <summary>
        /// Gets/Sets the text shown on this numpad key.
        /// </summary>
        public String NumCase
        {
            get { return this.numCase; }
            set { this.numCase = value; RaisePropertyChanged("NumCase"); }
        }

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public NumPadKey() : base()
        {
        }

        /// <summary>
        /// Initializes an instance with a <paramref name="virtualKey"/>.
        /// </summary>
        /// <param name="virtualKey">The virtual key-id assosiated with this key-instance.</param>
        public NumPadKey(Int32 virtualKey)
            : this()
        {
            VirtualKey = virtualKey;
        }

        /// <summary>
        /// Initializes an instance with a <paramref name="virtualKey"/>.
        /// </summary>
        /// <param name="virtualKey">The virtual key-id assosiated with this key-instance.</param>
        /// <param name="content">The user-defined content.</param>
        public NumPadKey(Int32 virtualKey, object content)
            : this(virtualKey)
        {
            Content = content;
        }
        #endregion

        #region Overwritten Methods


        public override bool Equals(object obj)
        {
            NumPadKey other = obj as NumPadKey;

            if (other == null)
            {
                return false;
            }

            return this.virtualKey == other.virtualKey;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// Sends a virtual keycode to the target application.
        /// </summary>
        public override void Send(Boolean canUnlockSpecialKey)
        {
            Byte id = (Byte)virtualKey;
            // While Num Lock is on, each navigation id is swapped for the matching id
            // below, e.g. the id named "End" (35) becomes 97; any other id, including 101, is sent
            // unchanged.
            if (KeyboardInterop.Win32Call.IsLocked(KeyboardInterop.Win32Call.VK_NUMLOCK))
            {
                if (virtualKey.Equals(46))
                    id = 110;
                else if (virtualKey.Equals(35))
                    id = 97;
                else if (virtualKey.Equals(36))
                    id = 103;
                else if (virtualKey.Equals(45))
                    id = 96;
                else if (virtualKey.Equals(40))
                    id = 98;
                else if (virtualKey.Equals(37))
                    id = 100;
                else if (virtualKey.Equals(39))
                    id = 102;
                else if (virtualKey.Equals(38))
                    id = 104;
                else if (virtualKey.Equals(34))
                    id = 99;
                else if (virtualKey.Equals(33))
                    id = 105;
            }


            // canUnlockSpecialKey is not used, so a numpad key never releases locked keys.
            KeyboardInterop.Win32Call.SimpleKeyboard(id);
        }

        /// <summary>
        /// Implements a copy method of <see cref="Key"/>.
        /// </summary>
        /// <returns>Object to copy</returns>
        public override object Clone()
        {
            // The constructor sets the virtual key and its label before Content and base state are
            // copied.
            NumPadKey key = new NumPadKey(this.virtualKey, this.Content);
            Copy(key);

            return key;
        }


        #endregion
    }

    #endregion


    #region ExtendedKey

    /// <summary>
    /// Represent a button, which is container of a list of <see cref="Key"/> instances.
    /// </summary>
    public sealed class ExtendedKey : Key
    {

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ExtendedKey()
            : base()
        {

        }
        #endregion

        #region Overwritten Methods

        /// <summary>
        /// Sends every key contained in the <see cref="Keys"/> list.
        /// </summary>
        /// <param name="canUnlockSpecialKey">Whether locked special keys are released after each key.</param>
        public override void Send(Boolean canUnlockSpecialKey)
        {
            // Locks held before the macro are released first so they do not change its first key.
            KeyboardInterop.Win32Call.ReleaseLock();

            // Each inner key decides for itself whether to release locks afterwards; with an empty
            // list only the release above happens.
            foreach (Key key in Keys)
            {
                key.Send(canUnlockSpecialKey);
            }
        }

        /// <summary>
        /// Implements a copy method of <see cref="Key"/>.
        /// </summary>
        /// <returns>Object to copy</returns>
        public override object Clone()
        {
            ExtendedKey direct = new ExtendedKey();
            Copy(direct);

            // Assigning a new empty list resets Content to an empty string, and later Add calls do
            // not rebuild it.
            direct.Keys = new List<Key>();

            foreach (Key key in this.Keys)
            {
                // Inner keys are cloned so the copy can be changed without touching this macro's
                // keys.
                direct.Keys.Add(key.Clone() as Key);
            }

            // Restores the caption lost when the empty list was assigned above.
            direct.Content = Content;

            return direct;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Specifies the keys to send when ExtendedKey is clicked.
        /// </summary>
        public List<Key> Keys
        {
            get { return this.keys; }
            set
            {
                this.keys = value;
                RaisePropertyChanged("Keys");
                // The caption is the inner keys' contents joined in order, e.g. "a" and "b" give
                // "ab"; a null content adds nothing.
                StringBuilder sb = new StringBuilder();

                // Keys must not be set to null, as the loop reads the list; changes made to the
                // list later do not update Content.
                foreach (Key key in this.keys)
                {
                    sb.Append(key.Content);
                }

                this.Content = sb.ToString();
            }
        }
        #endregion

        #region Fields

        List<Key> keys;
        #endregion
    }

    #endregion
}
