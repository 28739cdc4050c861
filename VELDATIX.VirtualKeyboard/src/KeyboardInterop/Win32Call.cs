using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Records;

namespace KeyboardInterop
{
	/// <summary>
	/// The keyboard's user32 interop: sends keys to the focused program and reads the keyboard
	/// state and layout.
	/// </summary>
	internal static class Win32Call
	{
		internal const Byte VK_SHIFT = 16;
		private const Byte VK_CONTROL = 17;
		private const Byte VK_MENU = 18;
		internal const Byte VK_CAPITAL = 20;
		internal const Byte VK_NUMLOCK = 144;
		private const Byte VK_SCROLL = 145;
		internal const Byte VK_RMENU = 165;

		private const UInt32 KEYEVENTF_EXTENDEDKEY = 1;
		private const UInt32 KEYEVENTF_KEYUP = 2;
		private const Int32 GWL_EXSTYLE = -20;
		private const Int32 WS_EX_NOACTIVATE = 0x08000000;
		// ToUnicodeEx flag: translate without changing the keyboard state (dead keys included).
		private const UInt32 TOUNICODE_KEEPSTATE = 4;

		/// <summary>
		/// The modifiers a key can leave held: Shift, Ctrl, Alt and AltGr.
		/// </summary>
		private static readonly Byte[] Modifiers = { VK_SHIFT, VK_CONTROL, VK_MENU, VK_RMENU };

		#region Native

		[DllImport("user32.dll")]
		private static extern void keybd_event(Byte bVk, Byte bScan, UInt32 dwFlags, UIntPtr dwExtraInfo);

		[DllImport("user32.dll")]
		private static extern Int16 GetKeyState(Int32 nVirtKey);

		[DllImport("user32.dll")]
		private static extern Int16 GetAsyncKeyState(Int32 vKey);

		[DllImport("user32.dll")]
		private static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		private static extern UInt32 GetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId);

		[DllImport("user32.dll")]
		private static extern IntPtr GetKeyboardLayout(UInt32 idThread);

		[DllImport("user32.dll")]
		private static extern UInt32 MapVirtualKeyEx(UInt32 uCode, UInt32 uMapType, IntPtr dwhkl);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern Int32 ToUnicodeEx(UInt32 wVirtKey, UInt32 wScanCode, Byte[] lpKeyState, [Out] Char[] pwszBuff, Int32 cchBuff, UInt32 wFlags, IntPtr dwhkl);

