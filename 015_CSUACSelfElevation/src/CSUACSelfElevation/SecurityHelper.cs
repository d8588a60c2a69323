/*
 * Declares interop structures and enumerations that mirror Win32 token-information layouts
 * (elevation flag, mandatory label, impersonation level, elevation type), plus a SafeHandle
 * subclass that closes a token handle through kernel32 CloseHandle when it is released.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace CSUACSelfElevation
{
    #region Constants are from MSDN, enumerations were converted with a tweak

    internal struct SID_AND_ATTRIBUTES
    {
        public IntPtr Sid;
        public int Attributes;
    }

    internal struct TOKEN_ELEVATION
    {
        public int TokenIsElevated;
    }

    internal struct TOKEN_MANDATORY_LABEL
    {
        public SID_AND_ATTRIBUTES Label;
    } 

    internal enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }

    internal enum TOKEN_ELEVATION_TYPE
    {
        /// <summary>
        /// Numbering starts at 1, so TokenElevationTypeFull is 2 and TokenElevationTypeLimited is
        /// 3.
        /// </summary>
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull,
        TokenElevationTypeLimited,
    }

    #endregion

    /// <summary>
    /// Closes the token handle when this wrapper instance is disposed
    /// or garbage collected
    /// </summary>
    internal class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// The private parameterless constructor lets the interop marshaler create the wrapper when
        /// a P/Invoke call returns a SafeTokenHandle.
        /// </summary>
        private SafeTokenHandle() : base(true) { }

        internal SafeTokenHandle(IntPtr handle) : base(true)
        {
            this.SetHandle(handle);
        }

        /// <summary>
        /// The base class calls this only for a handle that is neither 0 nor -1.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return CloseHandle(handle);
        }
    }
}
