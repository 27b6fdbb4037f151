/*
 * Grasshopper preview component that labels the grips, verts, edges, faces and links of a T-Spline
 * with text dots in the viewport. SolveInstance produces no outputs; it only stores the surface
 * and the five toggles in fields. DrawViewportWires and ClippingBox read those fields when
 * Grasshopper redraws. Each kind of dot gets its own fill colour and a one-letter prefix before
 * the index, such as "v12" or "e3".
 */
namespace PriroTraGH {
    using Rhino.Geometry;

    using System;

    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;

    using PriroTra;

    public class ComponentDrawIndexes : GH_Component {
        public ComponentDrawIndexes()
            : base("tsDrawIndexes", "tsDrawIdx",
            "Draw T-Spline component indices",
            "PriroTra", "Decompose") {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Grip", "g", "Whether to draw grip dots", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Vert", "v", "Whether to draw vert dots", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Edge", "e", "Whether to draw edge dots", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Face", "f", "Whether to draw face dots", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Link", "l", "Whether to draw link dots", GH_ParamAccess.item, false);

            pManager[0].Optional = false;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
        }

        public override bool IsPreviewCapable {
            get { return true; }
        }
        /// <summary>
        /// This state is handed from SolveInstance to the drawing code. SolveInstance resets these
        /// fields to the same defaults the input parameters declare.
        /// </summary>
        Surf m_surf;
        bool m_g;
        bool m_v;
        bool m_e;
        bool m_f;
        bool m_l;
        /// <summary>
        /// Nothing is drawn while the component is locked or before a surface has been stored.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args) {
            if (Locked) {
                return;
            }
            // All dots use black text on a fill colour that depends on the kind: green for grips,
            // red for verts, light blue for edges, yellow for faces and magenta for links.
            var black = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Black);
            var cg = System.Drawing.Color.FromArgb(80, 255, 80);
            var cv = System.Drawing.Color.FromArgb(255, 80, 80);
            var ce = System.Drawing.Color.FromArgb(180, 180, 255);
            var cf = System.Drawing.Color.FromArgb(255, 255, 80);
            var cl = System.Drawing.Color.FromArgb(255, 80, 255);

            base.DrawViewportWires(args);

            if (m_surf == null) {
                return;
            }

            if (m_g) {
                foreach (Grip g in m_surf.getAllGrips()) {
                    args.Display.DrawDot(Convert.toPoint3d(g.getPoint()), "g" + g.index.ToString(), cg, black);
                }
            }
            if (m_v) {
                foreach (Vert v in m_surf.getAllVerts()) {
                    args.Display.DrawDot(Convert.toPoint3d(v.getVertPoint()), "v" + v.index.ToString(), cv, black);
                }
            }
            if (m_e) {
                foreach (Edge e in m_surf.getAllEdges()) {
                    args.Display.DrawDot(Convert.toPoint3d(e.getEdgePoint()), "e" + e.index.ToString(), ce, black);
                }
            }
            if (m_f) {
                foreach (Face f in m_surf.getAllFaces()) {
                    args.Display.DrawDot(Convert.toPoint3d(f.getFacePoint()), "f" + f.index.ToString(), cf, black);
                }
            }
            // A link has no point of its own, so its dot sits halfway between its edge's point and
            // its vert's point. For example, (0,0,0) and (2,0,0) give (1,0,0).
            if (m_l) {
                foreach (Link l in m_surf.getAllLinks()) {
                    var p1 = Convert.toPoint3d(l.edge.getEdgePoint());
                    var p2 = Convert.toPoint3d(l.vert.getVertPoint());
                    var m = 0.5 * (p1 + p2);
                    args.Display.DrawDot(m, "l" + l.index.ToString(), cl, black);
                }
            }
        }
        /// <summary>
        /// An empty box is returned until a surface is stored, so the component adds nothing to the
        /// viewport bounds.
        /// </summary>
        public override BoundingBox ClippingBox {
            get {
                if (m_surf == null) {
                    return new BoundingBox();
                }
                return Convert.toBoundingBox(m_surf.boundingBox);
            }
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            // The fields are reset at the first iteration of every solve, so values from the
            // previous solve do not survive. With several input T-Splines each iteration
            // overwrites them, leaving only the last one read for drawing.
            if (DA.Iteration == 0) {
                m_surf = null;
                m_g = false;
                m_v = true;
                m_e = true;
                m_f = true;
                m_l = false;
            }

            var goo = new TSplineGoo();
            if (!DA.GetData("InTSpline", ref goo)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
                return;
            }
            // A failed read returns before any field below is touched, keeping whatever earlier
            // steps stored.
            if (!goo.IsValid) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
                return;
            }
            m_surf = goo.Value;
            // GetData leaves a field unchanged when its input has no data, so the values set at
            // iteration 0 act as fallbacks.
            DA.GetData("Grip", ref m_g);
            DA.GetData("Vert", ref m_v);
            DA.GetData("Edge", ref m_e);
            DA.GetData("Face", ref m_f);
            DA.GetData("Link", ref m_l);
        }

        public override Guid ComponentGuid {
            get { return new Guid("{DC5F3D6E-EC82-427E-AB19-1DAB298CE907}"); }
        }
        protected override System.Drawing.Bitmap Icon {
            get { return PriroTraGH.Properties.Resources.tsdrawindexes; }
        }
    }
}
