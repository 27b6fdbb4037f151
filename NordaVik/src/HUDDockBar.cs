/*
 * Wraps a given WinForms control in a Rhino dock bar under a fixed identifier. initAfterCreate
 * must be called after Rhino creates the bar to set its gripper, sizes and flags, and closing the
 * bar clears HUDEnabled when the auto-show option is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RMA.Rhino;
using RMA.UI;

namespace NordaVik
{
    public class HUDDockBar : MRhinoUiDockBar
    {

        public HUDDockBar(string name, Control control)
            : base(ID(), name, control)
        {
        }

        // set some internal DockBar initialization data after created by Rhino
        public void initAfterCreate()
        {
            UseSmallGripper(true);

            // Vertical docking uses a tall narrow size; horizontal docking, like floating, a wide short one.
            SetInitialSizeDockedHorz(new System.Drawing.Size(450, 39));
            SetInitialSizeDockedVert(new System.Drawing.Size(34, 436));
            SetInitialSizeFloating(new System.Drawing.Size(450, 39));
            SetDockBarFlag(0, false);
            SetDockBarFlag(control_bar_flags.cdockAllowNoDocked, false);
        }

        /// <summary>
        /// Returns the same GUID on every call, so every instance registers under one dock bar
        /// identity.
        /// </summary>
        public static Guid ID() 
        { 
            return new Guid("{06534094-F933-4b15-B4B1-02EA7D6922DF}"); 
        }

        public override bool CanClose()
        {
            // Closing is never vetoed; the null check skips the HUD update when octopus() returns
            // nothing.
            if (HUDOptionItem.OptAutoshowHUD && CSManagedGlue.octopus() !=null)
                CSManagedGlue.octopus().HUDEnabled = false;
            return true;
        }

        public override void OnDockBarPositionChanged(MRhinoUiDockBar.DockLocation dwNewLocation)
        {
            // The docked caption button is shown only while the bar floats.
            ShowCaptionButton(MRhinoUiDockBar.caption_button.caption_button_docked, dwNewLocation == DockLocation.dockLocationFloating);
            base.OnDockBarPositionChanged(dwNewLocation);
        }
    }
}
