// A plain stand-in for Grasshopper's data access (not Grasshopper itself): what a solve reads from
// its inputs and writes to its outputs, with the host's conversions.
using System;
using System.Collections;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public interface IGH_DataAccess
    {
        int Iteration { get; }
        bool GetData<T>(int index, ref T destination);
        bool GetData<T>(string name, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataList<T>(string name, List<T> list);
        bool SetData(int paramIndex, object data);
        bool SetDataList(int paramIndex, IEnumerable data);
    }

    internal class GH_DataAccess : IGH_DataAccess
    {
        readonly GH_Component m_comp;
        public int Iteration { get; private set; }

        internal GH_DataAccess(GH_Component comp, int iteration)
        {
            m_comp = comp;
            Iteration = iteration;
        }

        GH_Param input(string name) { return m_comp.Params.Input.Find(p => p.Name == name); }

        public bool GetData<T>(int index, ref T destination)
        {
            return getItem(m_comp.Params.Input[index], ref destination);
        }
        public bool GetData<T>(string name, ref T destination) { return getItem(input(name), ref destination); }
        public bool GetDataList<T>(int index, List<T> list) { return getList(m_comp.Params.Input[index], list); }
        public bool GetDataList<T>(string name, List<T> list) { return getList(input(name), list); }

        /// <summary>
        /// The item of this iteration, the last one when the input is shorter; false (the
        /// destination untouched) when the input holds nothing or the item does not convert.
        /// </summary>
        bool getItem<T>(GH_Param p, ref T destination)
        {
            if (p == null || p.Data.Count == 0) { return false; }
            T value;
            if (!Cast(p.Data[Math.Min(Iteration, p.Data.Count - 1)], out value)) { return false; }
            destination = value;
            return true;
        }

        /// <summary>
        /// Adds every item to the list; false when the input holds nothing or an item does not
        /// convert (the list is then left as it was).
        /// </summary>
        bool getList<T>(GH_Param p, List<T> list)
        {
            if (p == null || p.Data.Count == 0) { return false; }
            var values = new List<T>();
            foreach (object o in p.Data)
            {
                T value;
                if (!Cast(o, out value)) { return false; }
                values.Add(value);
            }
            list.AddRange(values);
            return true;
        }

        public bool SetData(int paramIndex, object data)
        {
            m_comp.Params.Output[paramIndex].VolatileData.Add(data);
            return true;
        }

        public bool SetDataList(int paramIndex, IEnumerable data)
        {
            foreach (object o in data) { m_comp.Params.Output[paramIndex].VolatileData.Add(o); }
            return true;
        }

        /// <summary>
        /// Converts as the host does: a value of the type asked for as it is; a goo through its
        /// CastTo (for a mesh, brep or surface through the goo of that kind it casts to); an integer to a number
        /// (a whole number to an integer); a line or polyline to a curve; a box to a brep.
        /// </summary>
        public static bool Cast<T>(object v, out T result)
        {
            result = default(T);
            if (v == null) { return false; }
            if (v is T) { result = (T)v; return true; }
            var goo = v as IGH_Goo;
            if (goo != null)
            {
                if (goo.CastTo(ref result)) { return true; }
                GH_Mesh gm = null;
                GH_Brep gb = null;
                GH_Surface gs = null;
                if (typeof(T) == typeof(Mesh) && goo.CastTo(ref gm)) { return Cast(gm.Value, out result); }
                if (typeof(T) == typeof(Brep) && goo.CastTo(ref gb)) { return Cast(gb.Value, out result); }
                if (typeof(T) == typeof(Surface) && goo.CastTo(ref gs) && gs.Value.Surfaces.Count == 1)
                {
                    return Cast(gs.Value.Surfaces[0], out result);
                }
                return false;
            }
            object c = null;
            if (v is int && typeof(T) == typeof(double)) { c = (double)(int)v; }
            else if (v is double && typeof(T) == typeof(int) && (double)v == Math.Round((double)v))
            {
                c = (int)(double)v;
            }
            else if (v is Line && typeof(T).IsAssignableFrom(typeof(LineCurve))) { c = new LineCurve((Line)v); }
            else if (v is Box && typeof(T) == typeof(Brep)) { c = Brep.CreateFromBox((Box)v); }
            if (!(c is T)) { return false; }
            result = (T)c;
            return true;
        }
    }
}
