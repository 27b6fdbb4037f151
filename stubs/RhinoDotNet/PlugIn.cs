// Stand-in for the Rhino 4 .NET SDK: plug-in base classes, plug-in attributes, command results
// and the options-dialog page.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RMA.Rhino;

namespace RMA.Rhino
{
  public static class IRhinoPlugIn
  {
    public enum plugin_load_time { at_startup }
  }

  public static class IRhinoCommand
  {
    public enum result { success, cancel, failure }
  }

  /// <summary>
  /// A plug-in that adds no commands of its own. The host calls OnLoadPlugIn once, then
  /// LoadProfile/SaveProfile with the plug-in's profile section.
  /// </summary>
  public abstract class MRhinoUtilityPlugIn
  {
    public abstract Guid PlugInID();
    public abstract string PlugInName();
    public abstract string PlugInVersion();
    public virtual int OnLoadPlugIn() { return 1; }
    public virtual IRhinoPlugIn.plugin_load_time PlugInLoadTime() { return IRhinoPlugIn.plugin_load_time.at_startup; }
    public virtual void AddPagesToOptionsDialog(IWin32Window hwndParent, List<RMA.UI.MRhinoOptionsDialogPage> pages) { }
    public virtual void LoadProfile(string lpszSection, ref MRhinoProfileContext pc) { }
    public virtual void SaveProfile(string lpszSection, ref MRhinoProfileContext pc) { }
  }

  /// <summary>
  /// Contact details the host shows in its plug-in manager.
  /// </summary>
  public abstract class MRhinoPlugInAttributes
  {
    public abstract string Address();
    public abstract string Country();
    public abstract string Email();
    public abstract string Fax();
    public abstract string Organization();
    public abstract string Phone();
    public abstract string UpdateURL();
    public abstract string Website();
  }
}

namespace RMA.UI
{
  /// <summary>
  /// One page of the host's Options dialog. The dialog calls OnApply on OK, OnCancel on Cancel and
  /// OnDefaults on its Defaults button, which it shows only when ShowDefaultsButton says so.
  /// </summary>
  public abstract class MRhinoOptionsDialogPage
  {
    public abstract IRhinoCommand.result RunScript(MRhinoDoc rhino_doc);
    public abstract string EnglishPageTitle();
    public virtual string LocalPageTitle() { return EnglishPageTitle(); }
    public abstract Control GetPageControl();
    protected virtual int OnApply() { return 1; }
    protected virtual void OnCancel() { }
    protected virtual void OnDefaults() { }
    protected virtual bool ShowDefaultsButton() { return false; }

    // The dialog's calls.
    public int Apply() { return OnApply(); }
    public void Cancel() { OnCancel(); }
    public void Defaults() { OnDefaults(); }
    public bool HasDefaultsButton() { return ShowDefaultsButton(); }
  }
}
