// Stand-in for the Rhino 4 .NET SDK: the plug-in profile, kept per section and entry in a plain
// settings file ("[section]" lines followed by "entry=value" lines) so settings outlive a restart.
using System;
using System.Collections.Generic;
using System.IO;

namespace RMA.Rhino
{
  public class MRhinoProfileContext
  {
    /// <summary>
    /// The settings file: RHINODOTNET_PROFILE when set, else RhinoDotNet/profile.ini in the user's
    /// application-data folder. Tests and host runners may point it elsewhere.
    /// </summary>
    public static string s_path = Environment.GetEnvironmentVariable("RHINODOTNET_PROFILE") ??
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RhinoDotNet", "profile.ini");

    /// <summary>
    /// Leaves value as it is and returns false when the entry is missing or no bool.
    /// </summary>
    public bool LoadProfileBool(string section, string entry, ref bool value)
    {
      SortedDictionary<string, string> sec;
      string s;
      bool b;
      if (!read().TryGetValue(section, out sec) || !sec.TryGetValue(entry, out s) || !bool.TryParse(s, out b))
        return false;
      value = b;
      return true;
    }

    public bool SaveProfileBool(string section, string entry, bool value)
    {
      var all = read();
      SortedDictionary<string, string> sec;
      if (!all.TryGetValue(section, out sec))
        all[section] = sec = new SortedDictionary<string, string>();
      sec[entry] = value.ToString();

      var lines = new List<string>();
      foreach (var kv in all)
      {
        lines.Add("[" + kv.Key + "]");
        foreach (var e in kv.Value) lines.Add(e.Key + "=" + e.Value);
      }
      string dir = Path.GetDirectoryName(Path.GetFullPath(s_path));
      Directory.CreateDirectory(dir);
      File.WriteAllLines(s_path, lines);
      return true;
    }

    static SortedDictionary<string, SortedDictionary<string, string>> read()
    {
      var all = new SortedDictionary<string, SortedDictionary<string, string>>();
      if (!File.Exists(s_path)) return all;
      SortedDictionary<string, string> sec = null;
      foreach (string line in File.ReadAllLines(s_path))
      {
        if (line.StartsWith("[") && line.EndsWith("]"))
        {
          string name = line.Substring(1, line.Length - 2);
          if (!all.TryGetValue(name, out sec))
            all[name] = sec = new SortedDictionary<string, string>();
          continue;
        }
        int eq = line.IndexOf('=');
        if (sec != null && eq > 0) sec[line.Substring(0, eq)] = line.Substring(eq + 1);
      }
      return all;
    }
  }
}
