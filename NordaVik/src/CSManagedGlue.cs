using TSConnect;
using RMA.OpenNURBS;
using RMA.Rhino;
using RMA.UI;
using System.Windows.Forms;

namespace NordaVik
{
  /// <summary>
  /// Identifies the HUD elements. Values follow declaration order, so inserting a member shifts
  /// every later value.
  /// </summary>
  public enum HUDOptions
  {
    MEMEnabled,
    TRS_Combined,
    TRS_Radio,
    Pivot,
    VEF_Combined,
    VEF_Radio,
    Paint_Toggle,
    DragMode_Combined,
    Multiplier_Button,
    Multiplier_Edit,
    Soft_Toggle,
    SoftRadius_Button,
    SoftRadius_Edit,
    RetopoSnap_Toggle,
    RetopoSnap_Settings_Button,
    Hotkey_Toggle,
    Speed_Options,
    Options,
    Volume_Display,
    Selection_Display,
    MicroSelection_Display
  };

  /// <summary>
  /// Lets TSConnect drive the panels and dialogs of this plug-in.
  /// </summary>
  public class CSManagedGlue : IUISquid
  {
    /// <summary>
    /// A single dialog object is reused for every match request, so parameters carry over between
    /// requests.
    /// </summary>
    tsMatchUI mtsMatchUI = new tsMatchUI();
    public ItsMatchUI getMatchUI()
    {
      return mtsMatchUI;
    }

    public void refreshSelSet()
    {
      // May be called before loading finishes; without the plug-in or the control it does nothing.
      if (NordaVikPlugin.thePlugin == null) return;
      if (NordaVikPlugin.thePlugin.m_selset_control == null) return;
      NordaVikPlugin.thePlugin.m_selset_control.refresh();
    }

    public void showSelSet()
    {
      MRhinoDockBarManager.ShowDockBar(SelectionSetsDockBar.ID(), true, false);
    }


    public void toggleHUD()
    {
      // When hiding with auto-show on, HUDEnabled is also cleared, and when showing with auto-hide
      // on, it is set. Otherwise the next refreshHUDStatus would undo the toggle.
      bool isVisible = MRhinoDockBarManager.IsDockBarVisible(HUDDockBar.ID());
      if (!isVisible)
      {
        // show the hud
        MRhinoDockBarManager.ShowDockBar(HUDDockBar.ID(), true, false);

        if (HUDOptionItem.OptAutohideHUD && octopus()!=null)
          octopus().HUDEnabled = true;
      }
      else
      {
        // hide the hud
        MRhinoDockBarManager.ShowDockBar(HUDDockBar.ID(), false, false);

        // octopus to reflect the change in state
        if (HUDOptionItem.OptAutoshowHUD && octopus()!=null)
          octopus().HUDEnabled = false;
      }

    }

    // should be safe to call anytime (like command reactor finish object-type stage etc)
    public void refreshHUDStatus()
    {
      // Before the plug-in has loaded there is no bar or control to refresh.
      if (NordaVikPlugin.thePlugin == null) return;
      // Shows the panel when enabled with auto-show, and hides it when disabled with auto-hide.
      // With both options off, visibility is left as it is.
      bool isVisible = MRhinoDockBarManager.IsDockBarVisible(HUDDockBar.ID());
      if (octopus() != null)
      {
        if (HUDOptionItem.OptAutoshowHUD && octopus().HUDEnabled)
        {
          // enabled and auto-show. make sure it's visible
          if (NordaVikPlugin.thePlugin.m_hud_control == null || !isVisible)
          {
            MRhinoDockBarManager.ShowDockBar(HUDDockBar.ID(), true, false);
          }
        }

        if (HUDOptionItem.OptAutohideHUD && !octopus().HUDEnabled)
        {
          // not enabled and auto-hide. 
          if (isVisible)
          {
            MRhinoDockBarManager.ShowDockBar(HUDDockBar.ID(), false, false);
          }
        }
      }

      // refresh individual controls.
      if (NordaVikPlugin.thePlugin.m_hud_control != null)
        NordaVikPlugin.thePlugin.m_hud_control.refreshHUDStatus();
    }



    /// <summary>
    /// get the instance
    /// </summary>
    public static IUIOctopus octopus()
    {
      return Connect.octopus();
    }
    public static string tr(string trstr)
    {
      // Without an engine connection, the text comes back untranslated.
      if (octopus() == null) return trstr;

      return octopus().getTranslatedString(trstr);
    }

    public void onConnect()
    {
      // set full hud visible status
      if (octopus() == null) return;
      // Pushes the saved full-HUD option to the engine once it connects.
      octopus().HUDShowFullHUD = HUDOptionItem.OptShowV2ViewportHUD;
    }
  }
}
