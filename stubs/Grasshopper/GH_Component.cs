// A plain stand-in for Grasshopper's component, its parameters and their managers (not Grasshopper
// itself). Registering happens in the constructor; ComputeData solves once per item of the longest
// item input, the way the host does.
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// There is no tree access here, unlike Grasshopper's GH_ParamAccess, which also has tree.
    /// </summary>
    public enum GH_ParamAccess { item, list }

    /// <summary>
    /// Only Warning and Error exist here, while Grasshopper's levels also include Blank and Remark.
    /// </summary>
    public enum GH_RuntimeMessageLevel { Warning, Error }

    /// <summary>
    /// An input or output: the data given to it (VolatileData, null when nothing was given),
    /// or for an output what the solve set; PersistentData holds an input's default.
    /// </summary>
    public class GH_Param
    {
        public string Name, NickName;
        public GH_ParamAccess Access;
        public bool Optional;
        public List<object> PersistentData = new List<object>();
        public List<object> VolatileData;

        /// <summary>
        /// What the solve reads: the data given, else the default.
        /// </summary>
        public List<object> Data { get { return VolatileData ?? PersistentData; } }
    }

    public class GH_ComponentParamServer
    {
        public readonly List<GH_Param> Input = new List<GH_Param>();
        public readonly List<GH_Param> Output = new List<GH_Param>();
    }

    public abstract class GH_Component
    {
        public string Name, NickName;
        public readonly GH_ComponentParamServer Params = new GH_ComponentParamServer();
        /// <summary>
        /// Runtime messages of the last solve, in the order given.
        /// </summary>
        public readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> Messages =
            new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();
        /// <summary>
        /// ComputeData never reads this, so a locked component still solves here. In Grasshopper a
        /// locked (disabled) component does not solve.
        /// </summary>
        public bool Locked { get; set; }

        // Nothing reads a description or category here, so they are not kept.
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            RegisterInputParams(new GH_InputParamManager(Params.Input));
            RegisterOutputParams(new GH_OutputParamManager(Params.Output));
        }

        public abstract Guid ComponentGuid { get; }
        protected virtual System.Drawing.Bitmap Icon { get { return null; } }
        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        /// <summary>
        /// Both members are fixed here: no preview capability and an empty draw. Grasshopper's base
        /// component reports preview capability from its outputs and by default draws their data.
        /// </summary>
        public virtual bool IsPreviewCapable { get { return false; } }
        public virtual void DrawViewportWires(IGH_PreviewArgs args) { }
        public virtual BoundingBox ClippingBox { get { return new BoundingBox(); } }

        /// <summary>
        /// A message already given at that level is not given twice.
        /// </summary>
        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            var m = new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text);
            if (!Messages.Contains(m)) { Messages.Add(m); }
        }

        /// <summary>
        /// Clears the outputs and messages and solves once per item of the longest item input
        /// (at least once); a shorter input repeats its last item. An exception in a solve becomes an
        /// error message.
        /// </summary>
        public void ComputeData()
        {
            Messages.Clear();
            foreach (GH_Param p in Params.Output) { p.VolatileData = new List<object>(); }
            // Because n starts at 1, the component solves even when every input is empty, and
            // Optional is never read. Grasshopper instead skips the solve and warns when a
            // required input collected no data.
            int n = 1;
            foreach (GH_Param p in Params.Input)
            {
                if (p.Access == GH_ParamAccess.item) { n = Math.Max(n, p.Data.Count); }
            }
            for (int i = 0; i < n; i++)
            {
                try { SolveInstance(new GH_DataAccess(this, i)); }
                catch (Exception e)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message);
                }
            }
        }

        public abstract class GH_ParamManager
        {
            readonly List<GH_Param> m_list;
            internal GH_ParamManager(List<GH_Param> list) { m_list = list; }
            public GH_Param this[int index] { get { return m_list[index]; } }

            protected int add(string name, string nickname, GH_ParamAccess access,
                System.Collections.IEnumerable defaults)
            {
                // Every Add method makes this same untyped parameter and drops the description. In
                // Grasshopper each method makes a parameter of its own type that converts incoming
                // data, whereas here conversion happens only when the solve reads through
                // GH_DataAccess.Cast.
                var p = new GH_Param { Name = name, NickName = nickname, Access = access };
                if (defaults != null) { foreach (object o in defaults) { p.PersistentData.Add(o); } }
                m_list.Add(p);
                return m_list.Count - 1;
            }
        }

        public class GH_InputParamManager : GH_ParamManager
        {
            internal GH_InputParamManager(List<GH_Param> list) : base(list) { }
            public int AddGeometryParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddCurveParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddSurfaceParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddBrepParameter(string n, string nn, string d, GH_ParamAccess a) { return add(n, nn, a, null); }
            public int AddLineParameter(string n, string nn, string d, GH_ParamAccess a) { return add(n, nn, a, null); }
            public int AddVectorParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddTransformParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddTextParameter(string n, string nn, string d, GH_ParamAccess a) { return add(n, nn, a, null); }
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a, int def)
            {
                return add(n, nn, a, new object[] { def });
            }
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a, IEnumerable<int> def)
            {
                return add(n, nn, a, def);
            }
            public int AddNumberParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddNumberParameter(string n, string nn, string d, GH_ParamAccess a, double def)
            {
                return add(n, nn, a, new object[] { def });
            }
            public int AddBooleanParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddBooleanParameter(string n, string nn, string d, GH_ParamAccess a, bool def)
            {
                return add(n, nn, a, new object[] { def });
            }
            public int AddBoxParameter(string n, string nn, string d, GH_ParamAccess a, Box def)
            {
                return add(n, nn, a, new object[] { def });
            }
            public int AddPlaneParameter(string n, string nn, string d, GH_ParamAccess a, Plane def)
            {
                return add(n, nn, a, new object[] { def });
            }
            public int AddIntervalParameter(string n, string nn, string d, GH_ParamAccess a, Interval def)
            {
                return add(n, nn, a, new object[] { def });
            }
        }

        public class GH_OutputParamManager : GH_ParamManager
        {
            internal GH_OutputParamManager(List<GH_Param> list) : base(list) { }
            public int AddGeometryParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddBooleanParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddPointParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddVectorParameter(string n, string nn, string d, GH_ParamAccess a)
            {
                return add(n, nn, a, null);
            }
            public int AddLineParameter(string n, string nn, string d, GH_ParamAccess a) { return add(n, nn, a, null); }
        }
    }
}
