/*
 * Runs T-spline component definitions through a Runner and checks the lines it prints. Run feeds
 * each line of a definition to one Runner, so later lines can read outputs that earlier lines
 * named. Check and Items then compare the expected text with those printed lines. Flat, Grid and
 * Cube end in a newline so that another line can be appended after them, and both theories here
 * build their definitions that way.
 */
using System.Collections.Generic;
using System.Linq;
using GhRun;
using Grasshopper.Kernel;
using PriroTraGH;
using Rhino.Geometry;
using Xunit;

// Each component through the runner's own path: a definition in, its printed lines checked.
public class ComponentTests
{
    internal const string Flat = "p = tsPlane\n";          // 2 by 2 faces over [-10, 10]²; vert 2 at the centre
    internal const string Grid = "g = tsPlane XF=3 YF=3\n"; // 3 by 3 faces, 16 verts, 24 edges
    internal const string Cube = "c = tsBox XF=1 YF=1 ZF=1\n"; // face 0 at z = 0, face 1 at z = 1

    /// <summary>
    /// The lines that a definition prints, run by the runner given or a new one.
    /// </summary>
    internal static string[] Run(string definition, Runner r = null)
    {
        // Passing a runner lets the caller keep the components a definition created and run more
        // lines against them later. Without one, each call starts empty.
        r = r ?? new Runner();
        // The text each line prints is concatenated, carriage returns are dropped so no line keeps
        // a trailing \r, and the whole is split on '\n'. If the output ends in a newline, the last
        // entry is an empty string.
        return string.Concat(definition.Split('\n').Select(r.RunLine)).Replace("\r", "").Split('\n');
    }

    /// <summary>
    /// Each '|'-separated part must be a printed line; one ending in "..." starts a line,
    /// one starting with "!" must start none.
    /// </summary>
    internal static void Check(string definition, string expected)
    {
        // The definition runs on a fresh runner, so a check never sees components made by another
        // test.
        string[] lines = Run(definition);
        foreach (string e in expected.Split('|'))
        {
            // There are three kinds of part. "!c:" passes only when no line starts with "c:". "b:
            // Error: buildBox error..." passes when some line starts with "b: Error: buildBox
            // error". Anything else must equal a whole line, so "c.TS (none)|!c:" asks for that
            // exact line and no message from c.
            if (e.StartsWith("!")) { Assert.DoesNotContain(lines, l => l.StartsWith(e.Substring(1))); }
            else if (e.EndsWith("...")) { Assert.Contains(lines, l => l.StartsWith(e.Substring(0, e.Length - 3))); }
            else { Assert.Contains(e, lines); }
        }
    }

    /// <summary>
    /// The items printed for NAME.OUT, joined by ",".
    /// </summary>
    internal static string Items(string[] lines, string output)
    {
        // Only lines of the form "NAME.OUT = value" count, and the name plus the three characters
        // of " = " are cut off, so "s.Gs = 13" gives "13". A line such as "d.N (none)" is not
        // counted, and no match gives an empty string.
        return string.Join(",", lines
            .Where(l => l.StartsWith(output + " = "))
            .Select(l => l.Substring(output.Length + 3)));
    }

