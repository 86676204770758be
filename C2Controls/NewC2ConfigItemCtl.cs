/*
 * Declares two delegate types: one passing five enable flags for config-item controls, one for
 * value-change events.
 */
using System.Windows.Forms;

namespace C2Controls {
    public delegate void
        EnableConfigItemControls (
            bool add,
            bool remove,
            bool up,
            bool down,
            bool sort);
    public delegate void ValueChangedEventHandler (object sender, ValueChangedEventArgs e);
}
