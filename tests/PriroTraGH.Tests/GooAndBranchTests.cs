/*
 * Checks TSplineGoo as the host uses it (preview, bake, casts, transform and morph), then the
 * messages components print for missing, invalid or mismatched input. Tests that need a component
 * after the run keep the Runner and read r.Components by name. Others build a single component
 * with Runner.Create, set its input VolatileData by hand and call ComputeData. The static import
 * of ComponentTests supplies Run, Check, Items and the Flat, Grid and Cube definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GhRun;
using Grasshopper.Kernel;
using PriroTraGH;
using Rhino;
using Rhino.Geometry;
using Xunit;
using static ComponentTests;

// TSplineGoo as the host uses it, then the rules and error paths the components rest on.
public class GooAndBranchTests
{
    /// <summary>
    /// Raises each point by its own x, so (10, 0, 0) becomes (10, 0, 10) and any point with x = 0
    /// stays where it is.
    /// </summary>
    class Lift : SpaceMorph
    {
        public override Point3d MorphPoint(Point3d p) { return new Point3d(p.X, p.Y, p.Z + p.X); }
    }

    [Fact]
    public void PreviewDrawsTheCageAndSmoothMeshAndTheIndexDots()
    {
        // One runner serves both runs, so the later "preview d" still finds component d.
        var r = new Runner();
        string[] l = Run(Flat + "d = tsDrawIndexes TS=p.TS g=true v=false e=false f=false l=true\n" +
                         "preview p\npreview d", r);
        // Flat's 2 by 2 cage gives the 12 lines, and its smooth mesh is printed on the line
        // checked next.
        Assert.Contains("preview p: 12 lines, 1 meshes, 0 dots", l);
        Assert.Contains("  Mesh (V:81 F:64)", l);
        Assert.Contains("preview d: 0 lines, 0 meshes, 33 dots", l);
        Assert.Contains("  clipping box {-10, -10, 0} - {10, 10, 0}", l);
        Assert.Contains("  dot g8 at {10, 10, 0}", l);
        // Both dots lie on the y = -10 side between x = -10 and 0, a quarter and three quarters of
        // the way along.
        Assert.Contains("  dot l0 at {-7.5, -10, 0}", l);
        Assert.Contains("  dot l1 at {-2.5, -10, 0}", l);
        // Locking the component makes its next preview draw nothing.
        r.Components["d"].Locked = true;
        Assert.Equal("preview d: 0 lines, 0 meshes, 0 dots", Run("preview d", r)[0]);
    }

    [Fact]
    public void BakeAddsTheSmoothBrepToTheActiveDocument()
    {
        var r = new Runner();
        // A new active document is set first because bake adds to RhinoDoc.ActiveDoc, and the test
        // then looks the object up there.
        RhinoDoc.ActiveDoc = new RhinoDoc();
        string line = Run(Flat + "bake p.TS", r).Single(x => x.StartsWith("bake"));
        Assert.EndsWith("(objects: 1)", line);
        // The third space-separated word of the bake line is parsed as the baked object's Guid.
        // Its 64 faces match the 64 faces of Flat's smooth mesh.
        var brep = (Brep)RhinoDoc.ActiveDoc.Objects.Find(Guid.Parse(line.Split(' ')[2])).Geometry;
        Assert.Equal(64, brep.Faces.Count);
    }

    [Fact]
    public void CastsGiveMeshBrepAndSurfaceOnlyForAGrid()
    {
        // Flat casts to a one-face surface. The closed Cube gives nothing as a surface but still
        // converts to a Brep.
        Check(Flat + Cube + "cast p.TS mesh\ncast p.TS brep\ncast p.TS surface\ncast c.TS surface\ncast c.TS brep",
              "cast p.TS mesh: Mesh (V:81 F:64)|cast p.TS brep: Brep (F:64 E:144)" +
              "|cast p.TS surface: Surface Brep (F:1 E:4)" +
              "|cast c.TS surface: nothing|cast c.TS brep: Brep (F:96 E:192)");
    }

    [Fact]
    public void TransformMovesACopyAndLeavesTheSourceAlone()
    {
        // Each transform line starts from the unchanged p.TS, not from the previous result.
        // Rotating 90° about z maps the box {0,0,0}-{4,2,0} to x in [-2, 0] and y in [0, 4]. The
        // move alone shifts the original box by (1, 2, 3).
        Check("p = tsPlane X=interval(0,4) Y=interval(0,2)\ntransform p.TS rotate(90,0,0,1)\n" +
              "transform p.TS move(1,2,3)\ntransform p.TS scale(1)",
              "transform p.TS: TSpline (G:9 V:9 E:12 F:4) box {-2, 0, 0} - {0, 4, 0}" +
              "|transform p.TS: TSpline (G:9 V:9 E:12 F:4) box {1, 2, 3} - {5, 4, 3}" +
              "|transform p.TS: TSpline (G:9 V:9 E:12 F:4) box {0, 0, 0} - {4, 2, 0}");
    }

    [Fact]
    public void MorphMovesEveryGripOfACopy()
    {
        var r = new Runner();
        Run(Flat, r);
        // The goo to morph is the first item of component p's first output.
        var goo = (TSplineGoo)r.Components["p"].Params.Output[0].VolatileData[0];
        // The morph is applied to a duplicate so the original can be checked afterwards.
        var morphed = (TSplineGoo)((TSplineGoo)goo.DuplicateGeometry()).Morph(new Lift());
        // Flat lies at z = 0, so after Lift every grip's z must equal its x to 9 decimal places.
        Assert.All(morphed.Value.getAllGrips(), g => Assert.Equal(g.getPoint().x, g.getPoint().z, 9));
        // This makes sure the morph moved something: grips with x ≠ 0 must have risen.
        Assert.Contains(morphed.Value.getAllGrips(), g => g.getPoint().z != 0);
        // The source goo still has every grip at z = 0.
        Assert.All(goo.Value.getAllGrips(), g => Assert.Equal(0, g.getPoint().z));
    }

    [Fact]
    public void OneSurfaceInTwoWrappersIsBridgedAsOneAndAnInvalidOneHasAnEmptyBox()
    {
        var r = new Runner();
        Run(Cube, r);
        var goo = (TSplineGoo)r.Components["c"].Params.Output[0].VolatileData[0];
        // The bridge is built by hand so TS0 and TS1 can hold two different wrappers, the goo and
        // its Duplicate.
        GH_Component b = Runner.Create("tsBridge");
        b.Params.Input.Find(p => p.NickName == "TS0").VolatileData = new List<object> { goo };
        b.Params.Input.Find(p => p.NickName == "TS1").VolatileData = new List<object> { goo.Duplicate() };
        b.Params.Input.Find(p => p.NickName == "f0").VolatileData = new List<object> { 0 };
        b.Params.Input.Find(p => p.NickName == "f1").VolatileData = new List<object> { 1 };
        b.ComputeData();
        // Bridging faces 0 and 1 across the two wrappers gives the same G:16 result as bridging
        // the cube with itself, so the two are taken as one surface.
        Assert.Equal("TSpline (G:16 V:16 E:32 F:16)", b.Params.Output[0].VolatileData.Single().ToString());
        // A TSplineGoo made with no value reports BoundingBox.Empty as its clipping box.
        Assert.Equal(BoundingBox.Empty, ((IGH_PreviewData)new TSplineGoo()).ClippingBox);
    }

    /// <summary>
    /// The level in each case, Error or Warning, is the one that component reports. The tsPlane X=5
    /// case and the tsMatch case without TE expect no message at all, only an empty TS output.
    /// </summary>
    [Theory]
    [InlineData("c = tsCompress", "c: Error: Unable to get input T-Spline|c.TS (none)")]
    [InlineData("c = tsConvert G=line(0,0,0,1,0,0)", "c: Error: Unable to get input T-Spline")]
    [InlineData("c = tsDecomposeVert", "c: Warning: Unable to get input T-Spline")]
    [InlineData("c = tsDrawIndexes", "c: Error: Unable to get input T-Spline")]
    [InlineData("c = tsVertInfo", "c: Error: Unable to get input T-Spline")]
    [InlineData("c = tsCone B=5", "c: Warning: Unable to get input base plane")]
    [InlineData("c = tsCylinder B=5", "c: Error: Unable to get input base plane")]
    [InlineData("c = tsPlane X=5", "c.TS (none)|!c:")]
    [InlineData("c = tsSphere", "c: Error: Unable to get input sphere surface")]
    [InlineData(Flat + "c = tsSphere S=p.TS", "c: Error: Input surface was not recognized as a sphere")]
    [InlineData(Flat + "c = tsQuadball S=p.TS", "c: Error: Input surface was not recognized as a quadball")]
    [InlineData("c = tsExtrudeCurve", "c: Error: Unable to get input curves")]
    [InlineData("c = tsFromLines", "c: Error: Unable to get input curves")]
    [InlineData("c = tsPipe", "c: Warning: Unable to get input curves")]
    [InlineData(Flat + "c = tsExtrude TS=p.TS", "c: Warning: Unable to get input curves")]
    [InlineData(Flat + "c = tsExtrudeAlongCurve TS=p.TS", "c: Error: Unable to get input curves")]
    [InlineData(Flat + "c = tsExtrudeAlongCurve TS=p.TS C=line(0,0,0,0,0,1)", "c: Error: Unable to get input segments")]
    [InlineData(Flat + "c = tsMatch TS=p.TS", "c.TS (none)|!c:")]
    [InlineData(Flat + "c = tsMatch TS=p.TS TE=[0]", "c: Error: Error while computing the match")]
    [InlineData(Flat + "c = tsSelection TS=p.TS Fs=[1]", "c: Error: Input operation not valid|c.Fs = 1")]
    [InlineData(Flat + "c = tsTransform TS=p.TS vs=[2]", "c: Error: Unable to get transforms")]
    [InlineData(Cube + "b = tsBridge TS0=c.TS", "b: Error: Insufficient input")]
    [InlineData(Cube + "b = tsBridge TS0=c.TS f0=[0] e0=[0] f1=[1]",
                "b: Error: Should have either edges or faces for each side of the bridge, not both for a single side")]
    [InlineData(Cube + "b = tsBridge TS0=c.TS f0=[0] e1=[5]", "b: Error: Orientation information is unusable")]
    [InlineData(Cube + "b = tsBridge TS0=c.TS f0=[0] f1=[0]", "b: Error: Error during bridge build|b.TS (none)")]
    [InlineData("b = tsBox XF=0", "b: Error: buildBox error...")]
    [InlineData("b = tsCone R=-1", "b: Warning: buildCone error...")]
    [InlineData("b = tsCylinder AF=2", "b: Error: buildCylinder error...")]
    [InlineData("b = tsPlane XF=0", "b: Error: buildPlane error...")]
    [InlineData("b = tsSphere S=sphere(0,0,0,1) AF=2", "b: Error: buildSphere error...")]
    [InlineData("b = tsQuadball S=sphere(0,0,0,1) F=0", "b: Error: buildQuadball error...")]
    [InlineData("b = tsTorus Ri=0", "b: Warning: buildTorus error...")]
    [InlineData("b = tsFromLines L=[line(0,0,0,1,0,0)]", "b: Error: FromLines error...")]
    [InlineData("b = tsPipe Cs=line(0,0,0,0,0,5) JS=\"other\"", "b: Warning: Piping error...")]
    public void MissingAndInvalidInputsAreReported(string definition, string expected) { Check(definition, expected); }

    /// <summary>
    /// Each component gets a TSplineGoo with no value as its first input. The second column is the
    /// message level it must raise.
    /// </summary>
    [Theory]
    [InlineData("tsConvert", "Error")]
    [InlineData("tsCompressIndices", "Error")]
    [InlineData("tsBridge", "Error")]
    [InlineData("tsExtrude", "Warning")]
    [InlineData("tsExtrudeAlongCurve", "Error")]
    [InlineData("tsMatch", "Error")]
    [InlineData("tsThicken", "Error")]
    [InlineData("tsTransform", "Error")]
    [InlineData("tsSelection", "Error")]
    [InlineData("tsDecomposeEdge", "Error")]
    [InlineData("tsDecomposeFace", "Error")]
    [InlineData("tsDecomposeVert", "Warning")]
    [InlineData("tsDrawIndexes", "Error")]
    [InlineData("tsEdgeInfo", "Error")]
    [InlineData("tsFaceInfo", "Error")]
    [InlineData("tsVertInfo", "Error")]
    public void AnInvalidSurfaceIsReportedAndNothingIsOutput(string component, string level)
    {
        GH_Component c = Runner.Create(component);
        // Only the first input is set, and the check below looks for the invalid-surface message
        // among whatever messages result.
        c.Params.Input[0].VolatileData = new List<object> { new TSplineGoo() };
        c.ComputeData();
        // The message key is compared by its name, so "Error" matches the Error level.
        Assert.Contains(c.Messages, m => m.Key.ToString() == level && m.Value.StartsWith("Input mesh is not valid"));
        // Every output must stay empty after the failed solve.
        Assert.All(c.Params.Output, p => Assert.Empty(p.VolatileData));
    }

    /// <summary>
    /// In the second pipe case, 3 end radii for 2 curves are refused because only 4 (two ends per
    /// curve) or 1 are accepted, as the expected warning text states.
    /// </summary>
    [Theory]
    // ComponentTransform: one transform serves every target; otherwise the counts must match.
    [InlineData(Flat + "t = tsTransform TS=p.TS vs=[2,4] Xs=move(0,0,1)\nv = tsVertInfo TS=t.TS vs=[2,4]",
                "v.P = {0, 0, 1}|v.P = {0, 10, 1}|!t:")]
    [InlineData(Flat + "t = tsTransform TS=p.TS vs=[2,4] Xs=[move(0,0,1),move(0,0,2),move(0,0,3)]",
                "t: Error: The number of transforms didn't match the number of items to transform|t.TS (none)")]
    [InlineData(Flat + "t = tsTransform TS=p.TS Xs=move(0,0,1)",
                "t: Error: The number of transforms didn't match the number of items to transform")]
    // ComponentPipe: a single value serves every curve (or end); another count is dropped with a warning.
    [InlineData("q = tsPipe Cs=[line(0,0,0,0,0,5),line(3,0,0,3,0,5)] S=[3]",
                "q.TS = TSpline (G:32 V:32 E:56 F:24)|!q:")]
    [InlineData("q = tsPipe Cs=[line(0,0,0,0,0,5),line(3,0,0,3,0,5)] S=[3,4,5] Rd=[1,2,3]",
                "q.TS = TSpline (G:16 V:16 E:24 F:8)" +
                "|q: Warning: Ignoring curve segments due to size mismatch " +
                "(2 curves, 3 curve segments, 2 or 1 expected)" +
                "|q: Warning: Ignoring end radii due to size mismatch (2 curves, 3 end radii, 4 or 1 expected)")]
    [InlineData("q = tsPipe Cs=line(0,0,0,0,0,5) Rd=2\ntransform q.TS scale(1)",
                "transform q.TS: TSpline (G:8 V:8 E:12 F:4) box {-2, -2, 0} - {2, 2, 5}")]
    // ComponentBridge: one alignment vert (or one that is no vert) is dropped with a warning.
    [InlineData(Cube + "b = tsBridge TS0=c.TS f0=[0] f1=[1] av0=0",
                "b: Warning: Only one alignment vertex specified, ignoring.  You need two verts to be useful" +
                "|b.TS = TSpline (G:16 V:16 E:32 F:16)")]
    [InlineData(Cube + "b = tsBridge TS0=c.TS f0=[0] f1=[1] av0=0 av1=99",
                "b: Warning: Only one alignment vertex specified...")]
    [InlineData(Cube + "b = tsBridge TS0=c.TS f0=[0] f1=[1] av0=0 av1=4", "b.TS = TSpline (G:16 V:16 E:32 F:16)|!b:")]
    // ComponentBridge: a second surface joins a copy of the first and stays as it was;
    // the same one twice is one surface.
    [InlineData(Cube + "d = tsBox XF=1 YF=1 ZF=1 B=box(3,0,0,4,1,1)\nb = tsBridge TS0=c.TS TS1=d.TS f0=[5] f1=[4]\n" +
                "k = tsConvert G=d.TS",
                "b.TS = TSpline (G:24 V:24 E:44 F:22)|k.TS = TSpline (G:8 V:8 E:12 F:6)")]
    [InlineData(Cube + "b = tsBridge TS0=c.TS TS1=c.TS f0=[0] f1=[1]\nk = tsConvert G=c.TS",
                "b.TS = TSpline (G:16 V:16 E:32 F:16)|k.TS = TSpline (G:8 V:8 E:12 F:6)")]
    // ComponentExtrudeAlongCurve: the last segment count serves the curves after it.
    [InlineData(Flat + "x = tsExtrudeAlongCurve TS=p.TS C=[line(-5,-5,0,-5,-5,2),line(5,5,0,5,5,2)] segs=2",
                "x.TS = TSpline (G:25 V:25 E:44 F:20)|!x:")]
    public void ComponentRules(string definition, string expected) { Check(definition, expected); }

    /// <summary>
    /// The unknown op "nope" must produce exactly these two error lines, in this order, and no
    /// other line starting with "s: ".
    /// </summary>
    [Fact]
    public void AnUnknownOperationIsReportedOnceAndPassesTheSelectionThrough()
    {
        string[] l = Run(Grid + "s = tsSelection TS=g.TS Op=\"nope\" N=3 Fs=[4] Es=[1]");
        Assert.Equal(new[] { "s: Error: Input operation not valid",
                             "s: Error: Please try one of the valid functions: grow, shrink, selectLoop, loopGrow, " +
                             "loopShrink, selectRange, selectRing, ringGrow, ringShrink, translateSelectionNorth, " +
                             "translateSelectionSouth, translateSelectionEast, translateSelectionWest, " +
                             "convertSelection" },
                     l.Where(x => x.StartsWith("s: ")));
        // The input selection Es=[1] and Fs=[4] comes out unchanged, which gives "1|4".
        Assert.Equal("1|4", Items(l, "s.Es") + "|" + Items(l, "s.Fs"));
    }
}
