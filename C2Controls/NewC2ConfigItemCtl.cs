using System.Windows.Forms;

namespace C2Controls {
    /// <summary>
    /// Each flag is marshalled as a one-byte boolean (U1), not the default four-byte Win32 BOOL, so
    /// unmanaged callers must pass single-byte values.
    /// </summary>
    public delegate void
        EnableConfigItemControls (
            [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool add,
            [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool remove,
            [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool up,
            [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool down,
            [System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool sort);
    /// <summary>
    /// Signature follows the standard sender-plus-arguments event pattern.
    /// </summary>
    public delegate void ValueChangedEventHandler (object sender, ValueChangedEventArgs e);
}
