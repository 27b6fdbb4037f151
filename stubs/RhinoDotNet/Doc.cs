// Stand-in for the Rhino 4 .NET SDK: the document and its objects, grips, the object iterator,
// object references, and the application object with its script runner and command history.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RMA.OpenNURBS;

namespace RMA.Rhino
{
  /// <summary>
  /// The objects of one model; s_activeDoc is the one the iterator and Guid lookups use.
  /// </summary>
  public class MRhinoDoc
  {
    public static MRhinoDoc s_activeDoc = new MRhinoDoc();
    public List<MRhinoObject> m_objects = new List<MRhinoObject>();

    /// <summary>
    /// Selects objects (after unselecting all others unless add) and tells the event watchers when
    /// the selection changed.
    /// </summary>
    public void Select(IEnumerable<MRhinoObject> objects, bool add)
    {
      var sel = new HashSet<MRhinoObject>(objects);
      bool changed = false;
      foreach (MRhinoObject o in m_objects)
      {
        bool on = sel.Contains(o) || (add && o.m_selected);
        changed |= on != o.m_selected;
        o.m_selected = on;
      }
      if (changed) MRhinoEventWatcher.SelectionChanged(this);
    }
  }

  public class MRhinoObject
  {
    public On3dmObjectAttributes m_attributes = new On3dmObjectAttributes();
    /// <summary>
    /// The object's geometry, an OnBrep for a solid or surface.
    /// </summary>
    public object m_geometry;
    public bool m_selected;

    public On3dmObjectAttributes Attributes() { return m_attributes; }
  }

  /// <summary>
  /// A control point shown for editing another object, its owner.
  /// </summary>
  public class MRhinoGripObject : MRhinoObject
  {
    public MRhinoObject m_owner;

    public MRhinoGripObject(MRhinoObject owner) { m_owner = owner; }

    /// <summary>
    /// Null when the object is no grip.
    /// </summary>
    public static MRhinoGripObject Cast(MRhinoObject o) { return o as MRhinoGripObject; }
    public MRhinoObject Owner() { return m_owner; }
  }

  /// <summary>
  /// Walks the active document's objects. Grips are skipped unless IncludeGrips is called; after
  /// EnableSelectedFilter only selected objects come.
  /// </summary>
  public class MRhinoObjectIterator
  {
    MRhinoDoc m_doc = MRhinoDoc.s_activeDoc;
    bool m_selected_only;
    bool m_include_grips;

    public void EnableSelectedFilter() { m_selected_only = true; }
    public void IncludeGrips() { m_include_grips = true; }

    public IEnumerator<MRhinoObject> GetEnumerator()
    {
      foreach (MRhinoObject o in m_doc.m_objects.ToArray())
      {
        if (m_selected_only && !o.m_selected) continue;
        if (!m_include_grips && o is MRhinoGripObject) continue;
        yield return o;
      }
    }
  }

  public class MRhinoObjRef
  {
    MRhinoObject m_object;

    /// <summary>
    /// Refers to the active document's object with this id, or to nothing.
    /// </summary>
    public MRhinoObjRef(Guid id) { m_object = MRhinoDoc.s_activeDoc.m_objects.Find(o => o.m_attributes.m_uuid == id); }

    /// <summary>
    /// Null when nothing is referred to or the geometry is no brep.
    /// </summary>
    public IOnBrep Brep() { return m_object == null ? null : m_object.m_geometry as IOnBrep; }
  }

  public static class RhUtil
  {
    static readonly MRhinoApp s_app = new MRhinoApp();
    public static MRhinoApp RhinoApp() { return s_app; }
  }

  public class MRhinoApp
  {
    /// <summary>
    /// Every script run and every line printed, oldest first.
    /// </summary>
    public List<string> m_command_history = new List<string>();
    /// <summary>
    /// The commands RunScript knows, registered by the host.
    /// </summary>
    public List<MRhinoCommand> m_commands = new List<MRhinoCommand>();
    /// <summary>
    /// Script words not yet taken: the getters take their answers from here first.
    /// </summary>
    public Queue<string> m_answers = new Queue<string>();
    /// <summary>
    /// The host's prompt when no answer waits: given the prompt, null on cancel, "" on Enter.
    /// </summary>
    public Func<string, string> m_prompter;

    public void Print(string line) { m_command_history.Add(line); }

    /// <summary>
    /// Runs the script's commands in turn, each taking the words after it as answers to its
    /// prompts, as a script typed on the command line. A leading "-" or "_" on a command and "_" on
    /// an answer are dropped; "_Enter" answers Enter. False, stopping there, at an unknown command.
    /// </summary>
    public bool RunScript(string script)
    {
      m_command_history.Add(script);
      Queue<string> outer = m_answers;
      m_answers = new Queue<string>(Words(script));
      try
      {
        while (m_answers.Count > 0)
        {
          string name = m_answers.Dequeue().TrimStart('-').TrimStart('_');
          MRhinoCommand cmd = m_commands.Find(c => string.Equals(c.EnglishCommandName(), name,
            StringComparison.OrdinalIgnoreCase));
          if (cmd == null) return false;
          cmd.RunCommand(MRhinoDoc.s_activeDoc);
        }
        return true;
      }
      finally { m_answers = outer; }
    }

    /// <summary>
    /// A waiting script answer, else the host's prompt; null (cancel) with neither.
    /// </summary>
    public string GetAnswer(string prompt)
    {
      string s = null;
      if (m_answers.Count > 0)
      {
        s = m_answers.Dequeue();
        if (s.StartsWith("_")) s = s.Substring(1);
        if (string.Equals(s, "Enter", StringComparison.OrdinalIgnoreCase)) s = "";
      }
      else if (m_prompter != null)
        s = m_prompter(prompt);
      if (s != null) Print(prompt + ": " + s);
      return s;
    }

    /// <summary>
    /// The script's words; "double quotes" keep spaces in one word.
    /// </summary>
    static List<string> Words(string script)
    {
      var words = new List<string>();
      foreach (Match m in Regex.Matches(script, "\"([^\"]*)\"|\\S+"))
        words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Value);
      return words;
    }
  }
}
