// Stand-in for the Rhino 4 .NET SDK: commands, the command-line getters (number, point, option)
// and the event watcher told of selection changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using RMA.OpenNURBS;

namespace RMA.Rhino
{
  /// <summary>
  /// A command the host finds in a plug-in's assembly; RhinoApp().RunScript runs it by its English
  /// name.
  /// </summary>
  public abstract class MRhinoCommand
  {
    public abstract string EnglishCommandName();
    public abstract IRhinoCommand.result RunCommand(MRhinoDoc doc);
  }

  public static class IRhinoGet
  {
    public enum result { cancel, nothing, number, point, option }
  }

  /// <summary>
  /// Asks for one answer: a scripted one waiting on the command line, else the host's prompt.
  /// </summary>
  public abstract class MRhinoGet
  {
    protected string m_prompt = "";
    public void SetCommandPrompt(string prompt) { m_prompt = prompt; }

    /// <summary>
    /// Null on cancel, "" on Enter.
    /// </summary>
    protected string Answer(string prompt) { return RhUtil.RhinoApp().GetAnswer(prompt); }
  }

  /// <summary>
  /// Enter cancels, as there is no default; text that is no number is asked again.
  /// </summary>
  public class MRhinoGetNumber : MRhinoGet
  {
    double m_number;
    public double Number() { return m_number; }

    public IRhinoGet.result GetNumber()
    {
      for (;;)
      {
        string s = Answer(m_prompt);
        if (string.IsNullOrEmpty(s)) return IRhinoGet.result.cancel;
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out m_number))
          return IRhinoGet.result.number;
        RhUtil.RhinoApp().Print("Number needed.");
      }
    }
  }

  /// <summary>
  /// Takes "x,y,z" (or "x,y" on z 0).
  /// </summary>
  public class MRhinoGetPoint : MRhinoGet
  {
    On3dPoint m_point;
    public On3dPoint Point() { return m_point; }

    public IRhinoGet.result GetPoint()
    {
      for (;;)
      {
        string s = Answer(m_prompt);
        if (string.IsNullOrEmpty(s)) return IRhinoGet.result.cancel;
        string[] p = s.Split(',');
        double[] v = new double[3];
        bool ok = p.Length == 2 || p.Length == 3;
        for (int i = 0; ok && i < p.Length; i++)
          ok = double.TryParse(p[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
        if (ok)
        {
          m_point = new On3dPoint(v[0], v[1], v[2]);
          return IRhinoGet.result.point;
        }
        RhUtil.RhinoApp().Print("Point needed, as x,y,z.");
      }
    }
  }

  /// <summary>
  /// Enter gives nothing; an option's name (any case) gives option, its index in Option().
  /// </summary>
  public class MRhinoGetOption : MRhinoGet
  {
    List<string> m_options = new List<string>();
    int m_option = -1;

    public int AddCommandOption(string englishName)
    {
      m_options.Add(englishName);
      return m_options.Count - 1;
    }
    public int Option() { return m_option; }

    public IRhinoGet.result GetOption()
    {
      for (;;)
      {
        string s = Answer(m_prompt + " ( " + string.Join(" ", m_options) + " )");
        if (s == null) return IRhinoGet.result.cancel;
        if (s.Length == 0) return IRhinoGet.result.nothing;
        m_option = m_options.FindIndex(o => string.Equals(o, s, StringComparison.OrdinalIgnoreCase));
        if (m_option >= 0) return IRhinoGet.result.option;
        RhUtil.RhinoApp().Print("Unknown option: " + s);
      }
    }
  }

  /// <summary>
  /// Told of changes to a document once registered and enabled.
  /// </summary>
  public abstract class MRhinoEventWatcher
  {
    internal static readonly List<MRhinoEventWatcher> s_watchers = new List<MRhinoEventWatcher>();
    bool m_enabled;

    public void Register() { if (!s_watchers.Contains(this)) s_watchers.Add(this); }
    public void Enable(bool enable) { m_enabled = enable; }

    /// <summary>
    /// Objects of doc were selected or unselected.
    /// </summary>
    public virtual void OnSelectionChanged(MRhinoDoc doc) { }

    internal static void SelectionChanged(MRhinoDoc doc)
    {
      foreach (MRhinoEventWatcher w in s_watchers.ToArray())
        if (w.m_enabled) w.OnSelectionChanged(doc);
    }
  }
}
