// Sustituto de la API de Clipper 6 (no disponible en el registro de paquetes): adaptador
// delgado sobre el paquete Clipper2 (Clipper64), con relleno par-impar, sólo con los
// miembros que usa PredDescr.
using System.Collections.Generic;
using Clipper2Lib;

namespace Clipper
{
    public enum PolyType { ptSubject, ptClip }

    public enum ClipType { ctIntersection }

    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(long X, long Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }

    // Árbol de resultados; PredDescr sólo lee de él los caminos abiertos.
    public class PolyTree
    {
        internal List<List<IntPoint>> m_OpenPaths = new List<List<IntPoint>>();

        public void Clear()
        {
            m_OpenPaths.Clear();
        }
    }

    public class Clipper
    {
        private Clipper64 m_Clipper = new Clipper64();

        /// <summary>
        /// InitOptions is ignored in this stub; in Clipper 6 it sets options such as reversed or
        /// strictly simple output.
        /// </summary>
        public Clipper(int InitOptions)
        {
        }

        public void AddPath(List<IntPoint> Path, PolyType Type, bool Closed)
        {
            if (Type == PolyType.ptClip)
                m_Clipper.AddClip(ToPath64(Path));
            else if (Closed)
                m_Clipper.AddSubject(ToPath64(Path));
            else
                m_Clipper.AddOpenSubject(ToPath64(Path));
        }

        public void AddPaths(List<List<IntPoint>> Paths, PolyType Type, bool Closed)
        {
            foreach (List<IntPoint> Path in Paths)
                AddPath(Path, Type, Closed);
        }

        public bool Execute(ClipType Type, List<List<IntPoint>> Solution)
        {
            Paths64 Closed = new Paths64();
            bool bOK = m_Clipper.Execute(Clipper2Lib.ClipType.Intersection, FillRule.EvenOdd, Closed, new Paths64());
            Solution.Clear();
            Solution.AddRange(FromPaths64(Closed));
            return bOK;
        }

        /// <summary>
        /// Only open paths reach the tree in this stub; in Clipper 6 the PolyTree also holds the
        /// closed result polygons.
        /// </summary>
        public bool Execute(ClipType Type, PolyTree Solution)
        {
            Paths64 Open = new Paths64();
            bool bOK = m_Clipper.Execute(Clipper2Lib.ClipType.Intersection, FillRule.EvenOdd, new PolyTree64(), Open);
            Solution.Clear();
            Solution.m_OpenPaths.AddRange(FromPaths64(Open));
            return bOK;
        }

        public void Clear()
        {
            m_Clipper.Clear();
        }

        public static List<List<IntPoint>> OpenPathsFromPolyTree(PolyTree Tree)
        {
            return new List<List<IntPoint>>(Tree.m_OpenPaths);
        }

        private static Path64 ToPath64(List<IntPoint> Path)
        {
            Path64 Result = new Path64(Path.Count);
            foreach (IntPoint Pt in Path)
                Result.Add(new Point64(Pt.X, Pt.Y));
            return Result;
        }

        private static List<List<IntPoint>> FromPaths64(Paths64 Paths)
        {
            List<List<IntPoint>> Result = new List<List<IntPoint>>();
            foreach (Path64 Path in Paths)
                Result.Add(Path.ConvertAll(Pt => new IntPoint(Pt.X, Pt.Y)));
            return Result;
        }
    }
}
