// A plain stand-in for Grasshopper's goo types (not Grasshopper itself): the wrappers its
// parameters hold. The host's own mesh, brep and surface goos are held only as cast targets here.
using System;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo
    {
        bool IsValid { get; }
        string TypeName { get; }
        string TypeDescription { get; }
        IGH_Goo Duplicate();
        bool CastTo<Q>(ref Q target);
    }

    public interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
        BoundingBox GetBoundingBox(Transform xform);
        IGH_GeometricGoo DuplicateGeometry();
        IGH_GeometricGoo Transform(Transform xform);
        IGH_GeometricGoo Morph(SpaceMorph xmorph);
    }

    public abstract class GH_GeometricGoo<T> : IGH_GeometricGoo
    {
        public T Value { get; set; }

        public virtual bool IsValid { get { return Value != null; } }
        public virtual string TypeName { get { return typeof(T).Name; } }
        public virtual string TypeDescription { get { return TypeName; } }
        public virtual IGH_Goo Duplicate() { return (IGH_Goo)MemberwiseClone(); }
        public virtual IGH_GeometricGoo DuplicateGeometry() { return (IGH_GeometricGoo)MemberwiseClone(); }
        /// <summary>The value itself when it is of the type asked for.</summary>
        public virtual bool CastTo<Q>(ref Q target)
        {
            if (!(Value is Q)) { return false; }
            target = (Q)(object)Value;
            return true;
        }

        public virtual BoundingBox Boundingbox { get { throw new NotSupportedException(TypeName + ": no bounding box in this stand-in"); } }
        public virtual BoundingBox GetBoundingBox(Transform xform) { throw new NotSupportedException(TypeName + ": no bounding box in this stand-in"); }
        public virtual IGH_GeometricGoo Transform(Transform xform) { throw new NotSupportedException(TypeName + ": no transform in this stand-in"); }
        public virtual IGH_GeometricGoo Morph(SpaceMorph xmorph) { throw new NotSupportedException(TypeName + ": no morph in this stand-in"); }
    }

    public class GH_Mesh : GH_GeometricGoo<Mesh> { }

    public class GH_Brep : GH_GeometricGoo<Brep> { }

    /// <summary>A surface held as a one-face brep.</summary>
    public class GH_Surface : GH_GeometricGoo<Brep> { }
}