		[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		private static extern Int32 GetWindowLong(IntPtr hWnd, Int32 nIndex);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		private static extern Int32 SetWindowLong(IntPtr hWnd, Int32 nIndex, Int32 dwNewLong);

		#endregion

		/// <summary>
		/// Sends <paramref name="vk"/> once with the given modifiers held; a modifier that is
		/// already held stays held.
		/// </summary>
		internal static void Keyboard(Boolean shift, Boolean control, Boolean alt, Boolean altGr, Byte vk)
		{
			Boolean[] wanted = { shift, control, alt, altGr };
			Boolean[] pressed = new Boolean[Modifiers.Length];
			for (Int32 i = 0; i < Modifiers.Length; i++)
			{
				if (wanted[i] && !IsLocked(Modifiers[i]))
				{
					KeyDown(Modifiers[i]);
					pressed[i] = true;
				}
			}
			KeyDown(vk);
			KeyUp(vk);
			for (Int32 i = Modifiers.Length - 1; i >= 0; i--)
			{
				if (pressed[i])
				{
					KeyUp(Modifiers[i]);
				}
			}
		}

		/// <summary>
		/// Sends one key. A modifier is pressed and left held, or released when already held.
		/// </summary>
		internal static void SimpleKeyboard(Byte vk)
		{
			if (Array.IndexOf(Modifiers, vk) >= 0)
			{
				if (IsLocked(vk))
					KeyUp(vk);
				else
					KeyDown(vk);
				return;
			}
			KeyDown(vk);
			KeyUp(vk);
		}

		/// <summary>
		/// Releases every held modifier.
		/// </summary>
		internal static void ReleaseLock()
		{
			foreach (Byte modifier in Modifiers)
			{
				if (IsLocked(modifier))
				{
					KeyUp(modifier);
				}
			}
		}

		/// <summary>
		/// Returns the toggle state of Caps, Num and Scroll Lock, and the held state of any other
		/// key.
		/// </summary>
		internal static Boolean IsLocked(Byte vk)
		{
			if (vk == VK_CAPITAL || vk == VK_NUMLOCK || vk == VK_SCROLL)
			{
				return (GetKeyState(vk) & 1) != 0;
			}
			return (GetAsyncKeyState(vk) & 0x8000) != 0;
		}

		/// <summary>
		/// Returns the texts of <paramref name="vk"/> in the current keyboard layout: with Shift,
		/// plain, with AltGr and with Caps Lock; an empty string where the key gives none.
		/// </summary>
		internal static StringSet GetVirtualKeyInfo(Byte vk)
		{
			IntPtr layout = CurrentLayout();
			StringSet texts = new StringSet();
			texts.UpperCase = KeyText(vk, layout, VK_SHIFT);
			texts.LowerCase = KeyText(vk, layout);
			texts.AlterCase = KeyText(vk, layout, VK_CONTROL, VK_MENU);
			texts.CapitalCase = KeyText(vk, layout, VK_CAPITAL);
			return texts;
		}

		/// <summary>
		/// Returns the short name of the current input language, e.g. "EN".
		/// </summary>
		internal static String GetLanguageName()
		{
			// The low word of a keyboard layout handle is its language id.
			Int32 languageId = (Int32)(CurrentLayout().ToInt64() & 0xFFFF);
			try
			{
				return new CultureInfo(languageId).TwoLetterISOLanguageName.ToUpperInvariant();
			}
			catch (ArgumentException)
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Lets the window <paramref name="hwnd"/> take activation when clicked, or not.
		/// </summary>
		internal static void SetNoActivate(IntPtr hwnd, Boolean noActivate)
		{
			Int32 style = GetWindowLong(hwnd, GWL_EXSTYLE);
			style = noActivate ? style | WS_EX_NOACTIVATE : style & ~WS_EX_NOACTIVATE;
			SetWindowLong(hwnd, GWL_EXSTYLE, style);
		}

		private static IntPtr CurrentLayout()
		{
			return GetKeyboardLayout(GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero));
		}

		/// <summary>
		/// Translates <paramref name="vk"/> with the given keys down (Caps Lock toggled on).
		/// </summary>
		private static String KeyText(Byte vk, IntPtr layout, params Byte[] keysDown)
		{
			Byte[] state = new Byte[256];
			foreach (Byte key in keysDown)
			{
				state[key] = key == VK_CAPITAL ? (Byte)1 : (Byte)0x80;
			}
			Char[] text = new Char[8];
			UInt32 scanCode = MapVirtualKeyEx(vk, 0, layout);
			Int32 count = ToUnicodeEx(vk, scanCode, state, text, text.Length, TOUNICODE_KEEPSTATE, layout);
			// A negative count is a dead key, whose one character is in the buffer.
			if (count < 0)
				count = 1;
			return new String(text, 0, Math.Min(count, text.Length));
		}

		private static void KeyDown(Byte vk)
		{
			keybd_event(vk, 0, ExtendedFlag(vk), UIntPtr.Zero);
		}

		private static void KeyUp(Byte vk)
		{
			keybd_event(vk, 0, ExtendedFlag(vk) | KEYEVENTF_KEYUP, UIntPtr.Zero);
		}

		/// <summary>
		/// Keys of the extended set (navigation, arrows, right Alt, context menu, Num Lock and the
		/// keypad's divide) are sent with the extended flag.
		/// </summary>
		private static UInt32 ExtendedFlag(Byte vk)
		{
			Boolean extended = (vk >= 33 && vk <= 46) || vk == 93 || vk == 111 || vk == VK_NUMLOCK || vk == VK_RMENU;
			return extended ? KEYEVENTF_EXTENDEDKEY : 0;
		}
	}
}
