/*
 * Wraps a given control in a Rhino dock bar, named as passed and identified by ID.
 */
using System;
using System.Windows.Forms;
using RMA.Rhino;
using RMA.UI;

namespace NordaVik
{
    public class SelectionSetsDockBar : MRhinoUiDockBar
    {

        public SelectionSetsDockBar(string name, Control control)
            : base(ID(), name, control)
        {
        }

        public static Guid ID()
        {
            // Same value on every call, parsed from one constant string.
            return new Guid("{3B9E2C71-5A4D-4F08-9C36-7E1D2A84B5F0}");
        }
    }
}
