// Stand-in for the Rhino 4 host program: loads the utility plug-ins in the assemblies beside it,
// shows their dock bars, a document of three boxes with their corner grips, a command line and a
// command history, and runs the plug-ins' commands and its own (OptionsPage, PlugIns, Exit).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RMA.OpenNURBS;
using RMA.Rhino;
using RMA.UI;

namespace RhinoHost
{
  public class HostForm : Form
  {
    public readonly List<MRhinoUtilityPlugIn> m_plugins = new List<MRhinoUtilityPlugIn>();
    readonly Dictionary<MRhinoUtilityPlugIn, MRhinoPlugInAttributes> m_attributes =
      new Dictionary<MRhinoUtilityPlugIn, MRhinoPlugInAttributes>();
    readonly List<Control> m_frames = new List<Control>();
    readonly ListBox m_doc_list = new ListBox();
    readonly TextBox m_history = new TextBox();
    readonly TextBox m_command = new TextBox();
    readonly Label m_prompt = new Label();
    readonly Watcher m_watcher = new Watcher();
    bool m_waiting, m_saved;
    int m_shown;
    string m_answer;

    public static MRhinoApp App { get { return RhUtil.RhinoApp(); } }
    public static MRhinoDoc Doc { get { return MRhinoDoc.s_activeDoc; } }

    /// <summary>
    /// Loads the plug-ins in the folder of this program.
    /// </summary>
    public HostForm() : this(Path.GetDirectoryName(typeof(HostForm).Assembly.Location)) { }

    public HostForm(string dir)
    {
      Text = "Rhino 4 host";
      ClientSize = new Size(1000, 860);
      m_prompt.Text = "Command:";
      m_prompt.AutoSize = true;
      m_prompt.Dock = DockStyle.Left;
      m_prompt.Padding = new Padding(2, 4, 2, 0);
      m_command.Dock = DockStyle.Fill;
      m_command.KeyDown += command_KeyDown;
      var line = new Panel { Dock = DockStyle.Bottom, Height = 24 };
      line.Controls.Add(m_command);
      line.Controls.Add(m_prompt);
      m_history.Multiline = true;
      m_history.ReadOnly = true;
      m_history.ScrollBars = ScrollBars.Vertical;
      m_history.Dock = DockStyle.Bottom;
      m_history.Height = 140;
      m_doc_list.Dock = DockStyle.Fill;
      m_doc_list.DrawMode = DrawMode.OwnerDrawFixed;
      m_doc_list.IntegralHeight = false;
      m_doc_list.BackColor = SystemColors.Window;
      m_doc_list.DrawItem += doc_DrawItem;
      m_doc_list.MouseDown += (s, e) => Pick(m_doc_list.IndexFromPoint(e.Location), (ModifierKeys & Keys.Control) != 0);
      Controls.Add(m_history);
      Controls.Add(line);

      App.m_commands.Clear();
      App.m_commands.Add(new HostCommand("OptionsPage", OptionsPage));
      App.m_commands.Add(new HostCommand("PlugIns", PlugIns));
      App.m_commands.Add(new HostCommand("Exit", doc =>
      {
        Close();
        return IRhinoCommand.result.success;
      }));
      App.m_prompter = Prompt;
      MRhinoDoc.s_activeDoc = new MRhinoDoc();
      // Rhino opens a new model empty, but this host starts with three boxes and the corner grips
      // of each.
      AddBox(0, 2, 2, 2);
      AddBox(3, 1, 2, 3);
      AddBox(5, 3, 3, 1);
      foreach (MRhinoObject o in Doc.m_objects) m_doc_list.Items.Add(o);
      m_watcher.m_list = m_doc_list;
      m_watcher.Register();
      m_watcher.Enable(true);

      // Rhino loads the plug-ins it has registered, while this host loads every .dll in the given
      // folder in name order, skipping its own assembly and any assembly that does not reference
      // RhinoDotNet.
      foreach (string file in Directory.GetFiles(dir, "*.dll").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
        LoadPlugIns(file);
      foreach (MRhinoUiDockBar bar in MRhinoDockBarManager.DockBars())
        Frame(bar);
      Controls.Add(m_doc_list);
      m_doc_list.BringToFront();
      Application.Idle += ShowHistory;
    }

    /// <summary>
    /// A closed box from (x0,0,0) of size dx by dy by dz, then its eight corner grips.
    /// </summary>
    void AddBox(double x0, double dx, double dy, double dz)
    {
      var b = new OnBrep();
      for (int i = 0; i < 8; i++) b.m_V.Add(new On3dPoint(x0 + dx * (i & 1), dy * ((i >> 1) & 1), dz * ((i >> 2) & 1)));
      b.m_F.AddRange(new[] { new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 },
        new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 } });
      var box = new MRhinoObject { m_geometry = b };
      Doc.m_objects.Add(box);
      foreach (On3dPoint p in b.m_V) Doc.m_objects.Add(new MRhinoGripObject(box) { m_geometry = p });
    }

