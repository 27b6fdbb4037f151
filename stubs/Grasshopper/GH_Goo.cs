// A plain stand-in for Grasshopper's goo types (not Grasshopper itself): the wrappers its
// parameters hold. The host's own mesh, brep and surface goos are held only as cast targets here.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo
    {
        bool CastTo<Q>(ref Q target);
    }

    public interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
        IGH_GeometricGoo DuplicateGeometry();
        IGH_GeometricGoo Transform(Transform xform);
    }

    public abstract class GH_GeometricGoo<T> : IGH_GeometricGoo
    {
        public T Value { get; set; }

        public abstract bool IsValid { get; }
        public abstract string TypeName { get; }
        public abstract string TypeDescription { get; }
        public abstract IGH_Goo Duplicate();
        public abstract IGH_GeometricGoo DuplicateGeometry();
        public abstract bool CastTo<Q>(ref Q target);

        public abstract BoundingBox Boundingbox { get; }
        public abstract BoundingBox GetBoundingBox(Transform xform);
        public abstract IGH_GeometricGoo Transform(Transform xform);
        public abstract IGH_GeometricGoo Morph(SpaceMorph xmorph);
    }

    public class GH_Mesh { public Mesh Value { get; set; } }

    public class GH_Brep { public Brep Value { get; set; } }

    /// <summary>
    /// A surface held as a one-face brep.
    /// </summary>
    public class GH_Surface { public Brep Value { get; set; } }
}
