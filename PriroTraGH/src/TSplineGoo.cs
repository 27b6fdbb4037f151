/*
 * Grasshopper goo type that carries a T-Spline Surf through a definition and lets it be previewed,
 * transformed, cast to Rhino geometry and baked. Copies made by Duplicate and DuplicateGeometry
 * share the same Surf. Transform and Morph replace Value with a duplicate before changing it, so
 * other holders keep the unchanged surface. Shaded preview converts the surface to a Rhino Mesh
 * held in a cache tagged with a topology version, while wire preview draws straight lines between
 * each edge's verts. Casting tries a single surface, then a Brep, then a mesh, depending on which
 * wrapper the requested type accepts.
 */
namespace PriroTraGH {
    using Rhino.Geometry;

    using System;

    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;

    using PriroTra;

    public class TSplineGoo : GH_GeometricGoo<Surf>, IGH_PreviewData, IGH_BakeAwareData {
        public TSplineGoo() {
            Value = null;
            clearCacheMesh();
        }
        /// <summary>
        /// A valid Surf is duplicated so the goo owns its own copy. An invalid one leaves Value
        /// null, which makes IsValid false.
        /// </summary>
        public TSplineGoo(Surf other) {
            if (other.isValid) {
                Value = other.duplicate();
            }
            else {
                Value = null;
            }
            clearCacheMesh();
        }
        /// <summary>
        /// The other goo's Surf is shared rather than copied. The cached mesh is not carried over
        /// and is rebuilt on demand.
        /// </summary>
        public TSplineGoo(TSplineGoo other) {
            Value = other.Value;
            clearCacheMesh();
        }

        /// <summary>
        /// These fields hold the preview mesh and the topology version it belongs to. A version of
        /// 0 with a null mesh means nothing is cached.
        /// </summary>
        protected Mesh m_cacheMeshValue;
        protected int m_cacheMeshVersion;
        private void clearCacheMesh() {
            m_cacheMeshVersion = 0;
            m_cacheMeshValue = null;
        }
        /// <summary>
        /// Compares the surface's current topology version with the stored one. On a mismatch the
        /// old mesh is dropped before converting, so a failed toMesh (zero pointer) leaves no mesh
        /// rather than a stale one.
        /// </summary>
        private void ensureCacheMeshUpToDate() {
            if (!IsValid) {
                clearCacheMesh();
                return;
            }

            int curTopVersion = Value.getTopologyVersion();
            if (curTopVersion != m_cacheMeshVersion) {
                m_cacheMeshValue = null;
                IntPtr meshPtr = Value.toMesh();
                if (meshPtr != IntPtr.Zero) {
                    m_cacheMeshValue = (Mesh)Rhino.Runtime.Interop.CreateFromNativePointer(meshPtr);
                }
            }
        }

        public override IGH_Goo Duplicate() {
            return new TSplineGoo(this);
        }
        public override IGH_GeometricGoo DuplicateGeometry() {
            return new TSplineGoo(this);
        }

        /// <summary>
        /// A null Value and a Surf that fails isValid both count as invalid. The members below
        /// check this before reading Value, except Transform and Morph.
        /// </summary>
        public override bool IsValid {
            get { return Value != null && Value.isValid; }
        }
        public override string TypeName
        {
            get { return "TSpline"; }
        }
        public override string TypeDescription
        {
            get { return "TSpline surface"; }
        }
        /// <summary>
        /// A valid surface gives text such as "TSpline (G:16 V:16 E:24 F:9)", listing grip, vert,
        /// edge and face counts.
        /// </summary>
        public override string ToString() {
            if (!IsValid) {
                return "TSpline (invalid)";
            }
            return "TSpline (G:" + Value.getGripCount() + " V:" + Value.getVertCount() + " E:" + Value.getEdgeCount() + " F:" + Value.getFaceCount() + ")";
        }

        public override BoundingBox Boundingbox
        {
            get { return IsValid ? Convert.toBoundingBox(Value.boundingBox) : BoundingBox.Empty; }
        }
        public override BoundingBox GetBoundingBox(Transform xform) {
            return IsValid ? Convert.toBoundingBox(Value.getBoundingBox(Convert.toXform(xform))) : BoundingBox.Empty;
        }