    /// <summary>
    /// Loads each utility plug-in of an assembly built against the SDK: registers its commands, then
    /// calls LoadProfile and OnLoadPlugIn.
    /// </summary>
    void LoadPlugIns(string file)
    {
      Assembly a;
      try { a = Assembly.Load(AssemblyName.GetAssemblyName(file)); }
      catch (Exception) { return; }
      if (a == typeof(HostForm).Assembly || !a.GetReferencedAssemblies().Any(r => r.Name == "RhinoDotNet")) return;
      Type[] types;
      try { types = a.GetTypes(); }
      catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
      types = types.Where(t => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToArray();
      Type attributes = types.FirstOrDefault(t => typeof(MRhinoPlugInAttributes).IsAssignableFrom(t));
      foreach (Type t in types.Where(t => typeof(MRhinoCommand).IsAssignableFrom(t)))
        App.m_commands.Add((MRhinoCommand)Activator.CreateInstance(t));
      foreach (Type t in types.Where(t => typeof(MRhinoUtilityPlugIn).IsAssignableFrom(t)))
      {
        var p = (MRhinoUtilityPlugIn)Activator.CreateInstance(t);
        if (attributes != null) m_attributes[p] = (MRhinoPlugInAttributes)Activator.CreateInstance(attributes);
        var pc = new MRhinoProfileContext();
        p.LoadProfile(p.PlugInName(), ref pc);
        // Rhino fails silently when OnLoadPlugIn returns 0 and shows a message only for -1. This
        // host prints "Unable to load" for any value other than 1.
        if (p.OnLoadPlugIn() != 1)
        {
          App.Print("Unable to load " + p.PlugInName());
          continue;
        }
        m_plugins.Add(p);
      }
    }

    /// <summary>
    /// Puts a dock bar in a window: a panel docked on the left, or a floating tool window.
    /// </summary>
    void Frame(MRhinoUiDockBar bar)
    {
      Control frame;
      bar.m_control.Dock = DockStyle.Fill;
      if (bar.m_location == MRhinoUiDockBar.DockLocation.DOCK_LEFT)
      {
        var close = new Button { Text = "x", Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat };
        close.Click += (s, e) => CloseBar(bar.m_id);
        var caption = new Label { Text = bar.m_name, Dock = DockStyle.Top, Height = 18,
          BackColor = SystemColors.ActiveCaption };
        caption.Controls.Add(close);
        // A bar docked on the side takes its vertical docked width.
        int w = bar.m_size_docked_vert.Width;
        var panel = new Panel { Dock = DockStyle.Left, Width = w > 0 ? w : bar.m_control.Width };
        panel.Controls.Add(bar.m_control);
        panel.Controls.Add(caption);
        Controls.Add(panel);
        frame = panel;
      }
      else
      {
        var form = new Form { Text = bar.m_name, FormBorderStyle = FormBorderStyle.SizableToolWindow,
          ShowInTaskbar = false, Owner = this, StartPosition = FormStartPosition.Manual,
          Location = new Point(Right - 260, Top + 80) };
        form.ClientSize = bar.m_size_floating.IsEmpty ? bar.m_control.Size : bar.m_size_floating;
        form.Controls.Add(bar.m_control);
        form.FormClosing += (s, e) =>
        {
          if (e.CloseReason != CloseReason.UserClosing) return;
          e.Cancel = true;
          CloseBar(bar.m_id);
        };
        frame = form;
      }
      m_frames.Add(frame);
      bar.m_frame = frame;
      frame.Visible = bar.m_visible;
      bar.m_control.Visible = bar.m_visible;
      bar.OnDockBarPositionChanged(bar.m_location);
    }

    /// <summary>
    /// The user closes a bar: it hides unless CanClose says no.
    /// </summary>
    public void CloseBar(Guid id)
    {
      MRhinoUiDockBar bar = MRhinoDockBarManager.DockBars().Find(b => b.m_id == id);
      if (bar != null && bar.CanClose()) MRhinoDockBarManager.ShowDockBar(id, false, false);
    }

    /// <summary>
    /// A click on the document list selects the object there (or nothing); Ctrl-click adds it.
    /// </summary>
    public void Pick(int index, bool ctrl)
    {
      var picked = new List<MRhinoObject>();
      if (index >= 0 && index < Doc.m_objects.Count) picked.Add(Doc.m_objects[index]);
      if (ctrl && picked.Count == 0) return;
      Doc.Select(picked, ctrl);
    }

    void doc_DrawItem(object sender, DrawItemEventArgs e)
    {
      if (e.Index < 0) return;
      var o = (MRhinoObject)m_doc_list.Items[e.Index];
      bool sel = o.m_selected;
      e.Graphics.FillRectangle(sel ? SystemBrushes.Highlight : SystemBrushes.Window, e.Bounds);
      string text;
      if (o is MRhinoGripObject)
      {
        var p = (On3dPoint)o.m_geometry;
        text = string.Format("      grip ({0}, {1}, {2})", p.x, p.y, p.z);
      }
      else
      {
        var b = (OnBrep)o.m_geometry;
        text = string.Format("Box {0} x {1} x {2}", b.m_V[7].x - b.m_V[0].x, b.m_V[7].y - b.m_V[0].y,
          b.m_V[7].z - b.m_V[0].z);
      }
      TextRenderer.DrawText(e.Graphics, text, m_doc_list.Font, e.Bounds,
        sel ? SystemColors.HighlightText : SystemColors.WindowText, TextFormatFlags.Left);
    }

    class Watcher : MRhinoEventWatcher
    {
      public ListBox m_list;
      public override void OnSelectionChanged(MRhinoDoc doc) { m_list.Invalidate(); }
    }

    /// <summary>
    /// Runs a line typed on the command line, as the command line's Enter does.
    /// </summary>
    public void RunCommandLine(string line)
    {
      if (line.Trim().Length > 0 && !App.RunScript(line))
        App.Print("Unknown command in: " + line);
      ShowHistory(null, null);
    }

    void command_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape) return;
      e.SuppressKeyPress = true;
      string text = m_command.Text;
      m_command.Clear();
      if (m_waiting)
      {
        m_answer = e.KeyCode == Keys.Enter ? text.Trim() : null;
        m_waiting = false;
      }
      else if (e.KeyCode == Keys.Enter)
        RunCommandLine(text);
    }

    /// <summary>
    /// Asks on the command line until Enter (the text typed) or Esc (null).
    /// </summary>
    string Prompt(string prompt)
    {
      if (IsDisposed || !Visible) return null;
      m_prompt.Text = prompt + ":";
      m_command.Focus();
      m_waiting = true;
      m_answer = null;
      while (m_waiting && !IsDisposed)
      {
        Application.DoEvents();
        System.Threading.Thread.Sleep(10);
      }
      m_waiting = false;
      if (!IsDisposed) m_prompt.Text = "Command:";
      return m_answer;
    }

    void ShowHistory(object sender, EventArgs e)
    {
      if (IsDisposed || m_shown == App.m_command_history.Count) return;
      m_shown = App.m_command_history.Count;
      m_history.Lines = App.m_command_history.ToArray();
      m_history.SelectionStart = m_history.TextLength;
      m_history.ScrollToCaret();
    }

    /// <summary>
    /// The Options dialog with every plug-in's pages, open on the first of the named plug-in's:
    /// OK applies each page, Cancel (or the close box) cancels each, Defaults resets the page shown
    /// when it shows the button.
    /// </summary>
    IRhinoCommand.result OptionsPage(MRhinoDoc doc)
    {
      var go = new MRhinoGetOption();
      go.SetCommandPrompt("Plug-in whose options to show");
      foreach (MRhinoUtilityPlugIn p in m_plugins) go.AddCommandOption(p.PlugInName());
      if (go.GetOption() != IRhinoGet.result.option) return IRhinoCommand.result.cancel;
      var pages = new List<MRhinoOptionsDialogPage>();
      int first = -1;
      foreach (MRhinoUtilityPlugIn p in m_plugins)
      {
        if (p == m_plugins[go.Option()]) first = pages.Count;
        p.AddPagesToOptionsDialog(this, pages);
      }
      if (first >= pages.Count)
      {
        App.Print(m_plugins[go.Option()].PlugInName() + " has no options pages.");
        return IRhinoCommand.result.failure;
      }
      using (var dlg = new Form { Text = "Options", Name = "Options", StartPosition = FormStartPosition.CenterParent,
        ClientSize = new Size(420, 490) })
      {
        var tabs = new TabControl { Dock = DockStyle.Fill };
        foreach (MRhinoOptionsDialogPage page in pages)
        {
          var tab = new TabPage(page.LocalPageTitle().Trim());
          tab.Controls.Add(page.GetPageControl());
          tabs.TabPages.Add(tab);
        }
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32,
          FlowDirection = FlowDirection.RightToLeft };
        var cancel = new Button { Text = "Cancel", Name = "cancel", DialogResult = DialogResult.Cancel };
        var ok = new Button { Text = "OK", Name = "ok", DialogResult = DialogResult.OK };
        var defaults = new Button { Text = "Defaults", Name = "defaults" };
        defaults.Click += (s, e) => pages[tabs.SelectedIndex].Defaults();
        tabs.SelectedIndexChanged += (s, e) => defaults.Visible = pages[tabs.SelectedIndex].HasDefaultsButton();
        buttons.Controls.AddRange(new Control[] { cancel, ok, defaults });
        dlg.Controls.Add(tabs);
        dlg.Controls.Add(buttons);
        dlg.AcceptButton = ok;
        dlg.CancelButton = cancel;
        tabs.SelectedIndex = first;
        defaults.Visible = pages[first].HasDefaultsButton();
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          foreach (MRhinoOptionsDialogPage page in pages) page.Apply();
          return IRhinoCommand.result.success;
        }
        foreach (MRhinoOptionsDialogPage page in pages) page.Cancel();
        return IRhinoCommand.result.cancel;
      }
    }

    /// <summary>
    /// Prints each loaded plug-in with its version and the details of its attributes.
    /// </summary>
    IRhinoCommand.result PlugIns(MRhinoDoc doc)
    {
      foreach (MRhinoUtilityPlugIn p in m_plugins)
      {
        App.Print(p.PlugInName() + " " + p.PlugInVersion() + " {" + p.PlugInID() + "}");
        MRhinoPlugInAttributes a;
        if (!m_attributes.TryGetValue(p, out a)) continue;
        App.Print("  Organization: " + a.Organization());
        App.Print("  Address: " + a.Address().Replace("\r\n", ", "));
        App.Print("  Country: " + a.Country());
        App.Print("  Phone: " + a.Phone() + "  Fax: " + a.Fax());
        App.Print("  Email: " + a.Email());
        App.Print("  Website: " + a.Website());
        App.Print("  Updates: " + a.UpdateURL());
      }
      return IRhinoCommand.result.success;
    }

    /// <summary>
    /// Saves each plug-in's profile, once, as the window closes.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      if (e.Cancel || m_saved) return;
      m_saved = true;
      m_waiting = false;
      foreach (MRhinoUtilityPlugIn p in m_plugins)
      {
        var pc = new MRhinoProfileContext();
        p.SaveProfile(p.PlugInName(), ref pc);
      }
    }

    /// <summary>
    /// The host's part of the application goes with its window.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        Application.Idle -= ShowHistory;
        m_watcher.Enable(false);
        App.m_commands.Clear();
        App.m_prompter = null;
        foreach (Control f in m_frames) f.Dispose();
      }
      base.Dispose(disposing);
    }

    class HostCommand : MRhinoCommand
    {
      readonly string m_name;
      readonly Func<MRhinoDoc, IRhinoCommand.result> m_run;
      public HostCommand(string name, Func<MRhinoDoc, IRhinoCommand.result> run)
      {
        m_name = name;
        m_run = run;
      }
      public override string EnglishCommandName() { return m_name; }
      public override IRhinoCommand.result RunCommand(MRhinoDoc doc) { return m_run(doc); }
    }

    /// <summary>
    /// Commands given as /runscript="..." run once the window shows.
    /// </summary>
    [STAThread]
    public static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      var form = new HostForm();
      foreach (string a in args.Where(a => a.StartsWith("/runscript=", StringComparison.OrdinalIgnoreCase)))
        form.Shown += (s, e) => form.RunCommandLine(a.Substring("/runscript=".Length).Trim('"'));
      Application.Run(form);
    }
  }
}
