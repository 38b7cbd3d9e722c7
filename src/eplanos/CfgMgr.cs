/*
 * Keeps the program's settings in memory and stores them as KEY=VALUE lines in ePlanos.cfg. Close
 * resets every field to the built-in defaults, and Open calls Close first, then reads the file and
 * checks each required key. Open stops at the first missing or malformed key and returns its code,
 * so values read before that point come from the file and the rest keep their defaults. Getters
 * return the in-memory values; setters change them and rewrite the whole file through DoWriteCfg,
 * either on every call (colour, layer names) or only when their Write flag is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace ePlanos
{
    // Administrador de la configuración: lee y escribe el archivo ePlanos.cfg
    // (una línea CLAVE=VALOR por parámetro) del directorio de trabajo.
    public class CfgMgr
    {
        /// <summary>
        /// Return codes of Open and DoWriteCfg; GetErrStr maps each one to a message, and any other
        /// value gives the unknown-error text.
        /// </summary>
        public const int ERR_NONE           =   0;
        public const int ERR_FILE_NOT_FOUND =   1;
        public const int ERR_FILE_READ      =   2;
        public const int ERR_FILE_WRITE     =   3;
        public const int ERR_KEY_NOT_FOUND  =   4;
        public const int ERR_BAD_VALUE      =   5;

        /// <summary>
        /// A relative name, so File.Exists, ReadAllLines and WriteAllLines resolve it against the
        /// process's current directory.
        /// </summary>
        private const string CFG_FILE       =   "ePlanos.cfg";

        // Valores por defecto:
        private static readonly Color   BG_COLOR_DEF            =   Color.Black;
        /// <summary>
        /// These defaults follow the order of PDP_KEYS and of the m_nPDP array built in Close; slot
        /// 5 is a count kept as a double and truncated by GetPDP_TolCount_Curve.
        /// </summary>
        private const double            PDP_TOLDIST_BUFFER_DEF  =   0.1;
        private const double            PDP_TOLDIST_PRED_DEF    =   0.5;
        private const double            PDP_TOLDIST_CALL_DEF    =   15;
        private const double            PDP_TOLDIST_OTHER_DEF   =   25;
        private const double            PDP_TOLLEN_CURVE_DEF    =   3;
        private const int               PDP_TOLCOUNT_CURVE_DEF  =   3;
        private const double            PDP_TOLFIT_CURVE_DEF    =   0.2;
        private const double            PDP_MAXR_CURVE_DEF      =   100;

        /// <summary>
        /// Slot i of each key array names slot i of its value array (m_nPDP, m_bPDO, m_sRLNs). The
        /// getters and setters below use fixed indices, so reordering a key means reordering them
        /// too. The arrays also fix the order of the lines DoWriteCfg writes.
        /// </summary>
        private static readonly string[] PDP_KEYS = { "PDP_TOLDIST_BUFFER", "PDP_TOLDIST_PRED", "PDP_TOLDIST_CALL",
            "PDP_TOLDIST_OTHER", "PDP_TOLLEN_CURVE", "PDP_TOLCOUNT_CURVE", "PDP_TOLFIT_CURVE", "PDP_MAXR_CURVE" };
        private static readonly string[] PDO_KEYS = { "PDO_DESCR_VERT", "PDO_DESCR_VERTCURV", "PDO_DESCR_EDGE",
            "PDO_DESCR_EDGECURV", "PDO_DESCR_CURV", "PDO_COL_SEG", "PDO_COL_RUMB", "PDO_NUM_STR" };
        private static readonly string[] RLN_KEYS = { "RLN_PRED", "RLN_PREDID", "RLN_MANZ", "RLN_MANZID",
            "RLN_CALL", "RLN_CALLID" };

        private Color       m_BGColor;
        /// <summary>
        /// Six layer names in RLN_KEYS order, the same order GetRLNs and SetRLNs use.
        /// </summary>
        private string[]    m_sRLNs;
        /// <summary>
        /// Numeric parameters in PDP_KEYS order.
        /// </summary>
        private double[]    m_nPDP;
        /// <summary>
        /// Option flags in PDO_KEYS order.
        /// </summary>
        private bool[]      m_bPDO;

        public CfgMgr()
        {
            // Starting from the defaults makes every getter usable even when Open is never called
            // or fails.
            Close();
        }

        public int Open()
        {
            // Resetting first keeps a second Open from mixing values of an earlier load with those
            // of this file.
            Close();

            if (!File.Exists(CFG_FILE))
                return ERR_FILE_NOT_FOUND;

            Dictionary<string, string> Values = new Dictionary<string, string>();
            try
            {
                foreach (string sLine in File.ReadAllLines(CFG_FILE))
                {
                    // The split is at the first '=', so a value may itself contain '='. Lines with
                    // no '=', or with '=' as their first character (index 0), are skipped. A
                    // repeated key keeps its last value. Both sides are trimmed, so ' A = B '
                    // gives key A and value B.
                    int nIdx = sLine.IndexOf('=');
                    if (nIdx > 0)
                        Values[sLine.Substring(0, nIdx).Trim()] = sLine.Substring(nIdx + 1).Trim();
                }
            }
            catch (Exception)
            {
                // Any exception while reading maps to ERR_FILE_READ; the fields still hold the
                // defaults set by Close.
                return ERR_FILE_READ;
            }

            int i;
            string sVal;
            if (!Values.TryGetValue("BG_COLOR", out sVal))
                return ERR_KEY_NOT_FOUND;
            // The value must be exactly three comma-separated integers from 0 to 255, as in
            // '0,0,0' for black. Int32.TryParse accepts surrounding spaces, so '255, 255, 255'
            // also passes. Color.FromArgb with three values gives an opaque colour.
            string[] paRGB = sVal.Split(',');
            int nR, nG, nB;
            if (paRGB.Length != 3 || !Int32.TryParse(paRGB[0], out nR) || !Int32.TryParse(paRGB[1], out nG) ||
                !Int32.TryParse(paRGB[2], out nB) || nR < 0 || nR > 255 || nG < 0 || nG > 255 || nB < 0 || nB > 255)
                return ERR_BAD_VALUE;
            m_BGColor = Color.FromArgb(nR, nG, nB);

            for (i = 0; i < RLN_KEYS.Length; i++)
            {
                // A failed TryGetValue still writes its out argument, so a missing key leaves null
                // in that slot rather than the default empty string.
                if (!Values.TryGetValue(RLN_KEYS[i], out m_sRLNs[i]))
                    return ERR_KEY_NOT_FOUND;
            }

            for (i = 0; i < PDP_KEYS.Length; i++)
            {
                if (!Values.TryGetValue(PDP_KEYS[i], out sVal))
                    return ERR_KEY_NOT_FOUND;
                // Invariant culture means the decimal separator is always '.', whatever the system
                // locale, which matches what DoWriteCfg writes. A failed parse leaves 0 in that
                // slot.
                if (!Double.TryParse(sVal, NumberStyles.Float, CultureInfo.InvariantCulture, out m_nPDP[i]))
                    return ERR_BAD_VALUE;
            }

            for (i = 0; i < PDO_KEYS.Length; i++)
            {
                if (!Values.TryGetValue(PDO_KEYS[i], out sVal))
                    return ERR_KEY_NOT_FOUND;
                // Values are already trimmed, so only the exact texts '0' and '1' are accepted;
                // 'true' gives ERR_BAD_VALUE.
                if (sVal != "0" && sVal != "1")
                    return ERR_BAD_VALUE;
                m_bPDO[i] = (sVal == "1");
            }

            return ERR_NONE;
        }

        public void Close()
        {
            m_BGColor = BG_COLOR_DEF;
            // One empty name per RLN key.
            m_sRLNs = new string[] { "", "", "", "", "", "" };
            m_nPDP = new double[] { PDP_TOLDIST_BUFFER_DEF, PDP_TOLDIST_PRED_DEF, PDP_TOLDIST_CALL_DEF, PDP_TOLDIST_OTHER_DEF,
                PDP_TOLLEN_CURVE_DEF, PDP_TOLCOUNT_CURVE_DEF, PDP_TOLFIT_CURVE_DEF, PDP_MAXR_CURVE_DEF };
            // Every option is on except the last one (PDO_NUM_STR), matching the Get...Def methods
            // below.
            m_bPDO = new bool[] { true, true, true, true, true, true, true, false };
        }

        public string GetErrStr(int Err)
        {
            switch (Err)
            {
                case ERR_NONE:              return "OK";
                case ERR_FILE_NOT_FOUND:    return "No se encontró el Archivo " + CFG_FILE + ".";
                case ERR_FILE_READ:         return "No se pudo leer el Archivo " + CFG_FILE + ".";
                case ERR_FILE_WRITE:        return "No se pudo escribir el Archivo " + CFG_FILE + ".";
                case ERR_KEY_NOT_FOUND:     return "Falta un parámetro en el Archivo " + CFG_FILE + ".";
                case ERR_BAD_VALUE:         return "Un valor del Archivo " + CFG_FILE + " no es válido.";
                default:                    return "Error desconocido.";
            }
        }

        /// <summary>
        /// Rebuilds the whole file from memory in a fixed order: BG_COLOR, layer names, PDP
        /// numbers, then PDO flags. Any other lines the file had are lost. The output is in the
        /// form Open accepts, so writing and reopening gives back the same values, except that
        /// names with surrounding spaces come back trimmed.
        /// </summary>
        public int DoWriteCfg()
        {
            List<string> Lines = new List<string>();
            int i;

            // Only R, G and B are stored, so the alpha channel is dropped and reads back as
            // opaque.
            Lines.Add("BG_COLOR=" + m_BGColor.R + "," + m_BGColor.G + "," + m_BGColor.B);
            for (i = 0; i < RLN_KEYS.Length; i++)
                Lines.Add(RLN_KEYS[i] + "=" + m_sRLNs[i]);
            for (i = 0; i < PDP_KEYS.Length; i++)
                Lines.Add(PDP_KEYS[i] + "=" + m_nPDP[i].ToString("R", CultureInfo.InvariantCulture));
            for (i = 0; i < PDO_KEYS.Length; i++)
                Lines.Add(PDO_KEYS[i] + "=" + (m_bPDO[i] ? "1" : "0"));

            try
            {
                // WriteAllLines replaces the file's whole content.
                File.WriteAllLines(CFG_FILE, Lines.ToArray());
            }
            catch (Exception)
            {
                // The in-memory values stay changed on failure, so the getters return the new
                // values while the file keeps the old ones.
                return ERR_FILE_WRITE;
            }
            return ERR_NONE;
        }

        // Color de fondo:

        public Color GetBGColor()       { return m_BGColor; }
        public Color GetBGColorDef()    { return BG_COLOR_DEF; }
        /// <summary>
        /// The file is rewritten on every call, and DoWriteCfg's return code is not passed back to
        /// the caller.
        /// </summary>
        public void SetBGColor(Color BGColor)
        {
            m_BGColor = BGColor;
            DoWriteCfg();
        }

        // Nombres de las capas requeridas:

        public void GetRLNs(out string Pred, out string PredID, out string Manz, out string ManzID,
            out string Call, out string CallID)
        {
            Pred = m_sRLNs[0];
            PredID = m_sRLNs[1];
            Manz = m_sRLNs[2];
            ManzID = m_sRLNs[3];
            Call = m_sRLNs[4];
            CallID = m_sRLNs[5];
        }
        /// <summary>
        /// The array is replaced whole, so the arguments must come in RLN_KEYS order.
        /// </summary>
        public void SetRLNs(string Pred, string PredID, string Manz, string ManzID, string Call, string CallID)
        {
            m_sRLNs = new string[] { Pred, PredID, Manz, ManzID, Call, CallID };
            DoWriteCfg();
        }

        // Parámetros de las descripciones de predios:

        public double GetPDP_TolDist_Buffer()       { return m_nPDP[0]; }
        public double GetPDP_TolDist_Pred()         { return m_nPDP[1]; }
        public double GetPDP_TolDist_Call()         { return m_nPDP[2]; }
        public double GetPDP_TolDist_Other()        { return m_nPDP[3]; }
        public double GetPDP_TolLen_Curve()         { return m_nPDP[4]; }
        /// <summary>
        /// The value is kept as a double like the other PDP values, and the cast truncates it: 3.9
        /// read from the file gives 3.
        /// </summary>
        public int GetPDP_TolCount_Curve()          { return (int)m_nPDP[5]; }
        public double GetPDP_TolFit_Curve()         { return m_nPDP[6]; }
        public double GetPDP_MaxR_Curve()           { return m_nPDP[7]; }

        public double GetPDP_TolDist_BufferDef()    { return PDP_TOLDIST_BUFFER_DEF; }
        public double GetPDP_TolDist_PredDef()      { return PDP_TOLDIST_PRED_DEF; }
        public double GetPDP_TolDist_CallDef()      { return PDP_TOLDIST_CALL_DEF; }
        public double GetPDP_TolDist_OtherDef()     { return PDP_TOLDIST_OTHER_DEF; }
        public double GetPDP_TolLen_CurveDef()      { return PDP_TOLLEN_CURVE_DEF; }
        public int GetPDP_TolCount_CurveDef()       { return PDP_TOLCOUNT_CURVE_DEF; }
        public double GetPDP_TolFit_CurveDef()      { return PDP_TOLFIT_CURVE_DEF; }
        public double GetPDP_MaxR_CurveDef()        { return PDP_MAXR_CURVE_DEF; }

        /// <summary>
        /// Passing Write as false lets a caller change several values and then write once by
        /// calling DoWriteCfg after the last one.
        /// </summary>
        public void SetPDP_TolDist_Buffer(double Val, bool Write)   { SetPDP(0, Val, Write); }
        public void SetPDP_TolDist_Pred(double Val, bool Write)     { SetPDP(1, Val, Write); }
        public void SetPDP_TolDist_Call(double Val, bool Write)     { SetPDP(2, Val, Write); }
        public void SetPDP_TolDist_Other(double Val, bool Write)    { SetPDP(3, Val, Write); }
        public void SetPDP_TolLen_Curve(double Val, bool Write)     { SetPDP(4, Val, Write); }
        /// <summary>
        /// Every int converts exactly to double, so the count is stored without loss.
        /// </summary>
        public void SetPDP_TolCount_Curve(int Val, bool Write)      { SetPDP(5, Val, Write); }
        public void SetPDP_TolFit_Curve(double Val, bool Write)     { SetPDP(6, Val, Write); }
        public void SetPDP_MaxR_Curve(double Val, bool Write)       { SetPDP(7, Val, Write); }

        // Opciones de las descripciones de predios:

        public bool GetPDO_Descr_Vert()         { return m_bPDO[0]; }
        public bool GetPDO_Descr_VertCurv()     { return m_bPDO[1]; }
        public bool GetPDO_Descr_Edge()         { return m_bPDO[2]; }
        public bool GetPDO_Descr_EdgeCurv()     { return m_bPDO[3]; }
        public bool GetPDO_Descr_Curv()         { return m_bPDO[4]; }
        public bool GetPDO_Col_Seg()            { return m_bPDO[5]; }
        public bool GetPDO_Col_Rumb()           { return m_bPDO[6]; }
        public bool GetPDO_Num_Str()            { return m_bPDO[7]; }

        // Todas las opciones están activas por defecto, salvo los números con letra:
        public bool GetPDO_Descr_VertDef()      { return true; }
        public bool GetPDO_Descr_VertCurvDef()  { return true; }
        public bool GetPDO_Descr_EdgeDef()      { return true; }
        public bool GetPDO_Descr_EdgeCurvDef()  { return true; }
        public bool GetPDO_Descr_CurvDef()      { return true; }
        public bool GetPDO_Col_SegDef()         { return true; }
        public bool GetPDO_Col_RumbDef()        { return true; }
        public bool GetPDO_Num_StrDef()         { return false; }

        public void SetPDO_Descr_Vert(bool Val, bool Write)     { SetPDO(0, Val, Write); }
        public void SetPDO_Descr_VertCurv(bool Val, bool Write) { SetPDO(1, Val, Write); }
        public void SetPDO_Descr_Edge(bool Val, bool Write)     { SetPDO(2, Val, Write); }
        public void SetPDO_Descr_EdgeCurv(bool Val, bool Write) { SetPDO(3, Val, Write); }
        public void SetPDO_Descr_Curv(bool Val, bool Write)     { SetPDO(4, Val, Write); }
        public void SetPDO_Col_Seg(bool Val, bool Write)        { SetPDO(5, Val, Write); }
        public void SetPDO_Col_Rumb(bool Val, bool Write)       { SetPDO(6, Val, Write); }
        public void SetPDO_Num_Str(bool Val, bool Write)        { SetPDO(7, Val, Write); }

        /// <summary>
        /// Idx must be between 0 and 7; the public setters above pass fixed indices.
        /// </summary>
        private void SetPDP(int Idx, double Val, bool Write)
        {
            m_nPDP[Idx] = Val;
            if (Write)
                DoWriteCfg();
        }
        private void SetPDO(int Idx, bool Val, bool Write)
        {
            m_bPDO[Idx] = Val;
            if (Write)
                DoWriteCfg();
        }
    }
}