    /// <summary>
    /// Each case is a definition and the '|'-separated parts that Check expects. Cases ending in
    /// "transform X scale(1)" use that line to print the surface's counts and bounding box, which
    /// scale(1) leaves unchanged as the transform test in the other class shows.
    /// </summary>
    [Theory]
    [InlineData("b = tsBox XF=[1,2,3]",
                "b.TS = TSpline (G:18 V:18 E:32 F:16)|b.TS = TSpline (G:26 V:26 E:48 F:24)" +
                "|b.TS = TSpline (G:34 V:34 E:64 F:32)")]
    [InlineData("b = tsBox B=box(0,0,0,2,1,3)\ntransform b.TS scale(1)",
                "transform b.TS: TSpline (G:26 V:26 E:48 F:24) box {0, 0, 0} - {2, 1, 3}")]
    [InlineData("b = tsCone\ntransform b.TS scale(1)",
                "transform b.TS: TSpline (G:33 V:33 E:64 F:32) box {-0.5, -0.5, 0} - {0.5, 0.5, 1}")]
    [InlineData("b = tsCylinder R=2 H=3\ntransform b.TS scale(1)",
                "transform b.TS: TSpline (G:40 V:40 E:72 F:32) box {-2, -2, 0} - {2, 2, 3}")]
    [InlineData("b = tsPlane P=plane(0,0,5) X=interval(0,4) Y=interval(0,2) XF=1 YF=1\ntransform b.TS scale(1)",
                "transform b.TS: TSpline (G:4 V:4 E:4 F:1) box {0, 0, 5} - {4, 2, 5}")]
    [InlineData("b = tsQuadball S=sphere(0,0,0,2) F=2\ntransform b.TS scale(1)",
                "transform b.TS: TSpline (G:26 V:26 E:48 F:24) box {-2, -2, -2} - {2, 2, 2}")]
    [InlineData("b = tsSphere S=sphere(1,1,1,1)\ntransform b.TS scale(1)",
                "transform b.TS: TSpline (G:26 V:26 E:56 F:32) box {0, 0, 0} - {2, 2, 2}")]
    [InlineData("b = tsTorus\ntransform b.TS scale(1)",
                "transform b.TS: TSpline (G:32 V:32 E:64 F:32) box {-1.2, -1.2, -0.2} - {1.2, 1.2, 0.2}")]
    [InlineData("b = tsFromLines L=[line(0,0,0,1,0,0),line(1,0,0,1,1,0),line(1,1,0,0,1,0),line(0,1,0,0,0,0)]",
                "b.TS = TSpline (G:4 V:4 E:4 F:1)")]
    [InlineData("b = tsExtrudeCurve C=polyline(0,0,0,1,0,0,2,0,0)\ntransform b.TS scale(1)",
                "b.CE = 0|b.CE = 4|b.NE = 2|b.NE = 6" +
                "|transform b.TS: TSpline (G:6 V:6 E:7 F:2) box {0, 0, 0} - {2, 0, 1}")]
    [InlineData("b = tsPipe Cs=[line(0,0,0,0,0,5),line(0,0,5,0,5,5)] R=0.5", "b.TS = TSpline (G:12 V:12 E:20 F:8)")]
    [InlineData(Cube + "b = tsConvert G=c.TS", "b.TS = TSpline (G:8 V:8 E:12 F:6)")]
    [InlineData(Cube + "b = tsBridge TS0=c.TS f0=[0] f1=[1] s=2", "b.TS = TSpline (G:12 V:12 E:24 F:12)")]
    [InlineData(Cube + "b = tsBridge TS0=c.TS f0=[0] f1=[1]\nk = tsCompress TS=b.TS\nd = tsdface TS=k.TS",
                "b.TS = TSpline (G:16 V:16 E:32 F:16)|d.A = 0|d.A = 15")]
    [InlineData(Flat + "x = tsExtrude TS=p.TS C=[line(-5,-5,0,-5,-5,2)]\ni = tsFaceInfo TS=x.TS fs=[0]",
                "x.TS = TSpline (G:13 V:13 E:20 F:8)|i.P = {-5, -5, 2}")]
    [InlineData(Flat + "x = tsExtrudeAlongCurve TS=p.TS C=polyline(-5,-5,0,-5,-5,1,-5,-5,3) segs=2\n" +
                "i = tsFaceInfo TS=x.TS fs=[0]",
                "x.TS = TSpline (G:17 V:17 E:28 F:12)|i.P = {-5, -5, 3}")]
    [InlineData(Flat + "m = tsMatch TS=p.TS TE=[0,7] C=line(-10,-10,3,10,-10,3) Cont=0\n" +
                "v = tsVertInfo TS=m.TS vs=[0,1,6,3]",
                "v.P = {-10, -10, 3}|v.P = {0, -10, 3}|v.P = {10, -10, 3}|v.P = {-10, 0, 0}")]
    [InlineData(Flat + "t = tsThicken TS=p.TS off=1\ntransform t.TS scale(1)",
                "transform t.TS: TSpline (G:18 V:18 E:32 F:16) box {-10, -10, 0} - {10, 10, 1}")]
    [InlineData(Flat + "t = tsThicken TS=p.TS offv=vector(0,0,-2)\ntransform t.TS scale(1)",
                "transform t.TS: TSpline (G:18 V:18 E:32 F:16) box {-10, -10, -2} - {10, 10, 0}")]
    [InlineData(Flat + "t = tsTransform TS=p.TS vs=[2] Xs=move(0,0,1)\nv = tsVertInfo TS=t.TS vs=[2]",
                "v.P = {0, 0, 1}")]
    [InlineData(Flat + "t = tsTransform TS=p.TS uvn=false fs=[0] Xs=move(1,0,0)\nv = tsVertInfo TS=t.TS vs=[0,2,8]",
                "v.P = {-9, -10, 0}|v.P = {1, 0, 0}|v.P = {10, 10, 0}")]
    [InlineData(Flat + "d = tsDecomposeEdge TS=p.TS",
                "d.N (none)|d.B = 0|d.B = 3|d.B = 5|d.B = 6|d.B = 7|d.B = 8|d.B = 10|d.B = 11" +
                "|d.I = 1|d.I = 2|d.I = 4|d.I = 9")]
    [InlineData(Grid + "d = tsDecomposeFace TS=g.TS", "d.R = 0|d.R = 8|d.N (none)|d.I = 4|d.B = 3|d.B = 5")]
    [InlineData("l = tsFromLines L=[line(0,0,0,1,0,0),line(1,0,0,0,1,0),line(0,1,0,0,0,0)]\n" +
                "d = tsDecomposeFace TS=l.TS",
                "d.N = 0|d.R (none)|d.B = 0|d.I (none)")]
    [InlineData(Cube + "d = tsDecomposeVert TS=c.TS", "d.S = 0|d.S = 7|d.R (none)|d.B (none)|d.I = 7")]
    [InlineData(Grid + "d = tsDecomposeVert TS=g.TS",
                "d.R = 15|d.S (none)|d.T (none)|d.N (none)|d.I = 2|d.I = 4|d.I = 9|d.I = 10|d.B = 0|d.B = 15")]
    [InlineData(Flat + "i = tsEdgeInfo TS=p.TS es=[1]\nj = tsEdgeInfo TS=p.TS",
                "i.P = {0, -5, 0}|i.U = {0, 1, 0}|i.V = {-1, 0, 0}|i.N = {0, 0, 1}|i.brd = false|i.man = true" +
                "|i.line = {0, -10, 0} -> {0, 0, 0}|j.idx = 11")]
    [InlineData(Cube + "i = tsFaceInfo TS=c.TS fs=[1]\nj = tsFaceInfo TS=c.TS",
                "i.P = {0.5, 0.5, 1}|i.N = {0, 0, 1}|i.idx = 1|i.val = 4|i.sides = 4|j.idx = 5")]
    [InlineData(Cube + "i = tsVertInfo TS=c.TS vs=[0]\nj = tsVertInfo TS=c.TS",
                "i.P = {0, 0, 0}|i.star = true|i.t = false|i.man = true|i.val = 3|i.fval = 3|j.idx = 7")]
    public void ComponentSolves(string definition, string expected) { Check(definition, expected); }

