/*
 * Defines a value converter, a template selector and a sample window around a virtual keyboard
 * control. The template selector chooses a DataTemplate by resource key for each keyboard key,
 * looking first in the element's own style, then in the resources reachable from the element, then
 * in the application's resources. The window's click handlers swap the keyboard's style dictionary
 * or layout, call ForceUpdateLayout so the change is shown, and give focus back to the text box.
 * The handlers also start the "show" and "hide" storyboards as the text box gains or loses focus,
 * as stand-alone mode changes, and when the keyboard reports Enter.
 */
using System;
using System.Windows;
using System.Xaml;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Collections.Generic;
using VELDATIX.Shared;

namespace VELDATIX.VirtualKeyboard.Samples.VS2010.CS
{
    /// <summary>
    /// One-way converter that returns the upper-case text of a value.
    /// </summary>
    public class ToUpperCaseConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, or a value whose ToString is empty, gives string.Empty rather than null. Any
            // other value uses the parameterless ToUpper, which follows the current culture and
            // not the culture argument: 5 becomes "5" and "abc" becomes "ABC".
            if (!(value == null || String.IsNullOrEmpty(value.ToString())))
                return value.ToString().ToUpper();
            else return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
	
	/// <summary>
	/// Lets keys that look different, such as Shift, Enter and the arrows, have their own
	/// templates. All other keys share one default template.
	/// </summary>
	public class KeyDataTemplateSelector : DataTemplateSelector
	{
	    public override System.Windows.DataTemplate SelectTemplate(object item, DependencyObject container)
	    {
	      // Items that are not a Key fall through to the base selector, which picks no special
	      // template.
	      Key k = item as Key;
	      if (k != null)
	      {
	          return GetSpecialTemplate(container, k);
	      }
	      return base.SelectTemplate(item, container);
	    }

	    /// <summary>
	    /// Compares the key with each special key in turn and returns on the first match. A key
	    /// that matches none of them gets "dt_Def". If no resource has the chosen name, the result
	    /// is null, because FindTemplate returns null in that case.
	    /// </summary>
	    private System.Windows.DataTemplate GetSpecialTemplate(DependencyObject container, Key k)
	    {
	      if (k.Equals(Key.SHIFT))
            return FindTemplate("dt_SHIFT", container as FrameworkElement);

          if (k.Equals(Key.TAB))
	      {
	        return FindTemplate("dt_TAB", container as FrameworkElement);
	      }

	      if (k.Equals(Key.CAPSLOCK))
	      {
	            return FindTemplate("dt_CAPS", container as FrameworkElement);
	      }
	      if (k.Equals(Key.CONTEXT))
	      {
	            return FindTemplate("dt_CONTEXT", container as FrameworkElement);
	      }

	      if (k.Equals(Key.ENTER))
	      {
	            return FindTemplate("dt_ENTER", container as FrameworkElement);
	      }

	      if (k.Equals(Key.BACKSPACE))
	      {
	        return FindTemplate("dt_BACKSPACE", container as FrameworkElement);
	      }
	      if (k.Equals(Key.KEYLEFT))
	      {
	        return FindTemplate("dt_KEYLEFT", container as FrameworkElement);
	      }
	        if (k.Equals(Key.KEYRIGHT))
	        {
	            return FindTemplate("dt_KEYRIGHT", container as FrameworkElement);
	        }
	      if (k.Equals(Key.KEYUP))
	      {
	            return FindTemplate("dt_KEYUP", container as FrameworkElement);
	      }
	      if (k.Equals(Key.KEYDOWN))
	      {
	            return FindTemplate("dt_KEYDOWN", container as FrameworkElement);
	      }

	        if (k.Equals(Key.NUMLOCK))
	        {
	            return FindTemplate("dt_NUM", container as FrameworkElement);
	        }
	      if (k.Equals(Key.NUM_KEYLEFT))
	      {
	            return FindTemplate("dt_NUM_LEFT", container as FrameworkElement);
	      }
	      if (k.Equals(Key.NUM_KEYRIGHT))
	      {
	            return FindTemplate("dt_NUM_RIGHT", container as FrameworkElement);
	      }
	      if (k.Equals(Key.NUM_KEYUP))
	      {
	            return FindTemplate("dt_NUM_UP", container as FrameworkElement);
	      }
	      if (k.Equals(Key.NUM_KEYDOWN))
	      {
	            return FindTemplate("dt_NUM_DOWN", container as FrameworkElement);
	      }
	      return FindTemplate("dt_Def", container as FrameworkElement); // not recognized
	    }

