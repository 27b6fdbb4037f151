/*
 * Registers the plug-in with the host and has it loaded at startup. OnLoadPlugIn stores the
 * instance in the static thePlugin, builds two panels (selection sets and the edit-mode HUD), each
 * a control wrapped in a dock bar, and then hands a CSManagedGlue object to TSConnect. The glue's
 * refresh methods reach the controls through thePlugin and null-check both, so they do nothing
 * before loading finishes. The options page and profile load and save pass on to HUDOptionItem.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System;
using RMA.Rhino;
using RMA.UI;

namespace NordaVik {
public class NordaVikPlugin : MRhinoUtilityPlugIn
{
  SelectionSetsDockBar m_selset_dockbar = null;
  public HUDDockBar m_hud_dockbar = null;
  
  public SelectionSetsControl m_selset_control = null;
  public HUDControl m_hud_control = null;
  
  public override System.Guid PlugInID()
  {
    return new System.Guid("{FFF606B3-FC09-4518-BA4A-EC92E59FDF9B}");
  }

  public override string PlugInName()
  {
    return "NordaVik";
  }
	
  public override string PlugInVersion()
  {
	  return "1.0.0.0";
  }

  public static NordaVikPlugin thePlugin;
  public override int OnLoadPlugIn() {
    // This is set before anything else, so code reaching the plug-in through this field finds it
    // during the rest of loading; until then it is null.
    thePlugin = this;
    
    // selection sets
    string tr_selsettitle = CSManagedGlue.tr("PriroTra Selection Sets");
    string tr_hudtitle = CSManagedGlue.tr("PriroTra Edit Mode");
    
    m_selset_control = new SelectionSetsControl();
    m_selset_dockbar = new SelectionSetsDockBar(tr_selsettitle,m_selset_control);
    
    // hud
    m_hud_control = new HUDControl();
    m_hud_dockbar = new HUDDockBar(tr_hudtitle,m_hud_control);
    // Sizes come from the control's own size: vertical adds 9 to the width, horizontal swaps the
    // two sides, floating adds 2. For a 200x400 control that gives 209x400, 400x209 and 202x400.
    m_hud_dockbar.SetInitialSizeDockedVert(new Size(m_hud_control.Size.Width+9,m_hud_control.Size.Height));
    m_hud_dockbar.SetInitialSizeDockedHorz(new Size(m_hud_control.Size.Height,m_hud_control.Size.Width+9));
    m_hud_dockbar.SetInitialSizeFloating(new Size(m_hud_control.Size.Width+2,m_hud_control.Size.Height));
    
   MRhinoDockBarManager.CreateRhinoDockBar(this, m_selset_dockbar, false);
    MRhinoDockBarManager.CreateRhinoDockBar(this, m_hud_dockbar, true, MRhinoUiDockBar.DockLocation.DOCK_LEFT);

    // This runs only after CreateRhinoDockBar has made the bar. The glue is handed over next, once
    // both controls exist.
    m_hud_dockbar.initAfterCreate();
    
    // pass the interface into tsconnect
    TSConnect.Connect.provideSquid(new CSManagedGlue());

    return 1;
  }

  public override void AddPagesToOptionsDialog(IWin32Window hwndParent,List<MRhinoOptionsDialogPage> pages)
  {
    HUDOptionsPage page = new HUDOptionsPage();
    pages.Add(page);
   }

  public override IRhinoPlugIn.plugin_load_time PlugInLoadTime() {
    return IRhinoPlugIn.plugin_load_time.at_startup;
  }

  public override void LoadProfile(string lpszSection, ref MRhinoProfileContext pc)
  {
    // read placement/visuals/etc of the edit mode HUD
    HUDOptionItem.LoadProfile(lpszSection, ref pc);
  }
  public override void SaveProfile(string lpszSection, ref MRhinoProfileContext pc) {
    // save placement/visuals/etc of the HUD
    HUDOptionItem.SaveProfile(lpszSection, ref pc);
  }
}
}
