/*
 * Declares a P/Invoke binding to DwmExtendFrameIntoClientArea, which extends a window's frame into
 * its client area and returns an HRESULT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DwmInterop
{
	internal class NativeDwm
	{
		[DllImport("DwmApi.dll", EntryPoint = "DwmExtendFrameIntoClientArea")]
		public static extern int ExtendFrameIntoClientArea(IntPtr hwnd, ref FrameMargins margins);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NativeDwm()
		{
		}

		/// <summary>
		/// Field order Left, Right, Top, Bottom must match the native MARGINS layout passed by
		/// reference.
		/// </summary>
		public struct FrameMargins
		{
			public int Left;

			public int Right;

			public int Top;

			public int Bottom;
		}
	}
}
