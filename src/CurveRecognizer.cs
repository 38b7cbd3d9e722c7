using System;
using System.Collections.Generic;

namespace ePlanos
{
    // Reconocedor de curvas: divide una serie de puntos consecutivos del contorno de un
    // predio (en el sentido de las agujas del reloj) en partes consecutivas que son arcos
    // de círculo o, donde ningún arco se ajusta, lados rectos.
    class CurveRecognizer
    {
        private List<double> m_X;
        private List<double> m_Y;

        public CurveRecognizer()
        {
            Close();
        }

        public void Open(List<double> X, List<double> Y)
        {
            m_X = new List<double>(X);
            m_Y = new List<double>(Y);
        }

        public void Close()
        {
            m_X = new List<double>();
            m_Y = new List<double>();
        }

        // La parte k va del punto Start[k] al punto End[k]; las partes cubren toda la serie.
        // Arco: R > 0 con centro (OX, OY); recto: R = 0. Convex es verdadero cuando el arco
        // gira en el sentido de las agujas del reloj, es decir, sobresale del predio.
        public void Recognize(double TolFit, double MaxRadius, List<int> Start, List<int> End,
            List<double> OX, List<double> OY, List<double> R, List<bool> Convex)
        {
            Start.Clear();
            End.Clear();
            OX.Clear();
            OY.Clear();
            R.Clear();
            Convex.Clear();

            int nLast = m_X.Count - 1;
            int nStart = 0;
            while (nStart < nLast)
            {
                // Desde cada inicio tomamos el arco más largo que se ajuste:
                int nEnd;
                double nOX = 0, nOY = 0, nR = 0;
                for (nEnd = nLast; nEnd >= nStart + 2; nEnd--)
                {
                    if (FitArc(nStart, nEnd, TolFit, MaxRadius, out nOX, out nOY, out nR))
                        break;
                }

                bool bArc = (nEnd >= nStart + 2);
                if (!bArc)
                    nEnd = nStart + 1;

                int nMid = (nStart + nEnd) / 2;
                Start.Add(nStart);
                End.Add(nEnd);
                OX.Add(bArc ? nOX : 0);
                OY.Add(bArc ? nOY : 0);
                R.Add(bArc ? nR : 0);
                Convex.Add(bArc && Cross(nStart, nMid, nEnd) < 0);

                nStart = nEnd;
            }
        }

        // Círculo por el primer punto, el de en medio y el último; todos los puntos deben
        // quedar a no más de TolFit de él:
        private bool FitArc(int From, int To, double TolFit, double MaxRadius, out double OX, out double OY, out double R)
        {
            int nMid = (From + To) / 2;
            double ax = m_X[From], ay = m_Y[From];
            double bx = m_X[nMid], by = m_Y[nMid];
            double cx = m_X[To], cy = m_Y[To];

            OX = 0;
            OY = 0;
            R = 0;

            double nD = 2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by));
            if (Math.Abs(nD) < 1e-12)
                return false;   // Puntos alineados.

            double nA = ax * ax + ay * ay, nB = bx * bx + by * by, nC = cx * cx + cy * cy;
            OX = (nA * (by - cy) + nB * (cy - ay) + nC * (ay - by)) / nD;
            OY = (nA * (cx - bx) + nB * (ax - cx) + nC * (bx - ax)) / nD;
            R = Math.Sqrt((ax - OX) * (ax - OX) + (ay - OY) * (ay - OY));
            if (R > MaxRadius)
                return false;

            for (int i = From; i <= To; i++)
            {
                double nDist = Math.Sqrt((m_X[i] - OX) * (m_X[i] - OX) + (m_Y[i] - OY) * (m_Y[i] - OY));
                if (Math.Abs(nDist - R) > TolFit)
                    return false;
            }
            return true;
        }

        // Producto cruz de (P1 - P0) x (P2 - P1): negativo si el giro es horario.
        private double Cross(int i0, int i1, int i2)
        {
            return (m_X[i1] - m_X[i0]) * (m_Y[i2] - m_Y[i1]) - (m_Y[i1] - m_Y[i0]) * (m_X[i2] - m_X[i1]);
        }
    }
}
