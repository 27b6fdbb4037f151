// A plain stand-in for Grasshopper's preview and bake interfaces (not Grasshopper itself): the host
// hands these to a component or goo to draw into a display pipeline or bake into a document.
using System;
using System.Drawing;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public interface IGH_PreviewArgs
    {
        DisplayPipeline Display { get; }
    }

    public interface IGH_PreviewData
    {
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(GH_PreviewWireArgs args);
        void DrawViewportMeshes(GH_PreviewMeshArgs args);
    }

    public interface IGH_BakeAwareData
    {
        bool BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, out Guid obj_guid);
    }

    public class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(DisplayPipeline pipeline, Color color, int thickness)
        {
            Pipeline = pipeline;
            Color = color;
            Thickness = thickness;
        }
        public DisplayPipeline Pipeline { get; private set; }
        public Color Color { get; private set; }
        public int Thickness { get; private set; }
    }

    public class GH_PreviewMeshArgs
    {
        public GH_PreviewMeshArgs(DisplayPipeline pipeline, DisplayMaterial material)
        {
            Pipeline = pipeline;
            Material = material;
        }
        public DisplayPipeline Pipeline { get; private set; }
        public DisplayMaterial Material { get; private set; }
    }
}