        /// <summary>
        /// Value is swapped for a duplicate before being changed in place, so a Surf shared with
        /// copies from Duplicate stays as it was. The same goo instance is returned.
        /// </summary>
        public override IGH_GeometricGoo Transform(Transform xform) {
            Value = Value.duplicate();
            Value.transform(Convert.toXform(xform));
            return this;
        }
        /// <summary>
        /// Only grip positions move: each grip's point is passed through MorphPoint and written
        /// back, while the topology stays the same.
        /// </summary>
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) {
            Value = Value.duplicate();
            Grip[] grips = Value.getAllGrips();
            foreach (Grip g in grips) {
                var gp = Convert.toPoint3d(g.getPoint());
                var n = xmorph.MorphPoint(gp);
                g.setPoint(Convert.toPoint4d(n));
            }
            return this;
        }

        /// <summary>
        /// T may accept several wrappers at once. An object target, for example, accepts all three,
        /// and the branches below then try surface, Brep and mesh in that order, returning the
        /// first that converts.
        /// </summary>
        public override bool CastTo<T>(ref T target) {
            if (!IsValid) {
                return false;
            }

            bool retrieveMesh = false;
            bool retrieveBrep = false;
            bool retrieveSurf = false;
            if (typeof(T).IsAssignableFrom(typeof(GH_Mesh))) {
                retrieveMesh = true;
            }
            if (typeof(T).IsAssignableFrom(typeof(GH_Brep))) {
                retrieveBrep = true;
            }
            if (typeof(T).IsAssignableFrom(typeof(GH_Surface))) {
                retrieveSurf = true;
            }

            // Surface and Brep results are kept only when TryConvertBrep succeeds and the Brep is
            // valid; otherwise the next kind is tried. A single surface is stored as a Brep inside
            // the GH_Surface.
            if (retrieveSurf) {
                IntPtr ptr = Value.toSingleSurface();
                if (ptr != IntPtr.Zero) {
                    Brep brep = Brep.TryConvertBrep(Rhino.Runtime.Interop.CreateFromNativePointer(ptr));
                    if (brep != null && brep.IsValid) {
                        GH_Surface ghs = new GH_Surface();
                        ghs.Value = brep;
                        object obj = ghs;
                        target = (T)obj;
                        return true;
                    }
                }
            }
            if (retrieveBrep) {
                IntPtr ptr = Value.toBrep();
                if (ptr != IntPtr.Zero) {
                    Brep brep = Brep.TryConvertBrep(Rhino.Runtime.Interop.CreateFromNativePointer(ptr));
                    if (brep != null && brep.IsValid) {
                        GH_Brep ghb = new GH_Brep();
                        ghb.Value = brep;
                        object obj = ghb;
                        target = (T)obj;
                        return true;
                    }
                }
            }
            if (retrieveMesh) {
                IntPtr ptr = Value.toMesh();
                if (ptr != IntPtr.Zero) {
                    Mesh mesh = (Mesh)Rhino.Runtime.Interop.CreateFromNativePointer(ptr);
                    GH_Mesh ghm = new GH_Mesh();
                    ghm.Value = mesh;
                    object obj = ghm;
                    target = (T)obj;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shaded preview refreshes the cached mesh first and draws nothing if no mesh could be
        /// produced.
        /// </summary>
        void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args) {
            var display = args.Pipeline;
            if (!IsValid) {
                return;
            }

            ensureCacheMeshUpToDate();
            if (m_cacheMeshValue != null) {
                display.DrawMeshShaded(m_cacheMeshValue, args.Material);
            }
        }
        void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args) {
            if (!IsValid) {
                return;
            }

            var display = args.Pipeline;
            // Each edge is drawn as one straight segment between the points of the verts returned
            // by getVert(true) and getVert(false).
            foreach (Edge e in Value.getAllEdges()) {
                var v1 = e.getVert(true);
                var v2 = e.getVert(false);
                var p1 = Convert.toPoint3d(v1.getVertPoint());
                var p2 = Convert.toPoint3d(v2.getVertPoint());
                display.DrawLine(p1, p2, args.Color, args.Thickness);
            }
        }

        BoundingBox IGH_PreviewData.ClippingBox
        {
            get { return Boundingbox; }
        }

        /// <summary>
        /// The surface is added through addToActiveDocument, where Guid.Empty signals failure, and
        /// the supplied attributes are then applied through doc. The bake counts as successful only
        /// if that attribute change succeeds.
        /// </summary>
        bool IGH_BakeAwareData.BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, out Guid obj_guid) {
            obj_guid = Guid.Empty;
            if (!IsValid) {
                return false;
            }

            obj_guid = Value.addToActiveDocument();
            if (obj_guid == Guid.Empty) {
                return false;
            }
            return doc.Objects.ModifyAttributes(obj_guid, att, false);
        }
    }
}
