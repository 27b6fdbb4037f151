// GhRun: the host's part for the Grasshopper stand-in (not Grasshopper itself). It loads PriroTraGH
// from beside itself and solves a definition, a line at a time, from a file or standard input:
//   NAME = COMPONENT PARAM=VALUE ...      preview NAME      bake NAME.OUT
//   cast NAME.OUT mesh|brep|surface       transform NAME.OUT TRANSFORM
// A VALUE is a number, true or false, "text", NAME.OUT, a list in [ ], or vector(x,y,z),
// line(x1,y1,z1,x2,y2,z2), polyline(x,y,z,...), interval(a,b), plane(ox,oy,oz),
// plane(ox,oy,oz,xx,xy,xz,yx,yy,yz), box(x0,y0,z0,x1,y1,z1), sphere(cx,cy,cz,r), move(x,y,z),
// rotate(degrees,ax,ay,az) or scale(s).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace GhRun
{
    public class Runner
    {
        static readonly CultureInfo s_inv = CultureInfo.InvariantCulture;
        static List<Type> s_types;
        /// <summary>
        /// The components solved so far, by the name the definition gave them.
        /// </summary>
        public readonly Dictionary<string, GH_Component> Components = new Dictionary<string, GH_Component>();

        /// <summary>
        /// new RhinoDoc() builds the document directly, but RhinoCommon's RhinoDoc has no public
        /// constructor: a document there comes from RhinoDoc.Create or RhinoDoc.CreateHeadless.
        /// </summary>
        public Runner()
        {
            // The host always has a document open.
            if (RhinoDoc.ActiveDoc == null) { RhinoDoc.ActiveDoc = new RhinoDoc(); }
        }

        public static int Main(string[] args)
        {
            var runner = new Runner();
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null) { Console.Out.Write(runner.RunLine(line)); Console.Out.Flush(); }
            return 0;
        }

        /// <summary>
        /// Runs one line and returns what it prints; a mistake in the line prints "error: ...".
        /// </summary>
        public string RunLine(string line)
        {
            var o = new StringBuilder();
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) { return ""; }
            try
            {
                List<string> t = split(line, ' ');
                if (t.Count >= 3 && t[1] == "=") { define(t[0], t[2], t.Skip(3), o); }
                else if (t[0] == "preview" && t.Count == 2) { preview(t[1], o); }
                else if (t[0] == "bake" && t.Count == 2) { bake(t[1], o); }
                else if (t[0] == "cast" && t.Count == 3) { cast(t[1], t[2], o); }
                else if (t[0] == "transform" && t.Count == 3) { transform(t[1], t[2], o); }
                else { throw new FormatException("cannot read the line: " + line); }
            }
            catch (Exception e) { o.AppendLine("error: " + e.Message); }
            return o.ToString();
        }

        /// <summary>
        /// A new component of PriroTraGH by name or nickname.
        /// </summary>
        public static GH_Component Create(string name)
        {
            if (s_types == null)
            {
                Assembly a = Assembly.Load("PriroTraGH");
                s_types = a.GetTypes()
                    .Where(ty => typeof(GH_Component).IsAssignableFrom(ty) && !ty.IsAbstract)
                    .ToList();
            }
            foreach (Type ty in s_types)
            {
                var c = (GH_Component)Activator.CreateInstance(ty);
                if (c.Name == name || c.NickName == name) { return c; }
            }
            throw new ArgumentException("no component named " + name);
        }

        void define(string name, string component, IEnumerable<string> args, StringBuilder o)
        {
            GH_Component c = Create(component);
            foreach (string a in args)
            {
                int eq = a.IndexOf('=');
                if (eq <= 0) { throw new FormatException("expected PARAM=VALUE, not " + a); }
                string pn = a.Substring(0, eq);
                GH_Param p = c.Params.Input.Find(x => x.Name == pn) ?? c.Params.Input.Find(x => x.NickName == pn);
                if (p == null) { throw new ArgumentException(component + " has no input " + pn); }
                p.VolatileData = values(a.Substring(eq + 1));
            }
            c.ComputeData();
            Components[name] = c;
            foreach (GH_Param p in c.Params.Output)
            {
                if (p.VolatileData.Count == 0) { o.AppendLine(name + "." + p.NickName + " (none)"); }
                foreach (object v in p.VolatileData) { o.AppendLine(name + "." + p.NickName + " = " + Format(v)); }
            }
            foreach (var m in c.Messages) { o.AppendLine(name + ": " + m.Key + ": " + m.Value); }
        }

        /// <summary>
        /// Only Display is supplied because this IGH_PreviewArgs asks for nothing else.
        /// Grasshopper's interface also carries the viewport, wire colours, shading material and
        /// meshing parameters.
        /// </summary>
        class PreviewArgs : IGH_PreviewArgs { public DisplayPipeline Display { get; set; } }

        void preview(string name, StringBuilder o)
        {
            GH_Component c = component(name);
            // This pipeline is made directly and keeps what is drawn in DrawnLines, DrawnMeshes
            // and DrawnDots, which the counts and listings below read. Rhino's DisplayPipeline
            // comes from a viewport, draws to the screen and keeps no such lists.
            var dp = new DisplayPipeline();
            if (c.IsPreviewCapable) { c.DrawViewportWires(new PreviewArgs { Display = dp }); }
            foreach (GH_Param p in c.Params.Output)
            {
                foreach (IGH_PreviewData d in p.VolatileData.OfType<IGH_PreviewData>())
                {
                    d.DrawViewportMeshes(new GH_PreviewMeshArgs(dp, new DisplayMaterial()));
                    d.DrawViewportWires(new GH_PreviewWireArgs(dp, Color.Black, 1));
                }
            }
            o.AppendLine("preview " + name + ": " + dp.DrawnLines.Count + " lines, " +
                dp.DrawnMeshes.Count + " meshes, " + dp.DrawnDots.Count + " dots");
            if (c.IsPreviewCapable) { o.AppendLine("  clipping box " + Format(c.ClippingBox)); }
            foreach (Mesh m in dp.DrawnMeshes) { o.AppendLine("  " + Format(m)); }
            foreach (TextDot d in dp.DrawnDots) { o.AppendLine("  dot " + d.Text + " at " + Format(d.Point)); }
        }

        void bake(string reference, StringBuilder o)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach (object v in output(reference).VolatileData)
            {
                var b = v as IGH_BakeAwareData;
                Guid id;
                if (b == null) { o.AppendLine("bake " + reference + ": not bakeable: " + Format(v)); }
                else if (b.BakeGeometry(doc, new Rhino.DocObjects.ObjectAttributes(), out id))
                {
                    o.AppendLine("bake " + reference + ": " + id + " (objects: " + doc.Objects.Count + ")");
                }
                else { o.AppendLine("bake " + reference + ": failed (objects: " + doc.Objects.Count + ")"); }
            }
        }

        /// <summary>
        /// Casts each item as a Mesh, Brep or Surface input would: to its goo type.
        /// </summary>
        void cast(string reference, string kind, StringBuilder o)
        {
            foreach (object v in output(reference).VolatileData)
            {
                var goo = v as IGH_Goo;
                object got = null;
                GH_Mesh m = null;
                GH_Brep b = null;
                GH_Surface s = null;
                if (kind == "mesh") { if (goo != null && goo.CastTo(ref m)) { got = m.Value; } }
                else if (kind == "brep") { if (goo != null && goo.CastTo(ref b)) { got = b.Value; } }
                else if (kind == "surface")
                {
                    if (goo != null && goo.CastTo(ref s)) { got = "Surface " + Format(s.Value); }
                }
                else { throw new ArgumentException("cast to mesh, brep or surface, not " + kind); }
                o.AppendLine("cast " + reference + " " + kind + ": " + (got == null ? "nothing" : Format(got)));
            }
        }

        /// <summary>
        /// Transforms a copy of each goo, as the host's transform components do.
        /// </summary>
        void transform(string reference, string xform, StringBuilder o)
        {
            List<object> x = values(xform);
            if (x.Count != 1 || !(x[0] is Transform)) { throw new FormatException("not a transform: " + xform); }
            foreach (object v in output(reference).VolatileData)
            {
                var g = v as IGH_GeometricGoo;
                if (g == null) { o.AppendLine("transform " + reference + ": not geometry: " + Format(v)); continue; }
                IGH_GeometricGoo r = g.DuplicateGeometry().Transform((Transform)x[0]);
                o.AppendLine("transform " + reference + ": " + r + " box " + Format(r.Boundingbox));
            }
        }

        GH_Component component(string name)
        {
            GH_Component c;
            if (!Components.TryGetValue(name, out c))
            {
                throw new ArgumentException("no component " + name + " defined");
            }
            return c;
        }

        GH_Param output(string reference)
        {
            int dot = reference.IndexOf('.');
            if (dot <= 0) { throw new FormatException("expected NAME.OUT, not " + reference); }
            GH_Component c = component(reference.Substring(0, dot));
            string on = reference.Substring(dot + 1);
            GH_Param p = c.Params.Output.Find(x => x.NickName == on) ?? c.Params.Output.Find(x => x.Name == on);
            if (p == null) { throw new ArgumentException(c.Name + " has no output " + on); }
            return p;
        }

        List<object> values(string s)
        {
            s = s.Trim();
            double d;
            int i;
            if (s.StartsWith("[") && s.EndsWith("]"))
            {
                var l = new List<object>();
                foreach (string e in split(s.Substring(1, s.Length - 2), ',')) { l.AddRange(values(e)); }
                return l;
            }
            if (s.Length >= 2 && s.StartsWith("\"") && s.EndsWith("\""))
            {
                return new List<object> { s.Substring(1, s.Length - 2) };
            }
            if (s == "true" || s == "false") { return new List<object> { s == "true" }; }
            if (int.TryParse(s, NumberStyles.Integer, s_inv, out i)) { return new List<object> { i }; }
            if (double.TryParse(s, NumberStyles.Float, s_inv, out d)) { return new List<object> { d }; }
            int p = s.IndexOf('(');
            if (p > 0 && s.EndsWith(")"))
            {
                double[] a = split(s.Substring(p + 1, s.Length - p - 2), ',')
                    .Select(x => double.Parse(x, NumberStyles.Float, s_inv))
                    .ToArray();
                return new List<object> { make(s.Substring(0, p), a) };
            }
            return new List<object>(output(s).VolatileData);
        }

        static object make(string f, double[] a)
        {
            Func<int, Point3d> pt = k => new Point3d(a[k], a[k + 1], a[k + 2]);
            Func<int, Vector3d> vec = k => new Vector3d(a[k], a[k + 1], a[k + 2]);
            int n = a.Length;
            bool ok = f == "vector" || f == "move" ? n == 3 : f == "line" || f == "box" ? n == 6
                    : f == "sphere" || f == "rotate" ? n == 4 : f == "interval" ? n == 2 : f == "scale" ? n == 1
                    : f == "plane" ? n == 3 || n == 9 : f == "polyline" ? n >= 6 && n % 3 == 0 : true;
            if (!ok) { throw new FormatException("wrong number of values for " + f); }
            switch (f)
            {
                case "vector": return vec(0);
                case "line": return new Line(pt(0), pt(3));
                case "polyline": return new PolylineCurve(Enumerable.Range(0, n / 3).Select(k => pt(3 * k)));
                case "interval": return new Interval(a[0], a[1]);
                case "plane":
                    return n == 3 ? new Plane(pt(0), Vector3d.XAxis, Vector3d.YAxis) : new Plane(pt(0), vec(3), vec(6));
                case "box":
                    return new Box(Plane.WorldXY, new Interval(a[0], a[3]), new Interval(a[1], a[4]),
                        new Interval(a[2], a[5]));
                case "sphere": return new Sphere(pt(0), a[3]).ToRevSurface();
                case "move": return Transform.Translation(a[0], a[1], a[2]);
                case "rotate": return Transform.Rotation(RhinoMath.ToRadians(a[0]), vec(1), Point3d.Origin);
                case "scale": return Transform.Scale(Plane.WorldXY, a[0], a[0], a[0]);
            }
            throw new FormatException("unknown value " + f + "(...)");
        }

        /// <summary>
        /// Splits at the separator (' ' meaning any white space) outside quotes and brackets.
        /// </summary>
        static List<string> split(string s, char sep)
        {
            var r = new List<string>();
            var cur = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (char ch in s)
            {
                if (ch == '"') { quoted = !quoted; }
                else if (!quoted && (ch == '(' || ch == '[')) { depth++; }
                else if (!quoted && (ch == ')' || ch == ']')) { depth--; }
                if (!quoted && depth == 0 && (sep == ' ' ? char.IsWhiteSpace(ch) : ch == sep))
                {
                    if (cur.ToString().Trim().Length > 0) { r.Add(cur.ToString().Trim()); }
                    cur.Clear();
                    continue;
                }
                cur.Append(ch);
            }
            if (cur.ToString().Trim().Length > 0) { r.Add(cur.ToString().Trim()); }
            return r;
        }

        static string num(double d)
        {
            d = Math.Round(d, 6);
            return (d == 0 ? 0 : d).ToString(s_inv);
        }

        /// <summary>
        /// An item as printed: numbers rounded to 6 places, points and vectors as {x, y, z}.
        /// </summary>
        public static string Format(object v)
        {
            if (v is double) { return num((double)v); }
            if (v is bool) { return (bool)v ? "true" : "false"; }
            if (v is Point3d) { var p = (Point3d)v; return "{" + num(p.X) + ", " + num(p.Y) + ", " + num(p.Z) + "}"; }
            if (v is Vector3d) { var p = (Vector3d)v; return "{" + num(p.X) + ", " + num(p.Y) + ", " + num(p.Z) + "}"; }
            if (v is Line) { var l = (Line)v; return Format(l.From) + " -> " + Format(l.To); }
            if (v is BoundingBox) { var b = (BoundingBox)v; return Format(b.Min) + " - " + Format(b.Max); }
            if (v is Mesh) { var m = (Mesh)v; return "Mesh (V:" + m.Vertices.Count + " F:" + m.Faces.Count + ")"; }
            if (v is Brep) { var b = (Brep)v; return "Brep (F:" + b.Faces.Count + " E:" + b.Edges.Count + ")"; }
            return Convert.ToString(v, s_inv);
        }
    }
}
