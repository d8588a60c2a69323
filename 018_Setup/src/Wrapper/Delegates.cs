/*
 * Defines two callback signatures, each receiving a native context pointer first.
 */
using System;

namespace Setup.Wrapper
{
	public delegate int UICallbackDelegate(IntPtr context, uint messageType, string message);

    public delegate uint IterateCabinetDelegate(IntPtr context, uint nNotification, IntPtr param1, IntPtr param2);
}
