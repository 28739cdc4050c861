using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VELDATIX.VirtualKeyboard
{
    /// <summary>
    /// The keys a <see cref="VirtualKeyboard"/> shows, row by row.
    /// </summary>
    public class KeyboardLayout
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public KeyboardLayout()
        {
            // Rows starts empty so the layout builders can add to it, and XmlSerializer can create
            // a layout through this parameterless constructor.
            Rows = new List<List<Key>>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the main block of a PC keyboard.
        /// </summary>
        public static KeyboardLayout DefaultLayout()
        {
            KeyboardLayout layout = new KeyboardLayout();
            // Rows are added top to bottom. ExtendedLayout appends to them by index, so this
            // method must keep exactly these five rows in this order.
            layout.Rows.Add(RegularKeys(192, 49, 50, 51, 52, 53, 54, 55, 56, 57, 48, 189, 187));
            // Keys in a row are listed left to right, so Backspace ends the top row.
            layout.Rows[0].Add(new SpecialKey(8, "Backspace") { Width = 80 });

            layout.Rows.Add(new List<Key> { new SpecialKey(9, "Tab") { Width = 60 } });
            layout.Rows[1].AddRange(RegularKeys(81, 87, 69, 82, 84, 89, 85, 73, 79, 80, 219, 221, 220));

            layout.Rows.Add(new List<Key> { new SpecialKey(20, "Caps Lock") { Width = 70 } });
            layout.Rows[2].AddRange(RegularKeys(65, 83, 68, 70, 71, 72, 74, 75, 76, 186, 222));
            layout.Rows[2].Add(new SpecialKey(13, "Enter") { Width = 70 });

            layout.Rows.Add(new List<Key> { new SpecialKey(16, "Shift") { Width = 90 } });
            layout.Rows[3].AddRange(RegularKeys(90, 88, 67, 86, 66, 78, 77, 188, 190, 191));
            // Only some keys set a Width; the rest keep the width Key gives them.
            layout.Rows[3].Add(new SpecialKey(38, "Up"));

            layout.Rows.Add(new List<Key>
            {
                new SpecialKey(17, "Ctrl") { Width = 60 },
                new SpecialKey(18, "Alt") { Width = 50 },
                new RegularKey(32) { Width = 240 },
                new SpecialKey(165, "AltGr") { Width = 50 },
                new SpecialKey(93, "Menu") { Width = 50 },
                new SpecialKey(37, "Left"),
                new SpecialKey(40, "Down"),
                new SpecialKey(39, "Right")
            });
            return layout;
        }

        /// <summary>
        /// Returns the main block of a PC keyboard with the numeric keypad beside it.
        /// </summary>
        public static KeyboardLayout ExtendedLayout()
        {
            // The keypad is appended to the end of each main row by index, so it sits to the right
            // of the main block.
            KeyboardLayout layout = DefaultLayout();
            layout.Rows[0].Add(new SpecialKey(144, "Num"));
            layout.Rows[0].AddRange(NumPadKeys(111, 106, 109));
            layout.Rows[1].AddRange(NumPadKeys(36, 38, 33, 107));
            layout.Rows[2].AddRange(NumPadKeys(37, 101, 39));
            layout.Rows[3].AddRange(NumPadKeys(35, 40, 34));
            // A second key with code 13 and the label Enter, so two keys in the layout share one
            // code.
            layout.Rows[3].Add(new SpecialKey(13, "Enter"));
            layout.Rows[4].Add(new NumPadKey(45) { Width = 80 });
            layout.Rows[4].Add(new NumPadKey(46));
            return layout;
        }

        /// <summary>
        /// Creates one RegularKey per code, in the order given. No codes give an empty list.
        /// </summary>
        private static List<Key> RegularKeys(params Int32[] virtualKeys)
        {
            List<Key> keys = new List<Key>();
            foreach (Int32 virtualKey in virtualKeys)
            {
                keys.Add(new RegularKey(virtualKey));
            }
            return keys;
        }

        /// <summary>
        /// Same as RegularKeys but creates NumPadKey, so keypad keys can use the same codes as
        /// main-block keys.
        /// </summary>
        private static List<Key> NumPadKeys(params Int32[] virtualKeys)
        {
            List<Key> keys = new List<Key>();
            foreach (Int32 virtualKey in virtualKeys)
            {
                keys.Add(new NumPadKey(virtualKey));
            }
            return keys;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets/Sets the rows of keys, top row first.
        /// </summary>
        [XmlArrayItem("Row")]
        public List<List<Key>> Rows { get; set; }

        #endregion
    }
}