    /// <summary>
    /// Each op carries its own closing quote because the test opens it after Op=, so the first case
    /// reads Op="translateSelectionNorth" Gs=[9] Es=[13] Fs=[4] on the 3 by 3 Grid. The other
    /// columns are the grip, edge and face indices expected after the move.
    /// </summary>
    [Theory]
    [InlineData("translateSelectionNorth\" Gs=[9] Es=[13] Fs=[4]", "13", "4", "5")]
    [InlineData("translateSelectionEast\" Gs=[9] Es=[13] Fs=[4]", "8", "13", "7")]
    [InlineData("translateSelectionSouth\" Gs=[9] Es=[13] Fs=[4]", "2", "20", "3")]
    [InlineData("translateSelectionWest\" Gs=[9] Es=[13] Fs=[4]", "10", "13", "1")]
    public void SelectionOperation(string op, string grips, string edges, string faces)
    {
        string[] lines = Run(Grid + "s = tsSelection TS=g.TS Op=\"" + op);
        // One moved index per output joins to a string such as "13|4|5" for the North case.
        Assert.Equal(grips + "|" + edges + "|" + faces,
                     Items(lines, "s.Gs") + "|" + Items(lines, "s.Es") + "|" + Items(lines, "s.Fs"));
        // No line starting with "s: " means the component raised no message for a valid operation.
        Assert.DoesNotContain(lines, l => l.StartsWith("s: "));
    }
}