	    /// <summary>
	    /// Searches three places and stops at the first DataTemplate it finds. A resource that has
	    /// the key but is not a DataTemplate is skipped in the first two places. In the third place
	    /// it gives null.
	    /// </summary>
	    private DataTemplate FindTemplate(string key, FrameworkElement container)
	    {
	        if (container != null)
	        {
	            // Templates in the container's own style come first, so a style can override
	            // same-named templates defined elsewhere.
	            if (container.Style != null)
	            {
	                DataTemplate tem = container.Style.Resources[key] as DataTemplate;
	                if (tem != null)
	                {
	                    return tem;
	                }
	            }
	            // TryFindResource also searches the resources of ancestor elements, not only the
	            // container's own.
	            DataTemplate dtem = container.TryFindResource(key) as DataTemplate;
	            if (dtem != null)
	            {
	                return dtem;
	            }
	        }
	        // This last check runs even when container is null, for example when the container
	        // passed in is not a FrameworkElement.
	        if (Application.Current.Resources.Contains(key))
	        {
	            return Application.Current.Resources[key] as DataTemplate;
	        }
	        return null;
	    }
	}

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : VELDATIX.Shared.SkinnedWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void customStyle_Click(object sender, RoutedEventArgs e)
        {
            // Each click merges another copy of the custom dictionary. defaultStyle_Click clears
            // all merged dictionaries at once.
            ResourceDictionary dico = new ResourceDictionary();
            dico.Source = new Uri("CustomVirtualKeyboardStyle.xaml",UriKind.Relative);
            Resources.MergedDictionaries.Add(dico);
            // Merging resources alone does not rebuild the keys already shown, so the keyboard is
            // told to lay itself out again.
            virtualKeyboard.ForceUpdateLayout();
            // Clicking the button takes focus away from the text box. Focusing the text box again
            // lets typing continue and brings text_GotFocus back into play.
            text.Focus();
        }

        private void customLayout_Click(object sender, RoutedEventArgs e)
        {
            // Loads the layout from an XML resource embedded in this assembly and makes it the
            // keyboard's layout.
            virtualKeyboard.DefaultLayout =
                Serializer.Load( this.GetType().Assembly.GetManifestResourceStream("VELDATIX.VirtualKeyboard.Samples.VS2008.CS.CustomLayout.xml"));
            virtualKeyboard.ForceUpdateLayout();
            text.Focus();
        }

        private void defaultStyle_Click(object sender, RoutedEventArgs e)
        {
            // Removes every merged dictionary, not only the one added by customStyle_Click, so the
            // keyboard falls back to its default style.
            Resources.MergedDictionaries.Clear();
            virtualKeyboard.ForceUpdateLayout();
            text.Focus();
        }

        private void defaultLayout_Click(object sender, RoutedEventArgs e)
        {
            virtualKeyboard.DefaultLayout = KeyboardLayout.DefaultLayout();
            virtualKeyboard.ForceUpdateLayout();
            text.Focus();
        }

        private void extendedLayout_Click(object sender, RoutedEventArgs e)
        {
            virtualKeyboard.DefaultLayout = KeyboardLayout.ExtendedLayout();
            virtualKeyboard.ForceUpdateLayout();
            text.Focus();
        }

        private void standAlone_Checked(object sender, RoutedEventArgs e)
        {
            // With the text box collapsed, its focus events no longer drive the storyboards, so
            // the keyboard is shown directly.
            virtualKeyboard.IsStandAlone = true;
            TextLAyout.Visibility = Visibility.Collapsed;
            ((Storyboard)Resources["show"]).Begin();
        }

        private void standAlone_Unchecked(object sender, RoutedEventArgs e)
        {
            virtualKeyboard.IsStandAlone = false;
            TextLAyout.Visibility = Visibility.Visible;
            // Giving the text box focus again lets its focus handlers control showing and hiding
            // the keyboard.
            text.Focus();
        }

        private void text_GotFocus(object sender, RoutedEventArgs e)
        {
            ((Storyboard)Resources["show"]).Begin();
        }

        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            ((Storyboard)Resources["hide"]).Begin();
        }

        private void virtualKeyboard_KeyPressed(object sender, VeldatixKeyEventArgs e)
        {
            // Enter hides the keyboard even though the text box may still have focus.
            if (e.Key.Equals(Key.ENTER)) ((Storyboard)Resources["hide"]).Begin();
        }

        private void shiftedKey1_Click(object sender, RoutedEventArgs e)
        {
            // Sends the "1" key with ShiftLock set, so the keyboard sends a shifted 1 in one call.
            virtualKeyboard.SendKey(new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.D1)) {ShiftLock = true});
        }

        private void google_Click(object sender, RoutedEventArgs e)
        {
            // Sends one ExtendedKey made of eleven key entries. Some entries have ShiftLock set,
            // some use Repetition to repeat a key, and two use the raw code 190.
            virtualKeyboard.SendKey(new ExtendedKey()
                                        {
                                            Keys = new List<Key>()
                                                       {
                                                           new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.W))
                                                               {
                                                                   // Repetition sends this entry's key several times in
                                                                   // a row, here three times.
                                                                   Repetition = 3
                                                               },
                                                           new RegularKey(190),
                                                           new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.G))
                                                               {
                                                                   ShiftLock = true
                                                               },
                                                           new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.O))
                                                               {
                                                                   ShiftLock = true,
                                                                   Repetition = 2
                                                               },
                                                           new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.G))
                                                               {
                                                                   ShiftLock = true
                                                               },
                                                           new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.L))
                                                               {
                                                                   ShiftLock = true
                                                               },
                                                           new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.E))
                                                               {
                                                                   ShiftLock = true
                                                               },
                                                           new RegularKey(190),
                                                           new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.C)),
                                                           new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.O)),
                                                           new RegularKey(Key.GetVirtualKeyKode(System.Windows.Input.Key.M))
                                                       }
                                        });
        }
    }
}
