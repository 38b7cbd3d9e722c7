/*
 * Reads Pred and Manz polygons, Call polylines and their ID texts from a DXFRenderer, links each
 * Pred polygon to an ID and a containing Manz polygon, and writes one text description per Pred
 * polygon. Open must succeed first: it fills parallel per-object lists that every later step
 * indexes by position, and it calls Close on any error. Process then runs each Pred polygon
 * through a fixed pipeline: side geometry, objects found across each side by clipping, runs of
 * short sides fitted as curves, sides grouped into direction chains, and the formatted report.
 * Helpers at the end handle angles, bearings, distances and area.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ePlanos
{
    /// <summary>
    /// Holds one opened drawing at a time: Open loads and validates, Close releases, and every
    /// other public call checks m_bIsOpen first, except GetErrStr, PointPolyLineDist and
    /// PointSegDist, which work only on their arguments and can be used on a closed instance.
    /// </summary>
    class PredDescr
    {
        
        /// <summary>
        /// Positions inside the ReqLayerIdxs list given to Open. Each entry there is the renderer's
        /// layer index to read for that role, so the list needs at least six entries in this order:
        /// Pred polygons, Pred ID texts, Manz polygons, Manz ID texts, Call polylines and Call ID
        /// texts.
        /// </summary>
        public const int PRED_IDX       =   0;
        public const int PREDID_IDX     =   1;
        public const int MANZ_IDX       =   2;
        public const int MANZID_IDX     =   3;
        public const int CALL_IDX       =   4;
        public const int CALLID_IDX     =   5;

        /// <summary>
        /// Codes returned by Open through DoOpen, DoOpen_GetIDs and DoOpen_CheckIDs; GetErrStr
        /// turns each into a Spanish message. Only the first problem found is reported, because
        /// each stage returns as soon as one check fails.
        /// </summary>
        public const int ERR_NONE                       =   0;
        /// <summary>
        /// The three geometry *_NO_RECORDS codes come from DoOpen when a layer yields no objects;
        /// the three ID codes come from DoOpen_GetIDs when a text layer yields no texts.
        /// </summary>
        public const int ERR_PRED_NO_RECORDS            =   1;
        public const int ERR_MANZ_NO_RECORDS            =   2;
        public const int ERR_CALL_NO_RECORDS            =   3;
        public const int ERR_PREDID_NO_RECORDS          =   4;
        public const int ERR_MANZID_NO_RECORDS          =   5;
        public const int ERR_CALLID_NO_RECORDS          =   6;
        /// <summary>
        /// Raised when a second Pred ID text lands inside a Pred polygon that already has an ID,
        /// even if both texts carry the same string.
        /// </summary>
        public const int ERR_PREDID_DUPLICATED_IN_PREDIOS   = 7;
        /// <summary>
        /// Raised when the point of one Pred ID text lies inside two Manz polygons, so its Pred
        /// polygon would receive two Manz indexes.
        /// </summary>
        public const int ERR_PREDID_DUPLICATED_IN_MANZANAS  = 8;
        /// <summary>
        /// Raised when a Manz polygon contains more than one Manz ID text.
        /// </summary>
        public const int ERR_MANZID_DUPLICATED_IN_MANZANAS  = 9;
        /// <summary>
        /// Raised by DoOpen_CheckIDs for a Pred polygon whose Manz index stayed -1, which covers
        /// both a Pred polygon with no ID text and one whose text point lies in no Manz polygon.
        /// </summary>
        public const int ERR_PREDMANZ_NOT_FOUND             =10;
        /// <summary>
        /// Raised by DoOpen_CheckIDs for a Pred polygon that has a Manz index but an empty ID
        /// string.
        /// </summary>
        public const int ERR_PREDID_NOT_FOUND               =11; 
        /// <summary>
        /// Raised when a Manz polygon still has an empty ID after all Manz ID texts were placed.
        /// </summary>
        public const int ERR_MANZID_NOT_FOUND               =12;
        /// <summary>
        /// Raised both by DoOpen_GetIDs for a Call polyline with no Call ID text in range and by
        /// DoOpen_CheckIDs for a polyline whose stored text is empty.
        /// </summary>
        public const int ERR_CALLID_NOT_FOUND               =13;
        

        /// <summary>
        /// Eight compass sectors numbered clockwise from north in 45-degree steps. AngleToRumbo
        /// produces them, RumboToStr names them, and DoProcess_Single_GetChains relies on the
        /// values being consecutive when it tries RUMBO_N + 1 through RUMBO_NW + 1 in order.
        /// </summary>
        private const int   RUMBO_N     =   0;
        private const int   RUMBO_NE    =   1;
        private const int   RUMBO_E     =   2;
        private const int   RUMBO_SE    =   3;
        private const int   RUMBO_S     =   4;
        private const int   RUMBO_SW    =   5;
        private const int   RUMBO_W     =   6;
        private const int   RUMBO_NW    =   7;


        /// <summary>
        /// Kind of object found across a side. Stored per side in the ColType lists and used when
        /// writing to pick which ID list (m_PredID, m_CallID or m_ManzID) the paired index points
        /// into.
        /// </summary>
        private const int   COLTYPE_PRED =  0;
        private const int   COLTYPE_CALL =  1;
        private const int   COLTYPE_OTHER=  2;
        
        /// <summary>
        /// How a chain built in DoProcess_Single_GetChains is printed: one whole side, one range of
        /// a side that has several neighbours, several consecutive straight sides, or sides
        /// belonging to a fitted curve.
        /// </summary>
        private const int   CHAINTYPE_SINGLE        =   0;
        private const int   CHAINTYPE_SINGLE_PART   =   1;
        private const int   CHAINTYPE_POLYLINE      =   2;
        private const int   CHAINTYPE_CURVE         =   3;


        /// <summary>
        /// Lengths and determinants below this count as zero: a side shorter than it is marked
        /// invalid and gets no direction, and GetRaySegDist treats a ray and an edge with a smaller
        /// cross product as parallel.
        /// </summary>
        private const double    DBL_ZERO    =   1e-10;



        /// <summary>
        /// Source of the distance, curve and output options read while processing; kept only
        /// between Open and Close.
        /// </summary>
        private CfgMgr          m_CfgMgr;
        /// <summary>
        /// Supplies layer geometry and texts during DoOpen, and the minimum X and Y used as the
        /// coordinate origin.
        /// </summary>
        private DXFRenderer     m_DXFRend;
        /// <summary>
        /// Path of the drawing; its folder and its name without extension give the subfolder that
        /// holds the per-Pred description files.
        /// </summary>
        private string          m_sDXFFileName;
        /// <summary>
        /// Layer indexes chosen by the caller, read at the *_IDX positions.
        /// </summary>
        private List<int>       m_ReqLayerIdxs;
        /// <summary>
        /// Largest distance at which a Call ID text can be paired with a Call polyline; a text must
        /// be strictly closer than this.
        /// </summary>
        private double          m_nCallTextDistTol;
        /// <summary>
        /// Renderer minimum X and Y taken at Open. Query points are shifted by minus these before
        /// testing, and written vertex, straight-part and centre coordinates get them added back,
        /// so this code treats stored geometry as offset by these values.
        /// </summary>
        private double          m_nX0;
        private double          m_nY0;




        /// <summary>
        /// For each Pred polygon, the index into the Manz lists of the polygon containing its ID
        /// text, or -1 until DoOpen_GetIDs assigns one; DoOpen_CheckIDs rejects any left at -1.
        /// </summary>
        private List<int>                       m_PredManzIdx;
        /// <summary>
        /// ID text assigned to each Pred polygon, empty until assigned. All m_Pred* lists are
        /// parallel: position i in each describes the same polygon, so they are filled and cleared
        /// together.
        /// </summary>
        private List<string>                    m_PredID;
        /// <summary>
        /// Vertex coordinates of each Pred polygon, one inner list per polygon. NormalizePolygons
        /// reorders them in DoOpen, so index 0 is the topmost vertex and side i runs from vertex i
        /// to vertex i + 1, wrapping to 0 after the last.
        /// </summary>
        private List<List<double>>              m_PredX;
        private List<List<double>>              m_PredY;
        /// <summary>
        /// Bounding box of each Pred polygon as given by the renderer, used as a cheap reject test
        /// before PointInPoly or a clip.
        /// </summary>
        private List<double>                    m_PredMinX;
        private List<double>                    m_PredMinY;
        private List<double>                    m_PredMaxX;
        private List<double>                    m_PredMaxY;

        /// <summary>
        /// Manz polygons, kept in the same parallel layout as the Pred lists; m_ManzID receives the
        /// text found inside each.
        /// </summary>
        private List<string>                    m_ManzID;
        /// <summary>
        /// Vertex lists normalized the same way as m_PredX.
        /// </summary>
        private List<List<double>>              m_ManzX;
        private List<List<double>>              m_ManzY;
        /// <summary>
        /// Manz bounding boxes, used to skip polygons when placing texts and when clipping the
        /// other-Manz rectangle.
        /// </summary>
        private List<double>                    m_ManzMinX;
        private List<double>                    m_ManzMinY;
        private List<double>                    m_ManzMaxX;
        private List<double>                    m_ManzMaxY;

        /// <summary>
        /// Call polylines in the same parallel layout. These are open paths, so they are measured
        /// with PointPolyLineDist and clipped as open paths, never tested with PointInPoly.
        /// </summary>
        private List<string>                    m_CallID;
        /// <summary>
        /// Vertex lists of each polyline as given by the renderer, not reordered.
        /// </summary>
        private List<List<double>>              m_CallX;
        private List<List<double>>              m_CallY;
        /// <summary>
        /// Call bounding boxes, grown by the text tolerance when pairing texts and compared with
        /// the Call rectangle's box when clipping.
        /// </summary>
        private List<double>                    m_CallMinX;
        private List<double>                    m_CallMinY;
        private List<double>                    m_CallMaxX;
        private List<double>                    m_CallMaxY;
        

        /// <summary>
        /// True only after Open finished without error; Close resets it.
        /// </summary>
        private bool                            m_bIsOpen;

        /// <summary>
        /// Starts every list as null and lets Close set the scalar fields, so a new instance
        /// behaves as closed until Open succeeds.
        /// </summary>
        public PredDescr()
        {
            m_PredManzIdx       =   null;
            m_PredID            =   null;
            m_PredX             =   null;
            m_PredY             =   null;
            m_PredMinX          =   null;
            m_PredMinY          =   null;
            m_PredMaxX          =   null;
            m_PredMaxY          =   null;

            m_ManzID            =   null;
            m_ManzX             =   null;
            m_ManzY             =   null;
            m_ManzMinX          =   null;
            m_ManzMinY          =   null;
            m_ManzMaxX          =   null;
            m_ManzMaxY          =   null;

            m_CallID            =   null;
            m_CallX             =   null;
            m_CallY             =   null;
            m_CallMinX          =   null;
            m_CallMinY          =   null;
            m_CallMaxX          =   null;
            m_CallMaxY          =   null;

            Close();
        }



        /// <summary>
        /// Loads a drawing: releases anything from a previous Open, stores the inputs, takes the
        /// renderer's minimum X and Y as origin, then runs DoOpen. Returns 0 on success or one of
        /// the ERR_* codes; on failure it calls Close again so no half-filled lists remain and
        /// IsOpen stays false. DXFRend must already hold the drawing, since its bounds and layers
        /// are read here and in DoOpen.
        /// </summary>
        public int Open(CfgMgr CfgMgr, DXFRenderer DXFRend, string DXFFileName,
                        List<int>ReqLayerIdxs, double CallTextDistTol)
        {
            int     nErr;

            //Cerramos el archivo abierto anteriormente:
            Close();

            //Guardamos apuntadores y variables temporales:
            m_CfgMgr            =   CfgMgr;
            m_DXFRend           =   DXFRend;
            m_sDXFFileName      =   DXFFileName;
            m_ReqLayerIdxs      =   ReqLayerIdxs;
            m_nCallTextDistTol  =   CallTextDistTol;
            // Read before DoOpen so later coordinate shifts use the bounds of the drawing being
            // loaded.
            m_nX0               =   m_DXFRend.GetMinX();
            m_nY0               =   m_DXFRend.GetMinY();

            
            //Obtenemos los datos necesarios:
            nErr     =   DoOpen();
            if (nErr != ERR_NONE)
            {
                // Releases the lists DoOpen built before it failed and clears the stored
                // references.
                Close();
                return  nErr;
            }

            m_bIsOpen   =   true;
            return  0;
        }
        


        /// <summary>
        /// Releases everything: resets the flag and scalars, then clears and nulls each list,
        /// including each inner coordinate list. Each list is checked for null first, so Close can
        /// run repeatedly, from the constructor, and after a partial DoOpen without touching a null
        /// list.
        /// </summary>
        public void Close()
        {
            m_bIsOpen               =   false;
            m_CfgMgr                =   null;
            m_DXFRend               =   null;
            m_sDXFFileName          =   null;
            m_ReqLayerIdxs          =   null;
            m_nCallTextDistTol      =   0;
            m_nX0                   =   0;
            m_nY0                   =   0;


            int i, count;

            // A null field means nothing was allocated or it was already released.
            if (m_PredManzIdx != null)
            {
                m_PredManzIdx.Clear();
                m_PredManzIdx   =   null;
            }

            if (m_PredID != null)
            {
                m_PredID.Clear();
                m_PredID    =   null;
            }
            
            // Inner lists are cleared one by one before the outer list; entries are only set to
            // null inside the loop, never removed, so the count taken first stays valid.
            if (m_PredX != null)
            {
                count = m_PredX.Count;
                for (i = 0; i < count; i++)
                {
                    m_PredX[i].Clear();
                    m_PredX[i] = null;
                }

                m_PredX.Clear();
                m_PredX = null;
            }
            
            if (m_PredY != null)
            {
                count = m_PredY.Count;
                for (i = 0; i < count; i++)
                {
                    m_PredY[i].Clear();
                    m_PredY[i] = null;
                }

                m_PredY.Clear();
                m_PredY = null;
            }

            if (m_PredMinX != null)
            {
                m_PredMinX.Clear();
                m_PredMinX  =   null;
            }
            
            if (m_PredMinY != null)
            {
                m_PredMinY.Clear();
                m_PredMinY  =   null;
            }
            
            if (m_PredMaxX != null)
            {
                m_PredMaxX.Clear();
                m_PredMaxX  =   null;
            }
            
            if (m_PredMaxY != null)
            {
                m_PredMaxY.Clear();
                m_PredMaxY  =   null;
            }





            if (m_ManzID != null)
            {
                m_ManzID.Clear();
                m_ManzID    =   null;
            }
            
            if (m_ManzX != null)
            {
                count = m_ManzX.Count;
                for (i = 0; i < count; i++)
                {
                    m_ManzX[i].Clear();
                    m_ManzX[i] = null;
                }

                m_ManzX.Clear();
                m_ManzX = null;
            }
            
            if (m_ManzY != null)
            {
                count = m_ManzY.Count;
                for (i = 0; i < count; i++)
                {
                    m_ManzY[i].Clear();
                    m_ManzY[i]  =   null;
                }

                m_ManzY.Clear();
                m_ManzY = null;
            }

            if (m_ManzMinX != null)
            {
                m_ManzMinX.Clear();
                m_ManzMinX  =   null;
            }
            
            if (m_ManzMinY != null)
            {
                m_ManzMinY.Clear();
                m_ManzMinY  =   null;
            }
            
            if (m_ManzMaxX != null)
            {
                m_ManzMaxX.Clear();
                m_ManzMaxX  =   null;
            }
            
            if (m_ManzMaxY != null)
            {
                m_ManzMaxY.Clear();
                m_ManzMaxY  =   null;
            }





            if (m_CallID != null)
            {
                m_CallID.Clear();
                m_CallID    =   null;
            }
            
            if (m_CallX != null)
            {
                count = m_CallX.Count;
                for (i = 0; i < count; i++)
                {
                    m_CallX[i].Clear();
                    m_CallX[i]  =   null;
                }

                m_CallX.Clear();
                m_CallX = null;
            }
            
            if (m_CallY != null)
            {
                count = m_CallY.Count;
                for (i = 0; i < count; i++)
                {
                    m_CallY[i].Clear();
                    m_CallY[i]  =   null;
                }

                m_CallY.Clear();
                m_CallY = null;
            }

            if (m_CallMinX != null)
            {
                m_CallMinX.Clear();
                m_CallMinX  =   null;
            }
            
            if (m_CallMinY != null)
            {
                m_CallMinY.Clear();
                m_CallMinY  =   null;
            }
            
            if (m_CallMaxX != null)
            {
                m_CallMaxX.Clear();
                m_CallMaxX  =   null;
            }
            
            if (m_CallMaxY != null)
            {
                m_CallMaxY.Clear();
                m_CallMaxY  =   null;
            }

        }


        /// <summary>
        /// Lets callers check whether Open succeeded before asking for descriptions.
        /// </summary>
        public bool IsOpen()
        {
            return  m_bIsOpen;
        }



        /// <summary>
        /// Maps an ERR_* code to the Spanish message shown to the user; ERR_NONE gives OK and any
        /// unknown value falls to the generic text.
        /// </summary>
        public string GetErrStr(int Err)
        {
            switch (Err)
            {
                case   ERR_NONE:
                    return "OK";
                
                case    ERR_PRED_NO_RECORDS:
                    return "Capa Predios no tiene Polígonos.";
                
                case    ERR_MANZ_NO_RECORDS:
                    return "Capa Manzanas no tiene Polígonos.";
                
                case    ERR_CALL_NO_RECORDS:
                    return "Capa Manzanas no tiene Líneas ni Polilíneas.";
                
                case    ERR_PREDID_NO_RECORDS:
                    return "Capa IDs de Predios no tiene Textos.";
                
                case    ERR_MANZID_NO_RECORDS:
                    return "Capa IDs de Manzanas no tiene Textos.";
                
                case    ERR_CALLID_NO_RECORDS:
                    return "Capa IDs de Calles no tiene Textos.";
                
                case    ERR_PREDID_DUPLICATED_IN_PREDIOS:
                    return "Algunos IDs de Predios se encuentran dentro de varios Predios.";
                
                case    ERR_PREDID_DUPLICATED_IN_MANZANAS:
                    return "Algunos IDs de Predios se encuentran dentro de varias Manzanas.";
                
                case    ERR_MANZID_DUPLICATED_IN_MANZANAS:
                    return "Algunos IDs de Manzanas se encuentran dentro de varias Manzanas.";
                
                case    ERR_PREDMANZ_NOT_FOUND:
                    return "Algunos Predios no tienen Manzana.";
                
                case    ERR_PREDID_NOT_FOUND:
                    return "Algunos Predios no tienen ID.";
                
                case    ERR_MANZID_NOT_FOUND:
                    return "Algunas Manzanas no tienen ID.";
                
                case    ERR_CALLID_NOT_FOUND:
                    return "Algunas Calles no tienen ID.";


                default:
                    return "Error desconocido.";
            }
        }


        /// <summary>
        /// Writes the description files for every Pred polygon; does nothing when Open has not
        /// succeeded. It returns no status, so any exception from the file and folder calls reaches
        /// the caller.
        /// </summary>
        public void Process()
        {
            if (!m_bIsOpen)
            {
                return;
            }

            DoProcess();
        }



        /// <summary>
        /// Finds the Pred polygon under a world point and returns the path of its description file.
        /// The point is shifted by the stored origin, tested against each bounding box and then
        /// PointInPoly, and the first polygon in list order that contains it wins. FoundIdx is that
        /// polygon's index or -1; the return is empty when closed, when no polygon contains the
        /// point, or when the file does not exist yet, as before Process has run.
        /// </summary>
        public string GetDescrFileNameByCoords(double WrldX, double WrldY, out int FoundIdx)
        {
            int     nIdx, nCount;

            double  nPX, nPY;
   
 
            // Set before the open check so a closed instance also reports -1.
            FoundIdx    =   -1;

            if (!m_bIsOpen)
            {
                return  "";
            }

            // Moves the query into the same frame as the stored coordinates; see m_nX0.
            nPX     =   WrldX - m_nX0;
            nPY     =   WrldY - m_nY0;

            nCount  =   m_PredID.Count;
            for (nIdx = 0; nIdx < nCount; nIdx++)
            {
                // Inclusive bounding-box test first; PointInPoly runs only for polygons whose box
                // holds the point.
                if ((nPX >= m_PredMinX[nIdx]) && (nPY >= m_PredMinY[nIdx]) &&
                    (nPX <= m_PredMaxX[nIdx]) && (nPY <= m_PredMaxY[nIdx]))
                {
                    if (PointInPoly(nPX, nPY, m_PredX[nIdx], m_PredY[nIdx]))
                    {
                        FoundIdx    =   nIdx;
                        // Built the same way as in DoProcess, drawing folder, drawing name, then
                        // Manz ID and Pred ID joined by an underscore, so a change to one naming
                        // rule has to be made in both places.
                        string sDescrFileName = System.IO.Path.GetDirectoryName(m_sDXFFileName) + "\\"
                                              + System.IO.Path.GetFileNameWithoutExtension(m_sDXFFileName) 
                                              + "\\" +  m_ManzID[m_PredManzIdx[nIdx]] 
                                              + "_" + m_PredID[nIdx] + ".txt";
                        // FoundIdx stays set when the file is missing, so a caller can tell that a
                        // Pred polygon was hit even though no description can be shown.
                        if (!File.Exists(sDescrFileName))
                        {
                            return  "";
                        }
                        else
                        {
                            return  sDescrFileName;
                        }
                    }
                }
            }

            // Reached when no polygon contains the point.
            return  "";
        }


        /// <summary>
        /// Allocates all object lists and fills them in a fixed order: Pred polygons, Manz
        /// polygons, Call polylines, then the text-to-object links and the completeness check. A
        /// layer with no objects returns its own error before later layers are read. Returns 0 or
        /// the first ERR_* code; Open runs Close on failure, so lists allocated here are released
        /// there.
        /// </summary>
        private int DoOpen()
        {
            int     nErr;

            //Inicializamos estructuras de datos:
            m_PredManzIdx   =   new List<int>();
            // Fresh lists for every Open; Close has already released any previous ones.
            m_PredID        =   new List<string>();
            m_PredX         =   new List< List<double>>();
            m_PredY         =   new List< List<double>>();
            m_PredMinX      =   new List< double >();
            m_PredMinY      =   new List<double>();
            m_PredMaxX      =   new List<double>();
            m_PredMaxY      =   new List<double>();

            m_ManzID        =   new List<string>();
            m_ManzX         =   new List< List<double>>();
            m_ManzY         =   new List< List<double>>();
            m_ManzMinX      =   new List<double>();
            m_ManzMinY      =   new List<double>();
            m_ManzMaxX      =   new List<double>();
            m_ManzMaxY      =   new List<double>();

            m_CallID        =   new List<string>();
            m_CallX         =   new List< List<double>>();
            m_CallY         =   new List< List<double>>();
            m_CallMinX      =   new List<double>();
            m_CallMinY      =   new List<double>();
            m_CallMaxX      =   new List<double>();
            m_CallMaxY      =   new List<double>();
            



            //Primero obtenemos una lista de polígonos que representan PREDIOS:
            m_DXFRend.GetLayerPolygons( m_ReqLayerIdxs[PRED_IDX], 
                                        m_PredX, m_PredY,
                                        m_PredMinX, m_PredMinY, m_PredMaxX, m_PredMaxY);
            // nErr is reused here as a count and in the following loops as a counter; only its
            // value at the return statements is an error code.
            nErr    =   m_PredX.Count;
            if (nErr == 0)
            {
                return ERR_PRED_NO_RECORDS;
            }
            //Inicializamos la pertenencia de cada predio a una manzana:
            for (nErr = 0; nErr < m_PredX.Count; nErr++)
            {
                // One placeholder per polygon so DoOpen_GetIDs can write by index; -1 and the
                // empty string mean unassigned and are what the duplicate and completeness checks
                // look for.
                m_PredManzIdx.Add(-1);
                m_PredID.Add("");
            }
            //Normalizamos para saber cuáles deben ser los sentidos:
            NormalizePolygons(m_PredX, m_PredY);




            //Segundo obtenemos una lista de polígonos que representan MANZANAS:
            m_DXFRend.GetLayerPolygons( m_ReqLayerIdxs[MANZ_IDX], 
                                        m_ManzX, m_ManzY,
                                        m_ManzMinX, m_ManzMinY, m_ManzMaxX, m_ManzMaxY);
            // Manz polygons are read only after the Pred layer proved non-empty.
            nErr    =   m_ManzX.Count;
            if (nErr == 0)
            {
                return ERR_MANZ_NO_RECORDS;
            }
            //Inicializamos el ID de cada manzana:
            for (nErr = 0; nErr < m_ManzX.Count; nErr++)
            {
                // Empty ID placeholder per Manz polygon, filled by DoOpen_GetIDs.
                m_ManzID.Add("");
            }
            // Gives Manz polygons the same orientation and start-vertex rule as the Pred polygons.
            NormalizePolygons( m_ManzX, m_ManzY);





            //Ahora obtenemos una lista de líneas o polilíneas que son las CALLES:
            m_DXFRend.GetLayerPolylines(m_ReqLayerIdxs[CALL_IDX], 
                                        m_CallX, m_CallY, 
                                        m_CallMinX, m_CallMinY, m_CallMaxX, m_CallMaxY);
            // Polylines are not normalized: they are open paths, and only their distances and
            // intersections are used.
            nErr    =   m_CallX.Count;
            if (nErr == 0)
            {
                return ERR_CALL_NO_RECORDS;
            }

            for (nErr = 0; nErr < m_CallX.Count; nErr++)
            {
                // Empty ID placeholder per Call polyline.
                m_CallID.Add("");
            }


            //Ahora obtenemos la relación entre los polígonos y los ID's:
            nErr    =   DoOpen_GetIDs();
            // ID linking needs all three geometry lists filled, so it runs only after every layer
            // has at least one object.
            if (nErr != 0)
            {
                return  nErr;
            }



            // Runs only if every text was placed without duplicates; it then rejects objects left
            // without an ID or Manz.
            nErr    =   DoOpen_CheckIDs();
            if (nErr != 0)
            {
                return  nErr;
            }
            

            //El archivo DXF se vectorizó correctamente por lo que se muestra el
            //plano a desplegar:
            return  0;
        }


        /// <summary>
        /// Links the three text layers to objects. Each Pred ID text labels every Pred polygon
        /// containing its insertion point, and that same point chooses the Manz polygon for the
        /// Pred polygon; each Manz ID text labels every Manz polygon containing it; each Call
        /// polyline takes the nearest Call ID text within m_nCallTextDistTol. An empty text layer,
        /// a second label for an already labeled polygon, or a polyline with no text in range stops
        /// the method with an error, and the local text lists are cleared on every return path.
        /// </summary>
        private int DoOpen_GetIDs()
        {
            int     i1, i2;
            int     i3, i4;
            int     i;      
            int     nTxtCount;         
 
            double  nX0, nY0;
            double  nTmp;

            int     nIdxPart;
            int     nIdxFull;

            double  nMinDist;

            List<double>    PredX, PredY;
            List<string>    Pred_ID;

            List<double>    ManzX, ManzY;
            List<string>    Manz_ID;

            List<double>    CallX, CallY;
            List<string>    Call_ID;




            //Leemos los descriptores del id del predio:
            PredX   =   new List<double>();
            PredY   =   new List<double>();
            Pred_ID =   new List<string>();
            // Fills three parallel lists with each text's insertion X, Y and string for the Pred
            // ID layer.
            m_DXFRend.GetLayerTexts(m_ReqLayerIdxs[PREDID_IDX], PredX, PredY, Pred_ID);
            // Checked by the X count only; the three lists are filled together, so one count
            // stands for all.
            if (PredX.Count == 0)
            {
                PredX.Clear();
                PredY.Clear();
                Pred_ID.Clear();

                PredX   =   null;
                PredY   =   null;
                Pred_ID =   null;

                return  ERR_PREDID_NO_RECORDS;
            }


            //Leemos los descriptores del id de la manzana:
            ManzX   =   new List<double>();
            ManzY   =   new List<double>();
            Manz_ID =   new List<string>();
            // Manz ID texts, read only after the Pred ID layer proved non-empty; the cleanup on
            // failure releases both sets.
            m_DXFRend.GetLayerTexts(m_ReqLayerIdxs[MANZID_IDX], ManzX, ManzY, Manz_ID);
            if (ManzX.Count == 0)
            {
                PredX.Clear();
                PredY.Clear();
                Pred_ID.Clear();
                ManzX.Clear();
                ManzY.Clear();
                Manz_ID.Clear();

                PredX   =   null;
                PredY   =   null;
                Pred_ID =   null;

                ManzX   =   null;
                ManzY   =   null;
                Manz_ID =   null;

                return  ERR_MANZID_NO_RECORDS;
            }



            //Leemos los descriptores del id de la calle:
            CallX   =   new List<double>();
            CallY   =   new List<double>();
            Call_ID =   new List<string>();
            // Call ID texts; on failure all three sets of temporary lists are released.
            m_DXFRend.GetLayerTexts(m_ReqLayerIdxs[CALLID_IDX], CallX, CallY, Call_ID);
            if (CallX.Count == 0)
            {
                PredX.Clear();
                PredY.Clear();
                Pred_ID.Clear();
                ManzX.Clear();
                ManzY.Clear();
                Manz_ID.Clear();
                CallX.Clear();
                CallY.Clear();
                Call_ID.Clear();

                PredX       =   null;
                PredY       =   null;
                Pred_ID     =   null;
                ManzX       =   null;
                ManzY       =   null;
                Manz_ID     =   null;
                CallX       =   null;
                CallY       =   null;
                Call_ID     =   null;

                return  ERR_CALLID_NO_RECORDS;
            }



            //INDIZAMOS EL DESCRIPTOR DEL PREDIO DENTRO DEL POLÍGONO DEL PREDIO
            //Y EL PREDIO DENTRO DEL POLÍGONO DE LA MANZANA RESPECTIVO:
            nTxtCount       =   Pred_ID.Count;
            // Each text is tested against all Pred polygons, so one text inside two overlapping
            // polygons labels both; nIdxFull ends as the last match.
            for (i = 0; i < nTxtCount; i++)
            {
                // Insertion point of the text, compared directly with the polygon coordinates.
                nX0     =   PredX[i];
                nY0     =   PredY[i];
                
                nIdxFull    =   -1;
                // i1 holds the count and i2 the index; the bounding-box rejection keeps
                // PointInPoly to the few polygons near the text.
                for (i1 = m_PredX.Count, i2 = 0; i2 < i1; i2++)
                {
                    //Todos los polígonos que describen predios tienen
                    //asociado uno y sólo un predio.
                    if (nX0 < m_PredMinX[i2] || nY0 < m_PredMinY[i2] ||
                        nX0 > m_PredMaxX[i2] || nY0 > m_PredMaxY[i2] )
                    {
                        continue;
                    }

                    if ((PointInPoly(nX0, nY0, m_PredX[i2], m_PredY[i2])) )
                    {
                        nIdxFull    =   i2;
                        // A polygon that already holds an ID means a second text landed in it.
                        if (m_PredID[nIdxFull] != "")
                        {
                            PredX.Clear();
                            PredY.Clear();
                            Pred_ID.Clear();
                            ManzX.Clear();
                            ManzY.Clear();
                            Manz_ID.Clear();
                            CallX.Clear();
                            CallY.Clear();
                            Call_ID.Clear();

                            PredX       =   null;
                            PredY       =   null;
                            Pred_ID     =   null;
                            ManzX       =   null;
                            ManzY       =   null;
                            Manz_ID     =   null;
                            CallX       =   null;
                            CallY       =   null;
                            Call_ID     =   null;

                            return  ERR_PREDID_DUPLICATED_IN_PREDIOS;
                        }

                        // The ID is stored before the Manz search, so each Pred polygon passes
                        // through the Manz search at most once.
                        m_PredID[nIdxFull]  =  Pred_ID[i];



                        //Revisamos que este polígono sólo pueda ser asociado a una manzana.
                        nIdxPart   =   -1;
                        // The Manz polygon is chosen by the text's point, not by the Pred
                        // polygon's shape; a Pred polygon whose text sits outside every Manz
                        // polygon keeps -1 and later fails DoOpen_CheckIDs.
                        for (i3 = m_ManzX.Count, i4 = 0; i4 < i3; i4++)
                        {
                            if (nX0 < m_ManzMinX[i4] || nY0 < m_ManzMinY[i4] ||
                                nX0 > m_ManzMaxX[i4] || nY0 > m_ManzMaxY[i4] )
                            {
                                continue;
                            }

                            // Inclusive bounding box, then PointInPoly, as for Pred polygons.
                            if (PointInPoly(nX0, nY0, m_ManzX[i4], m_ManzY[i4]))
                            {
                                nIdxPart  =   i4;
                                // The Pred polygon can be labeled only once (checked above), so a
                                // set index here means this same text point lies inside a second
                                // Manz polygon.
                                if (m_PredManzIdx[nIdxFull] != -1)
                                {
                                    PredX.Clear();
                                    PredY.Clear();
                                    Pred_ID.Clear();
                                    ManzX.Clear();
                                    ManzY.Clear();
                                    Manz_ID.Clear();
                                    CallX.Clear();
                                    CallY.Clear();
                                    Call_ID.Clear();

                                    PredX       =   null;
                                    PredY       =   null;
                                    Pred_ID     =   null;
                                    ManzX       =   null;
                                    ManzY       =   null;
                                    Manz_ID     =   null;
                                    CallX       =   null;
                                    CallY       =   null;
                                    Call_ID     =   null;

                                    return  ERR_PREDID_DUPLICATED_IN_MANZANAS;
                                }

                                // Manz index stored for the Pred polygon just labeled.
                                m_PredManzIdx[nIdxFull] = nIdxPart;
                            }
                        }                        
                    }
                }
            }



            //INDIZAMOS EL DESCRIPTOR DE LA MANZANA DENTRO DEL POLÍGONO DE LA
            //MANZANA:
            nTxtCount   =   Manz_ID.Count;
            // Same scheme for Manz IDs: a Manz polygon containing two ID texts is an error, while
            // a text inside two overlapping Manz polygons labels both.
            for (i = 0; i < nTxtCount; i++)
            {
                nX0     =   ManzX[i];
                nY0     =   ManzY[i];

                //Todos los polígonos que describen manzanas tienen
                //asociado uno y sólo un ID de manzana.
                nIdxPart    =   -1;
                // Bounding box first, then PointInPoly.
                for (i1 = m_ManzX.Count, i2 = 0; i2 < i1; i2++)
                {
                    if (nX0 < m_ManzMinX[i2] || nY0 < m_ManzMinY[i2] ||
                        nX0 > m_ManzMaxX[i2] || nY0 > m_ManzMaxY[i2] )
                    {
                        continue;
                    }

                    if (PointInPoly(nX0, nY0, m_ManzX[i2], m_ManzY[i2]))
                    {
                        nIdxPart  =   i2;
                        // A non-empty ID means an earlier text already labeled this Manz polygon.
                        if (m_ManzID[nIdxPart] != "")
                        {
                            PredX.Clear();
                            PredY.Clear();
                            Pred_ID.Clear();
                            ManzX.Clear();
                            ManzY.Clear();
                            Manz_ID.Clear();
                            CallX.Clear();
                            CallY.Clear();
                            Call_ID.Clear();

                            PredX       =   null;
                            PredY       =   null;
                            Pred_ID     =   null;
                            ManzX       =   null;
                            ManzY       =   null;
                            Manz_ID     =   null;
                            CallX       =   null;
                            CallY       =   null;
                            Call_ID     =   null;

                            return  ERR_MANZID_DUPLICATED_IN_MANZANAS;
                        }

                        m_ManzID[nIdxPart]  =  Manz_ID[i];
                    }
                }
            }



            //ASOCIAMOS A CADA CALLE EL DESCRIPTOR DE CALLE MÁS CERCANO:
            for (i1 = m_CallX.Count, i2 = 0; i2 < i1; i2++)
            {
                // Starts at the tolerance so only texts strictly closer than m_nCallTextDistTol
                // can win; the strict comparison below also keeps the first text on ties.
                nMinDist    =   m_nCallTextDistTol;

                // -1 marks that no text within range has been found yet.
                nIdxPart    =   -1;
                nTxtCount   =   Call_ID.Count;
                for (i = 0; i < nTxtCount; i++)
                {
                    nX0     =   CallX[i];
                    nY0     =   CallY[i];

                    // Cheap reject: the polyline's bounding box is grown by the tolerance on every
                    // side, so a text outside it cannot be in range. Example: box 0..10 by 0..2
                    // with tolerance 3 passes texts with X in -3..13 and Y in -3..5 on to the
                    // exact distance test.
                    if (nX0 < m_CallMinX[i2] - m_nCallTextDistTol ||
                        nY0 < m_CallMinY[i2] - m_nCallTextDistTol ||
                        nX0 > m_CallMaxX[i2] + m_nCallTextDistTol ||
                        nY0 > m_CallMaxY[i2] + m_nCallTextDistTol   )
                    {
                        continue;
                    }

                    // Distance to the nearest of the polyline's segments; the path is not closed
                    // back to its first vertex.
                    nTmp    =   PointPolyLineDist(nX0, nY0, m_CallX[i2], m_CallY[i2]);
                    // nMinDist shrinks as nearer texts are found.
                    if (nTmp < nMinDist)
                    {
                        nIdxPart    =   i;
                        nMinDist    =   nTmp;
                    }
                }
                // Every Call polyline needs a text; one without a text in range stops loading.
                if (nIdxPart == -1)
                {
                    PredX.Clear();
                    PredY.Clear();
                    Pred_ID.Clear();
                    ManzX.Clear();
                    ManzY.Clear();
                    Manz_ID.Clear();
                    CallX.Clear();
                    CallY.Clear();
                    Call_ID.Clear();

                    PredX       =   null;
                    PredY       =   null;
                    Pred_ID     =   null;
                    ManzX       =   null;
                    ManzY       =   null;
                    Manz_ID     =   null;
                    CallX       =   null;
                    CallY       =   null;
                    Call_ID     =   null;

                    return  ERR_CALLID_NOT_FOUND;
                }

                // Texts are not consumed, so one text can name several polylines in range of it.
                // Example: tolerance 5 and a text 3 from one polyline and 4 from another give both
                // the same ID.
                m_CallID[i2]    =  Call_ID[nIdxPart];
            }



            // The success path releases the temporary text lists the same way as the error paths.
            PredX.Clear();
            PredY.Clear();
            Pred_ID.Clear();
            ManzX.Clear();
            ManzY.Clear();
            Manz_ID.Clear();
            CallX.Clear();
            CallY.Clear();
            Call_ID.Clear();

            PredX       =   null;
            PredY       =   null;
            Pred_ID     =   null;
            ManzX       =   null;
            ManzY       =   null;
            Manz_ID     =   null;
            CallX       =   null;
            CallY       =   null;
            Call_ID     =   null;

            return  0;
        }

        /// <summary>
        /// Walks the assignments in the order Pred, Manz, Call and returns the first gap. A Pred
        /// polygon with no ID text also has Manz index -1, so it is reported as
        /// ERR_PREDMANZ_NOT_FOUND, because that test comes first.
        /// </summary>
        private int DoOpen_CheckIDs()
        {
            int     i;
            int     nPredCount;
            int     nManzCount;
            int     nCallCount;


            nPredCount  =   m_PredID.Count;
            nManzCount  =   m_ManzID.Count;
            nCallCount  =   m_CallID.Count;


            for (i = 0; i < nPredCount; i++)
            {
                // The upper bound check keeps the later m_ManzID[m_PredManzIdx[i]] lookups in
                // DoProcess and the writer inside the list.
                if (m_PredManzIdx[i] < 0 || m_PredManzIdx[i] > nManzCount - 1)
                {
                    return  ERR_PREDMANZ_NOT_FOUND;
                }

                // A Manz index is only set after an ID was stored, so this fires when the stored
                // ID text was itself an empty string.
                if (m_PredID[i] == "")
                {
                    return  ERR_PREDID_NOT_FOUND;
                }
            }

            // Catches Manz polygons with no ID text inside them, or whose text was empty.
            for (i = 0; i < nManzCount; i++)
            {
                if (m_ManzID[i] == "")
                {
                    return  ERR_MANZID_NOT_FOUND;
                }
            }

            // DoOpen_GetIDs already stops on polylines with no text in range, so here only a
            // matched text whose string is empty is caught.
            for (i = 0; i < nCallCount; i++)
            {
                if (m_CallID[i] == "")
                {
                    return  ERR_CALLID_NOT_FOUND;
                }
            }


            return  0;
        }



        /// <summary>
        /// Creates the output folder next to the drawing, named after the drawing without its
        /// extension, and writes one description per Pred polygon in list order, overwriting any
        /// earlier file of the same name. Two Pred polygons with the same Manz and Pred IDs map to
        /// the same file name, so the later one replaces the earlier.
        /// </summary>
        private void DoProcess()
        {
            string  sDir;
            string  sFileName;

            int     i;
            int     nCount;


            // Same folder rule as GetDescrFileNameByCoords.
            sDir    =   System.IO.Path.GetDirectoryName(m_sDXFFileName) + "\\"
                                + System.IO.Path.GetFileNameWithoutExtension(m_sDXFFileName);
            if (!Directory.Exists(sDir))
            {
                Directory.CreateDirectory(sDir);
            }

            // One file per Pred polygon, in list order.
            nCount  =   m_PredID.Count;
            for (i = 0; i < nCount; i++)
            {
                sFileName    =   sDir + "\\" +  m_ManzID[m_PredManzIdx[i]] 
                                    + "_" + m_PredID[i] + ".txt";
                DoProcess_Single(i, m_PredManzIdx[i], sFileName);
            }
        }



        /// <summary>
        /// Builds and writes the description for one Pred polygon. The steps depend on each other
        /// in this order: GetBasicData gives per-side validity, length, direction and outward
        /// normal; GetColind uses them to find what lies across each side; GetCurvesData uses side
        /// lengths to find runs fitted as curves; the side-to-curve maps are filled from those
        /// runs; GetChains groups sides using neighbours and curve maps; Write formats everything.
        /// Per-side lists are indexed by side number, which equals the starting vertex index.
        /// </summary>
        private void DoProcess_Single(int PredIdx, int ManzIdx, string FileName)
        {
            int         nNumPts;
            int         i;
            string      sPredID;
            string      sManzID;
            double      nArea;
            double      nPerimeter;
            

            //Datos de los segmentos:
            List<bool>      SegIsValid;
            List<double>    SegLen;
            List<double>    SegDirX;
            List<double>    SegDirY;
            List<double>    SegDirAngle;
            List<int>       SegDirRumbo;
            List<double>    SegNormX;
            List<double>    SegNormY;
            List<double>    SegNormAngle;
            List<int>       SegNormRumbo;

            
            // The Manz ID is looked up through the stored Manz index; DoProcess passes that same
            // value as ManzIdx.
            sPredID     =   m_PredID[PredIdx];
            sManzID     =   m_ManzID[m_PredManzIdx[PredIdx]];            
            

            
            // A closed polygon with nNumPts vertices has the same number of sides, so this also
            // sizes every per-side list.
            nNumPts     =   m_PredX[PredIdx].Count;

            // Per-side lists, filled with one entry per side by DoProcess_Single_GetBasicData.
            SegIsValid  =   new List<bool>();
            SegLen      =   new List<double>();
            SegDirX     =   new List<double>();
            SegDirY     =   new List<double>();
            SegDirAngle =   new List<double>();
            SegDirRumbo =   new List<int>();
            SegNormX    =   new List<double>();
            SegNormY    =   new List<double>();
            SegNormAngle=   new List<double>();
            SegNormRumbo=   new List<int>();
            DoProcess_Single_GetBasicData(  m_PredX[PredIdx], m_PredY[PredIdx],
                                            SegIsValid, SegLen,
                                            SegDirX, SegDirY, SegDirAngle, SegDirRumbo,
                                            SegNormX, SegNormY, SegNormAngle, SegNormRumbo,
                                            out nArea, out nPerimeter);






            // Per-side neighbour lists: kind, index, and start and end distances along the side.
            List<List<int>>     SolId;
            List<List<int>>     SolIdx;
            List<List<double>>  SolRelDistStart;
            List<List<double>>  SolRelDistEnd;

            SolId               =   new List<List<int>>();
            SolIdx              =   new List<List<int>>();
            SolRelDistStart     =   new List<List<double>>();
            SolRelDistEnd       =   new List<List<double>>();

            // One empty list per side; a side with no neighbours, including each invalid side,
            // keeps its lists empty, which later steps read as no neighbours.
            for (i = 0; i < nNumPts; i++)
            {
                SolId.Add(new List<int>());
                SolIdx.Add(new List<int>());
                SolRelDistStart.Add(new List<double>());
                SolRelDistEnd.Add(new List<double>());
            }

            // For side j the four lists receive, in matching order, the kind of each object found
            // across it, its index in that kind's lists, and the start and end distances along the
            // side that it covers.
            DoProcess_Single_GetColind( PredIdx, ManzIdx, 
                                        m_PredX[ PredIdx], m_PredY[ PredIdx],
                                        SegIsValid, SegLen,
                                        SegDirX, SegDirY, SegDirAngle, SegDirRumbo,
                                        SegNormX, SegNormY, SegNormAngle, SegNormRumbo,
                                        SolId, SolIdx, SolRelDistStart, SolRelDistEnd);



            //Manejamos la segmentación en subtipos distintos para cuando un 
            //lado pasa por arriba de varios polígonos o polilíneas o cuando
            //un lado forma parte de una curva:





            List<int>       SegIdx;
            List<int>       SegSubIdx;
            int             nNumSubs;

            // SegIdx gives the curve a side belongs to and SegSubIdx the part within it; -1 marks
            // sides outside any curve, which GetChains and Write test for.
            SegIdx  =   new List<int>();
            SegSubIdx   =   new List<int>();
            for (i = 0; i < nNumPts; i++)
            {
                SegIdx.Add(-1);
                SegSubIdx.Add(-1);
            }



            //Recuperamos información de las curvas que ocurren en este vectorizado
            List<int>               Curve_SegStartIdx;
            List<int>               Curve_SegEndIdx;
            List<double>            Curve_Len;
            List<List<int>>         Curve_SubStartIdx;
            List<List<int>>         Curve_SubEndIdx;
            List<List<int>>         Curve_SubType;
            
            List<List<double>>      Curve_SubLen;
            List<List<double>>      Curve_SubOX;
            List<List<double>>      Curve_SubOY;
            List<List<double>>      Curve_SubR;
            List<List<double>>      Curve_SubAngleStart;
            List<List<double>>      Curve_SubAngleSweep;
            List<List<bool>>        Curve_SubConvex;

            int                     i1, i2;

            // Per-curve lists with nested per-part lists, filled by
            // DoProcess_Single_GetCurvesData; indices in Curve_SubStartIdx and Curve_SubEndIdx are
            // polygon side numbers.
            Curve_SegStartIdx       =   new List<int>();
            Curve_SegEndIdx         =   new List<int>();
            Curve_Len               =   new List<double>();
            Curve_SubStartIdx       =   new List<List<int>>();
            Curve_SubEndIdx         =   new List<List<int>>();
            Curve_SubType           =   new List<List<int>>();
            
            Curve_SubLen            =   new List<List<double>>();
            Curve_SubOX             =   new List<List<double>>();
            Curve_SubOY             =   new List<List<double>>();
            Curve_SubR              =   new List<List<double>>();
            Curve_SubAngleStart     =   new List<List<double>>();
            Curve_SubAngleSweep     =   new List<List<double>>();
            Curve_SubConvex         =   new List<List<bool>>();


            DoProcess_Single_GetCurvesData( m_PredX[ PredIdx], m_PredY[ PredIdx],
                                            SegIsValid, SegLen,
                                            Curve_SegStartIdx, Curve_SegEndIdx, Curve_Len,
                                            Curve_SubStartIdx, Curve_SubEndIdx, Curve_SubType,
                                            Curve_SubLen, Curve_SubOX, Curve_SubOY, Curve_SubR, 
                                            Curve_SubAngleStart, Curve_SubAngleSweep, Curve_SubConvex);
            // Marks every side of each curve, walking from its first to its last side and wrapping
            // to side 0 when a curve crosses it. Example: a curve on sides 3 to 7 with parts
            // ending at sides 4 and 7 gives sides 3 and 4 part 0 and sides 5, 6 and 7 part 1.
            i1    =   Curve_SegStartIdx.Count;
            for (i = 0; i < i1; i++)
            {
                // i2 walks the side indices of curve i; nNumSubs counts its parts.
                i2      =   Curve_SegStartIdx[i];
                nNumSubs    =   0;
                while (true)
                {
                    SegIdx[i2]      =   i;
                    SegSubIdx[i2]   =   nNumSubs;

                    // The part counter moves on after the current side has been stamped, so a
                    // part's last side keeps the old number.
                    if (i2 == Curve_SubEndIdx[i][nNumSubs])
                    {
                        nNumSubs++;
                    }

                    // The walk ends only when the curve's end side is reached; the modulo step
                    // lets it pass from the last side to side 0.
                    if (i2 == Curve_SegEndIdx[i])
                    {
                        break;
                    }
                    i2  =   (i2 + 1) % nNumPts;
                }
            }




            // Per-chain lists filled by DoProcess_Single_GetChains: start and end side with range
            // index, chain type, curve and part, summed length and direction name.
            List<int>               Chain_Col_StartIdx;
            List<int>               Chain_Col_StartSubIdx;
            List<int>               Chain_Col_EndIdx;
            List<int>               Chain_Col_EndSubIdx;
            List<int>               Chain_Type;
            List<int>               Chain_CurveIdx;
            List<int>               Chain_CurveSubIdx;
            List<double>            Chain_Dist;
            List<string>            Chain_Dir;
            
            // Receives the chain index at which the by-direction listing starts.
            int                     Chain_IdxShift;


            Chain_Col_StartIdx      =   new List<int>();
            Chain_Col_StartSubIdx   =   new List<int>();
            Chain_Col_EndIdx        =   new List<int>();
            Chain_Col_EndSubIdx     =   new List<int>();
            Chain_Type              =   new List<int>();
            Chain_CurveIdx          =   new List<int>();
            Chain_CurveSubIdx       =   new List<int>();
            Chain_Dist              =   new List<double>();
            Chain_Dir               =   new List<string>();


            DoProcess_Single_GetChains( SolId, SolIdx, SolRelDistStart, SolRelDistEnd,
                                        SegIdx, SegSubIdx, SegLen, SegNormRumbo,
                                        Chain_Col_StartIdx, Chain_Col_StartSubIdx, 
                                        Chain_Col_EndIdx, Chain_Col_EndSubIdx, 
                                        Chain_Type, Chain_CurveIdx, Chain_CurveSubIdx, 
                                        Chain_Dist, Chain_Dir, out Chain_IdxShift);



            // Writes the text file and, when enabled, the .crv file; the lists are passed whole
            // because the writer indexes them by side and by chain.
            DoProcess_Single_Write( PredIdx, FileName, sPredID, sManzID, nArea, nPerimeter,
                                    SegIsValid, SegLen, SegDirAngle, SegNormAngle, SegNormRumbo,
                                    SegIdx, SegSubIdx, SolId, SolIdx, SolRelDistStart, SolRelDistEnd,
                                    Curve_SegStartIdx, Curve_SegEndIdx,
                                    Curve_Len, Curve_SubStartIdx, Curve_SubEndIdx, Curve_SubType,
                                    Curve_SubLen, Curve_SubOX, Curve_SubOY, Curve_SubR,
                                    Curve_SubAngleStart, Curve_SubAngleSweep, Curve_SubConvex,
                                    Chain_Col_StartIdx, Chain_Col_StartSubIdx,
                                    Chain_Col_EndIdx, Chain_Col_EndSubIdx,
                                    Chain_Type, Chain_CurveIdx, Chain_CurveSubIdx,
                                    Chain_Dist, Chain_Dir, Chain_IdxShift);

            

            // Temporary lists are cleared and released after the file is written.
            SegIsValid.Clear();
            SegLen.Clear();
            SegDirX.Clear();
            SegDirY.Clear();
            SegDirAngle.Clear();
            SegNormX.Clear();
            SegNormY.Clear(); 
            SegNormAngle.Clear();
            SegNormRumbo.Clear();


            // Inner neighbour lists, one per side, are released before the outer lists.
            for (i = 0; i < nNumPts; i++)
            {
                SolId[i].Clear();
                SolId[i]    =   null;

                SolIdx[i].Clear();
                SolIdx[i]   =   null;

                SolRelDistStart[i].Clear();
                SolRelDistStart[i]  =   null;

                SolRelDistEnd[i].Clear();
                SolRelDistEnd[i]    =   null;
            }
            
            SolId.Clear();
            SolId   =   null;

            SolIdx.Clear();
            SolIdx  =   null;

            SolRelDistStart.Clear();
            SolRelDistStart =   null;

            SolRelDistEnd.Clear();
            SolRelDistEnd   =   null;



            SegIdx.Clear();
            SegIdx  =   null;

            SegSubIdx.Clear();
            SegSubIdx   =   null;



            Curve_SegStartIdx.Clear();
            Curve_SegStartIdx   =   null;

            Curve_SegEndIdx.Clear();
            Curve_SegEndIdx     =   null;

            Curve_Len.Clear();
            Curve_Len   =   null;

            // nNumPts is reused as the number of curves, since the vertex count is no longer
            // needed.
            nNumPts =   Curve_SubStartIdx.Count;
            for (i = 0; i < nNumPts; i++)
            {
                Curve_SubStartIdx[i].Clear();
                Curve_SubStartIdx[i]    =   null;

                Curve_SubEndIdx[i].Clear();
                Curve_SubEndIdx[i]      =   null;

                Curve_SubType[i].Clear();
                Curve_SubType[i]        =   null;
                
                Curve_SubLen[i].Clear();
                Curve_SubLen[i]         =   null;

                Curve_SubOX[i].Clear();
                Curve_SubOX[i]          =   null;

                Curve_SubOY[i].Clear();
                Curve_SubOY[i]          =   null;

                Curve_SubR[i].Clear();
                Curve_SubR[i]           =   null;

                Curve_SubAngleStart[i].Clear();
                Curve_SubAngleStart[i]  =   null;

                Curve_SubAngleSweep[i].Clear();
                Curve_SubAngleSweep[i]  =   null;

                Curve_SubConvex[i].Clear();
                Curve_SubConvex[i]      =   null;

            }
            Curve_SubStartIdx.Clear();
            Curve_SubStartIdx   =   null;

            Curve_SubEndIdx.Clear();
            Curve_SubEndIdx     =   null;

            Curve_SubType.Clear();
            Curve_SubType       =   null;

            Curve_SubLen.Clear();
            Curve_SubLen        =   null;

            Curve_SubOX.Clear();
            Curve_SubOX         =   null;

            Curve_SubOY.Clear();
            Curve_SubOY         =   null;

            Curve_SubR.Clear();
            Curve_SubR          =   null;

            Curve_SubAngleStart.Clear();
            Curve_SubAngleStart =   null;

            Curve_SubAngleSweep.Clear();
            Curve_SubAngleSweep =   null;

            Curve_SubConvex.Clear();
            Curve_SubConvex     =   null;




            Chain_Col_StartIdx.Clear();
            Chain_Col_StartIdx  =   null;

            Chain_Col_StartSubIdx.Clear();
            Chain_Col_StartSubIdx   =   null;

            Chain_Col_EndIdx.Clear();
            Chain_Col_EndIdx        =   null;

            Chain_Col_EndSubIdx.Clear();
            Chain_Col_EndSubIdx     =   null;

            Chain_Type.Clear();
            Chain_Type  =   null;

            Chain_CurveIdx.Clear();
            Chain_CurveIdx  =   null;

            Chain_CurveSubIdx.Clear();
            Chain_CurveSubIdx   =   null;

            Chain_Dist.Clear();
            Chain_Dist  =   null;

            Chain_Dir.Clear();
            Chain_Dir   =   null;
        }


        /// <summary>
        /// Fills one entry per side in every list: whether it is longer than DBL_ZERO, its length,
        /// unit direction, outward normal, their angles and compass sectors. Side i runs from
        /// vertex i to vertex (i + 1) modulo the count, so the last side closes the polygon. Area
        /// is PolyArea of the normalized polygon, and Perimeter sums every side length, near-zero
        /// ones included.
        /// </summary>
        private void DoProcess_Single_GetBasicData(List<double> PolyX, List<double> PolyY,
                                                    List<bool> SegIsValid, List<double> SegLen,
                                                    List<double> SegDirX, List<double> SegDirY,
                                                    List<double> SegDirAngle, List<int> SegDirRumbo,
                                                    List<double> SegNormX, List<double> SegNormY,
                                                    List<double> SegNormAngle, List<int> SegNormRumbo,
                                                    out double Area, out double Perimeter)
        {
            int     i, i2, i1;
            double  nX1, nY1, nX2, nY2;
            bool    bSegIsValid;
            double  nDirX, nDirY, nDirAngle, nNormX, nNormY, nNormAngle, nLen;
            int     nDirRumbo, nNormRumbo;


            // Both outputs are zeroed first because out parameters must be assigned on every path.
            Area        =   0;
            Perimeter   =   0;

            //Calculamos el área del polígono:
            Area    =   PolyArea(PolyX, PolyY);


            //Ahora añadimos las características de los segmentos:
            Perimeter   =   0;
            // i2 is the vertex count, which equals the side count of the closed polygon.
            i2          =   PolyX.Count;
            for (i1 = 0; i1 < i2; i1++)
            {
                // i is the end vertex; the modulo makes the last side end at vertex 0.
                i           =   (i1 + 1) % i2;


                
                //Obtenemos las información básica de los segmentos:
                nX1     =   PolyX[i1];
                nY1     =   PolyY[i1];
                nX2     =   PolyX[i];
                nY2     =   PolyY[i];
                // Raw difference vector, used here only for the length.
                nDirX   =   nX2 - nX1;
                nDirY   =   nY2 - nY1;
                nLen    =   Math.Sqrt(nDirX * nDirX + nDirY * nDirY);
                // A repeated vertex gives a zero-length side; it is marked invalid here and
                // skipped by the neighbour search and described as invalid in the side listing.
                bSegIsValid =   (nLen < DBL_ZERO ? false : true);
                SegIsValid.Add(bSegIsValid);
                SegLen.Add(nLen);
                // The perimeter includes every side, even those marked invalid.
                Perimeter   +=  nLen;
            


                //Si el segmento es válido obtenemos las coordenadas relativas de su dirección y
                //normal, así como los rumbos respectivos:
                if (!bSegIsValid)
                {
                    // Invalid sides still get zero entries so every list stays aligned by side
                    // index.
                    SegDirX.Add(0);
                    SegDirY.Add(0);
                    SegDirAngle.Add(0);
                    SegDirRumbo.Add(0);

                    SegNormX.Add(0);
                    SegNormY.Add(0);
                    SegNormAngle.Add(0);
                    SegNormRumbo.Add(0);
                }
                else
                {
                    // Recomputes the unit vector from the same endpoints; the valid flag above
                    // guarantees a nonzero length.
                    GetSegDir(nX1, nY1, nX2, nY2, out nDirX, out nDirY);
                    nDirAngle   =   NormToAngle(nDirX, nDirY);
                    nDirRumbo   =   AngleToRumbo(nDirAngle);


                    // The normal is the direction turned 90 degrees counterclockwise. For a
                    // polygon with positive PolyArea (clockwise with Y up) it points out of the
                    // polygon. Example: the side from (0, 1) to (1, 1) of a clockwise unit square
                    // has direction (1, 0), normal (0, 1) and sector RUMBO_N.
                    GetSegNorm( nDirX, nDirY, out nNormX, out nNormY);
                    nNormAngle  =   NormToAngle( nNormX, nNormY);
                    nNormRumbo  =   AngleToRumbo(nNormAngle);


                    SegDirX.Add(nDirX);
                    SegDirY.Add(nDirY);
                    SegDirAngle.Add(nDirAngle);
                    SegDirRumbo.Add(nDirRumbo);

                    SegNormX.Add(nNormX);
                    SegNormY.Add(nNormY);
                    SegNormAngle.Add(nNormAngle);
                    SegNormRumbo.Add(nNormRumbo);
                }
            }
        }


        /// <summary>
        /// For each valid side, builds three rectangles just outside it, one per kind of object
        /// searched (other Pred polygons, Call polylines, other Manz polygons), each with its
        /// bounding box, and passes them to DoProcess_Single_GetColind_Seg, which appends what it
        /// finds to that side's lists. The three rectangles differ only in how far past the side
        /// they reach.
        /// </summary>
        private void DoProcess_Single_GetColind(    int ThisPredIdx, int ThisManzIdx, 
                                                    List<double> PolyX, List<double> PolyY,
                                                    List<bool> SegIsValid, List<double> SegLen,
                                                    List<double> SegDirX, List<double> SegDirY,
                                                    List<double> SegDirAngle, List<int> SegDirRumbo,
                                                    List<double> SegNormX, List<double> SegNormY,
                                                    List<double> SegNormAngle, List<int> SegNormRumbo,
                                                    List<List<int>> ColType, List<List<int>>ColIdx, 
                                                    List<List<double>> ColRelDist1, List<List<double>> ColRelDist2)
        {
            // All four distances come from the configuration each time a polygon is processed.
            double      nTolBuffer;         //Tolerancia mínimo entre los colindantes.
            double      nTolPred;           //Tolerancia mínimo con el mismo terreno.
            double      nTolCall;           //Tolerancia mínimo con calles.
            double      nTolOther;          //Tolerancia mínimo adicional con otras manzanas.

            // Indexed [kind, corner, axis]: kind 0 Pred, 1 Call, 2 other Manz; corners 0 to 3 run
            // start-inside, end-inside, end-outside, start-outside; axis 0 is X and 1 is Y.
            double[,,]  ClipPts;            //Polígonos de recorte para cada tipo de colindancia.

            // Indexed [kind, min or max, axis].
            double[,,]  ClipPtsBB;          //Envolventes de los polígonos de recorte.


            // Buffer: how far each rectangle is pulled in from the side's ends and into the
            // polygon.
            nTolBuffer  =   m_CfgMgr.GetPDP_TolDist_Buffer();
            nTolPred    =   m_CfgMgr.GetPDP_TolDist_Pred();
            nTolCall    =   m_CfgMgr.GetPDP_TolDist_Call();
            nTolOther   =   m_CfgMgr.GetPDP_TolDist_Other();
            




            int i, j, k;

            ClipPts     =   new double[3, 4, 2];
            ClipPtsBB   =   new double[3, 2, 2];


            //Para cada lado del terreno en análisis:
            for (i = PolyX.Count, j = 0; j < i; j++)
            {
                // Invalid sides get no rectangle and keep empty neighbour lists.
                if (SegIsValid[j])
                {
                    // k is the side's end vertex, wrapping to 0 after the last.
                    k   =   (j + 1) % i;



                    //Sólo analizaremos la información de colindancias en los segmentos válidos:
                    ClipPts[0, 0, 0]    =   PolyX[j] + SegDirX[j] * nTolBuffer - SegNormX[j] * nTolBuffer;
                    // Corner 0 lies nTolBuffer along the side from its first vertex and nTolBuffer
                    // inside the polygon; corner 1 is the same at the other end; corners 2 and 3
                    // are pushed out along the normal by the kind's tolerance plus nTolBuffer.
                    // Example: side length 10, buffer 0.05 and Pred tolerance 0.5 give a rectangle
                    // 9.9 long reaching from 0.05 inside to 0.5 outside the side.
                    ClipPts[0, 0, 1]    =   PolyY[j] + SegDirY[j] * nTolBuffer - SegNormY[j] * nTolBuffer;
                    ClipPts[0, 1, 0]    =   PolyX[k] - SegDirX[j] * nTolBuffer - SegNormX[j] * nTolBuffer;
                    ClipPts[0, 1, 1]    =   PolyY[k] - SegDirY[j] * nTolBuffer - SegNormY[j] * nTolBuffer;
                    ClipPts[0, 2, 0]    =   ClipPts[0, 1, 0] + SegNormX[j] * (nTolPred + nTolBuffer);
                    ClipPts[0, 2, 1]    =   ClipPts[0, 1, 1] + SegNormY[j] * (nTolPred + nTolBuffer);
                    ClipPts[0, 3, 0]    =   ClipPts[0, 0, 0] + SegNormX[j] * (nTolPred + nTolBuffer);
                    ClipPts[0, 3, 1]    =   ClipPts[0, 0, 1] + SegNormY[j] * (nTolPred + nTolBuffer);




                    // Same rectangle with the Call tolerance as its outward reach.
                    ClipPts[1, 0, 0]    =   PolyX[j] + SegDirX[j] * nTolBuffer - SegNormX[j] * nTolBuffer;
                    ClipPts[1, 0, 1]    =   PolyY[j] + SegDirY[j] * nTolBuffer - SegNormY[j] * nTolBuffer;
                    ClipPts[1, 1, 0]    =   PolyX[k] - SegDirX[j] * nTolBuffer - SegNormX[j] * nTolBuffer;
                    ClipPts[1, 1, 1]    =   PolyY[k] - SegDirY[j] * nTolBuffer - SegNormY[j] * nTolBuffer;
                    ClipPts[1, 2, 0]    =   ClipPts[1, 1, 0] + SegNormX[j] * (nTolCall + nTolBuffer);
                    ClipPts[1, 2, 1]    =   ClipPts[1, 1, 1] + SegNormY[j] * (nTolCall + nTolBuffer);
                    ClipPts[1, 3, 0]    =   ClipPts[1, 0, 0] + SegNormX[j] * (nTolCall + nTolBuffer);
                    ClipPts[1, 3, 1]    =   ClipPts[1, 0, 1] + SegNormY[j] * (nTolCall + nTolBuffer);




                    // Same rectangle with the other-Manz tolerance as its outward reach.
                    ClipPts[2, 0, 0]    =   PolyX[j] + SegDirX[j] * nTolBuffer - SegNormX[j] * nTolBuffer;
                    ClipPts[2, 0, 1]    =   PolyY[j] + SegDirY[j] * nTolBuffer - SegNormY[j] * nTolBuffer;
                    ClipPts[2, 1, 0]    =   PolyX[k] - SegDirX[j] * nTolBuffer - SegNormX[j] * nTolBuffer;
                    ClipPts[2, 1, 1]    =   PolyY[k] - SegDirY[j] * nTolBuffer - SegNormY[j] * nTolBuffer;
                    ClipPts[2, 2, 0]    =   ClipPts[2, 1, 0] + SegNormX[j] * (nTolOther + nTolBuffer);
                    ClipPts[2, 2, 1]    =   ClipPts[2, 1, 1] + SegNormY[j] * (nTolOther + nTolBuffer);
                    ClipPts[2, 3, 0]    =   ClipPts[2, 0, 0] + SegNormX[j] * (nTolOther + nTolBuffer);
                    ClipPts[2, 3, 1]    =   ClipPts[2, 0, 1] + SegNormY[j] * (nTolOther + nTolBuffer);




                    // Bounding boxes let the search skip objects whose own boxes do not overlap a
                    // rectangle before any clipping.
                    for (int p = 0; p < 3; p++)
                    {
                        // Min starts huge and max hugely negative so the first corner sets both.
                        ClipPtsBB[p, 0, 0]  =   1e+100;
                        ClipPtsBB[p, 0, 1]  =   1e+100;
                        ClipPtsBB[p, 1, 0]  =   -1e+100;
                        ClipPtsBB[p, 1, 1]  =   -1e+100;

                        for (int l = 0; l < 4; l++)
                        {
                            if (ClipPts[p, l, 0] < ClipPtsBB[p, 0, 0])
                            {
                                ClipPtsBB[p, 0, 0]  =   ClipPts[p, l, 0];
                            }

                            if (ClipPts[p, l, 1] < ClipPtsBB[p, 0, 1])
                            {
                                ClipPtsBB[p, 0, 1]  =   ClipPts[p, l, 1];
                            }
                            
                            if (ClipPts[p, l, 0] > ClipPtsBB[p, 1, 0])
                            {
                                ClipPtsBB[p, 1, 0]  =   ClipPts[p, l, 0];
                            }

                            if (ClipPts[p, l, 1] > ClipPtsBB[p, 1, 1])
                            {
                                ClipPtsBB[p, 1, 1]  =   ClipPts[p, l, 1];
                            }
                        }
                    }


                    //Buscamos colindancias con predios, calles y otras manzanas para este lado:
                    DoProcess_Single_GetColind_Seg( ThisPredIdx, ThisManzIdx, nTolBuffer, 
                                                    PolyX[j], PolyY[j], PolyX[k], PolyY[k], 
                                                    ClipPts, ClipPtsBB, SegLen[j],
                                                    SegDirX[j], SegDirY[j],
                                                    SegNormX[j], SegNormY[j], SegNormAngle[j], SegNormRumbo[j],
                                                    ColType[j], ColIdx[j], ColRelDist1[j], ColRelDist2[j]); 
                }
            }


            //Eliminamos temporales:
            ClipPts     =   null;
            ClipPtsBB   =   null;
        }


        /// <summary>
        /// Finds what lies across one side. Three passes clip a rectangle against the other Pred
        /// polygons of the same Manz, every Call polyline and every other Manz polygon, using
        /// Clipper on integer coordinates; each object with a non-empty intersection is recorded
        /// with its kind, index and intersection vertex lists.
        /// DoProcess_Single_GetColind_Seg_TmpToOut then turns those pieces into covered ranges
        /// along the side. Pieces are recorded in pass order, Pred before Call before Manz, which
        /// decides ties later.
        /// </summary>
        private void DoProcess_Single_GetColind_Seg(    int ThisPredIdx, int ThisManzIdx, double TolDistBuffer,
                                                        double ThisSegX1, double ThisSegY1,
                                                        double ThisSegX2, double ThisSegY2,
                                                        double[,,] ClipPts, double[,,] ClipPtsBB, double SegLen,
                                                        double SegDirX, double SegDirY,
                                                        double SegNormX, double SegNormY, double SegNormAngle, int SegNormRumbo,
                                                        List<int> ColType, List<int> ColIdx, 
                                                        List<double> ColRelDist1, List<double> ColRelDist2)
        {
            int         i, i1, i2, i3;                         //Variables temporales.

            Clipper.Clipper     MyClip;                     //Objeto para las colindancias.
            List<Clipper.IntPoint>            ClipPredPoly;               //Poly para colindancias de polígonos.

            List<List<Clipper.IntPoint>>      PredPoly;                   //Poly de prueba.
            List<List<Clipper.IntPoint>>      PredClipPoly;               //Poly de resultados.

            Clipper.PolyTree    LinClipPolyTree;
            

            int                 k;




            int                                 nTmpCount;      //Número de puntos temporal.
            int                                 nTmpIdx;        //Índice de colindancia temporal.
            
            int                                 nObjCount;      //Número de objetos.
            int                                 nObjIdx;        //Índice del objeto.
            List<List<Clipper.IntPoint>>      CallPoly;

            // Per object found: its kind, its index, and the intersection as one or more vertex
            // lists in drawing units.
            List<int>                           TmpColType;
            List<int>                           TmpColIdx;
            List<List<List<double>>>            TmpColX;
            List<List<List<double>>>            TmpColY;
            
            //Contiene información de las colindancias encontradas para la línea recta que separa a los predios:
            TmpColType  =   new List<int>();                        
            TmpColIdx   =   new List<int>();
            TmpColX     =   new List<List<List<double>>>();
            TmpColY     =   new List<List<List<double>>>();


            //Buscamos colindancias con los otros predios de la misma manzana:
            MyClip      =   new Clipper.Clipper(0);
            // Coordinates are multiplied by 1000 and rounded to whole numbers for Clipper's
            // integer points; results are scaled back by 0.001, so detail below 0.001 drawing
            // units is lost. Example: 12.3456 becomes 12346 and comes back as 12.346.
            ClipPredPoly    =   new List<Clipper.IntPoint>(4);
            for (i = 0; i < 4; i++)
            {
                ClipPredPoly.Add(new Clipper.IntPoint(  (long)System.Math.Round(1000 * ClipPts[0, i, 0], 0),
                                                        (long)System.Math.Round(1000 * ClipPts[0, i, 1], 0)));
            }

            // Searches every Pred polygon, filtered below.
            nObjCount   =   m_PredID.Count;
            for (nObjIdx = 0; nObjIdx < nObjCount; nObjIdx++)
            {
                // Skips the polygon being described and every Pred polygon of a different Manz;
                // objects in other Manz polygons are found by the third pass instead.
                if (nObjIdx == ThisPredIdx || m_PredManzIdx[nObjIdx] != ThisManzIdx)
                {
                    continue;
                }

                // Bounding-box reject against the Pred rectangle's box (kind 0).
                if ((m_PredMinX[nObjIdx] > ClipPtsBB[0, 1, 0]) ||
                    (m_PredMinY[nObjIdx] > ClipPtsBB[0, 1, 1]) ||
                    (m_PredMaxX[nObjIdx] < ClipPtsBB[0, 0, 0]) ||
                    (m_PredMaxY[nObjIdx] < ClipPtsBB[0, 0, 1]))
                {
                    continue;
                }

                // The candidate polygon converted to Clipper integer points.
                nTmpCount   =   m_PredX[nObjIdx].Count;
                PredPoly    =   new List<List<Clipper.IntPoint>>();
                PredPoly.Add(new List<Clipper.IntPoint>(nTmpCount));
                for (i1 = 0; i1 < nTmpCount; i1++)
                {
                    PredPoly[0].Add(new Clipper.IntPoint(   (long)Math.Round(1000 * m_PredX[nObjIdx][i1], 0),
                                                            (long)Math.Round(1000 * m_PredY[nObjIdx][i1], 0)));
                }

                PredClipPoly    =   new List<List<Clipper.IntPoint>>();
                // The rectangle is the clip and the Pred polygon the closed subject, so the result
                // is their shared area as zero or more closed outlines.
                MyClip.AddPath(ClipPredPoly, Clipper.PolyType.ptClip, true);
                MyClip.AddPaths(PredPoly, Clipper.PolyType.ptSubject, true);
                // Execute fills the output with the intersection outlines.
                MyClip.Execute( Clipper.ClipType.ctIntersection, PredClipPoly);


                // Any intersection, however small, is recorded; its extent along the side is
                // judged later by the ray tests.
                if (PredClipPoly.Count > 0)
                {
                    TmpColType.Add(COLTYPE_PRED);
                    TmpColIdx.Add(nObjIdx);
                    TmpColX.Add(new List<List<double>>());
                    TmpColY.Add(new List<List<double>>());

                    nTmpIdx     =   TmpColType.Count - 1;
                    i2          =   PredClipPoly.Count;
                    for (i3 = 0; i3 < i2; i3++)
                    {
                        TmpColX[nTmpIdx].Add(new List<double>());
                        TmpColY[nTmpIdx].Add(new List<double>());

                        i1  =   PredClipPoly[i3].Count;
                        for (k = 0; k < i1; k++)
                        {
                            // Back to drawing units.
                            TmpColX[nTmpIdx][i3].Add(PredClipPoly[i3][k].X * 0.001);
                            TmpColY[nTmpIdx][i3].Add(PredClipPoly[i3][k].Y * 0.001);
                        }
                        // Clipper outlines are implicitly closed; the first point is appended so
                        // consecutive pairs cover every edge, including the closing one.
                        TmpColX[nTmpIdx][i3].Add(PredClipPoly[i3][0].X * 0.001);
                        TmpColY[nTmpIdx][i3].Add(PredClipPoly[i3][0].Y * 0.001);    
                    }
                }


                
                // Releases the candidate and result paths; the rectangle is kept for the next
                // candidate.
                nTmpCount   =   PredPoly.Count;
                for (i = 0; i < nTmpCount; i++)
                {
                    PredPoly[i].Clear();
                    PredPoly[i] =   null;
                }
                PredPoly.Clear();
                PredPoly    =   null;



                i1  =   PredClipPoly.Count;
                for (i = 0; i < i1; i++)
                {
                    PredClipPoly[i].Clear();
                    PredClipPoly[i] =   null;
                }
                PredClipPoly.Clear();
                PredClipPoly    =   null;


                // Clearing the clipper removes both paths so the next object is clipped alone
                // against the rectangle.
                MyClip.Clear();
            }

            // The Pred rectangle and clipper are dropped; the next pass builds its own.
            ClipPredPoly.Clear();
            ClipPredPoly    =   null;
            MyClip          =   null;





            //Repetimos las mismas pruebas pero para las calles:
            MyClip      =   new Clipper.Clipper(0);
            // Second pass uses the Call rectangle (kind 1) against every Call polyline, with no
            // Manz filter.
            ClipPredPoly    =   new List<Clipper.IntPoint>(4);
            for (i = 0; i < 4; i++)
            {
                ClipPredPoly.Add(new Clipper.IntPoint(  (long)System.Math.Round(1000 * ClipPts[1, i, 0], 0),
                                                        (long)System.Math.Round(1000 * ClipPts[1, i, 1], 0)));
            }

            nObjCount   =   m_CallID.Count;
            for (nObjIdx = 0; nObjIdx < nObjCount; nObjIdx++)
            {
                // Bounding-box reject against the Call rectangle's box.
                if ((m_CallMinX[nObjIdx] > ClipPtsBB[1, 1, 0]) ||
                    (m_CallMinY[nObjIdx] > ClipPtsBB[1, 1, 1]) ||
                    (m_CallMaxX[nObjIdx] < ClipPtsBB[1, 0, 0]) ||
                    (m_CallMaxY[nObjIdx] < ClipPtsBB[1, 0, 1]))
                {
                    continue;
                }
                
                nTmpCount   =   m_CallX[nObjIdx].Count;
                CallPoly    =   new List<List<Clipper.IntPoint>>();
                CallPoly.Add(new List<Clipper.IntPoint>(nTmpCount));
                for (i1 = 0; i1 < nTmpCount; i1++)
                {
                    CallPoly[0].Add(new Clipper.IntPoint(   (long)Math.Round(1000 * m_CallX[nObjIdx][i1], 0),
                                                            (long)Math.Round(1000 * m_CallY[nObjIdx][i1], 0)));
                }
                // A fresh PolyTree per polyline receives the result.
                LinClipPolyTree =   new Clipper.PolyTree();
                MyClip.AddPath(ClipPredPoly, Clipper.PolyType.ptClip, true);
                // The polyline is added as an open subject, so the clip returns the pieces of the
                // line inside the rectangle rather than an area.
                MyClip.AddPaths(CallPoly, Clipper.PolyType.ptSubject, false);
                MyClip.Execute( Clipper.ClipType.ctIntersection, LinClipPolyTree);

                // Only the open pieces are taken from the tree, one vertex list per piece.
                PredClipPoly    =   Clipper.Clipper.OpenPathsFromPolyTree(LinClipPolyTree);
                LinClipPolyTree.Clear();
                LinClipPolyTree =   null;


                // A polyline crossing the rectangle several times gives several pieces under one
                // entry.
                if (PredClipPoly.Count > 0)
                {
                    TmpColType.Add(COLTYPE_CALL);
                    TmpColIdx.Add(nObjIdx);
                    TmpColX.Add(new List<List<double>>());
                    TmpColY.Add(new List<List<double>>());

                    nTmpIdx     =   TmpColType.Count - 1;
                    i2          =   PredClipPoly.Count;
                    for (i3 = 0; i3 < i2; i3++)
                    {
                        TmpColX[nTmpIdx].Add(new List<double>());
                        TmpColY[nTmpIdx].Add(new List<double>());

                        // Open pieces are copied without a closing point, since their first and
                        // last points are separate ends.
                        i1  =   PredClipPoly[i3].Count;
                        for (k = 0; k < i1; k++)
                        {
                            TmpColX[nTmpIdx][i3].Add(PredClipPoly[i3][k].X * 0.001);
                            TmpColY[nTmpIdx][i3].Add(PredClipPoly[i3][k].Y * 0.001);
                        }
                    }
                }


                
                nTmpCount   =   CallPoly.Count;
                for (i = 0; i < nTmpCount; i++)
                {
                    CallPoly[i].Clear();
                    CallPoly[i] =   null;
                }
                CallPoly.Clear();
                CallPoly    =   null;



                i1  =   PredClipPoly.Count;
                for (i = 0; i < i1; i++)
                {
                    PredClipPoly[i].Clear();
                    PredClipPoly[i] =   null;
                }
                PredClipPoly.Clear();
                PredClipPoly    =   null;


                // Clears both paths so each polyline is clipped alone.
                MyClip.Clear();
            }

            ClipPredPoly.Clear();
            ClipPredPoly    =   null;
            MyClip          =   null;



            
            //Ahora buscamos la colindancia por el frente en las otras manzanas:
            MyClip      =   new Clipper.Clipper(0);
            // Third pass uses the other-Manz rectangle (kind 2) against every Manz polygon except
            // the one holding the described Pred polygon; closed outlines get their closing point
            // as in the first pass.
            ClipPredPoly    =   new List<Clipper.IntPoint>(4);
            for (i = 0; i < 4; i++)
            {
                ClipPredPoly.Add(new Clipper.IntPoint(  (long)System.Math.Round(1000 * ClipPts[2, i, 0], 0),
                                                        (long)System.Math.Round(1000 * ClipPts[2, i, 1], 0)));
            }

            nObjCount   =   m_ManzID.Count;
            for (nObjIdx = 0; nObjIdx < nObjCount; nObjIdx++)
            {
                if (nObjIdx == ThisManzIdx)
                {
                    continue;
                }


                // Bounding-box reject against the other-Manz rectangle's box.
                if ((m_ManzMinX[nObjIdx] > ClipPtsBB[2, 1, 0]) ||
                    (m_ManzMinY[nObjIdx] > ClipPtsBB[2, 1, 1]) ||
                    (m_ManzMaxX[nObjIdx] < ClipPtsBB[2, 0, 0]) ||
                    (m_ManzMaxY[nObjIdx] < ClipPtsBB[2, 0, 1]))
                {
                    continue;
                }


                nTmpCount   =   m_ManzX[nObjIdx].Count;
                PredPoly    =   new List<List<Clipper.IntPoint>>();
                PredPoly.Add(new List<Clipper.IntPoint>(nTmpCount));
                for (i1 = 0; i1 < nTmpCount; i1++)
                {
                    PredPoly[0].Add(new Clipper.IntPoint(   (long)Math.Round(1000 * m_ManzX[nObjIdx][i1], 0),
                                                            (long)Math.Round(1000 * m_ManzY[nObjIdx][i1], 0)));
                }
                PredClipPoly    =   new List<List<Clipper.IntPoint>>();
                MyClip.AddPath(ClipPredPoly, Clipper.PolyType.ptClip, true);
                MyClip.AddPaths(PredPoly, Clipper.PolyType.ptSubject, true);
                // Closed intersection, as in the first pass.
                MyClip.Execute( Clipper.ClipType.ctIntersection, PredClipPoly);


                // Recorded as COLTYPE_OTHER with the Manz index.
                if (PredClipPoly.Count > 0)
                {
                    TmpColType.Add(COLTYPE_OTHER);
                    TmpColIdx.Add(nObjIdx);
                    TmpColX.Add(new List<List<double>>());
                    TmpColY.Add(new List<List<double>>());

                    nTmpIdx     =   TmpColType.Count - 1;
                    i2          =   PredClipPoly.Count;
                    for (i3 = 0; i3 < i2; i3++)
                    {
                        TmpColX[nTmpIdx].Add(new List<double>());
                        TmpColY[nTmpIdx].Add(new List<double>());

                        i1  =   PredClipPoly[i3].Count;
                        for (k = 0; k < i1; k++)
                        {
                            TmpColX[nTmpIdx][i3].Add(PredClipPoly[i3][k].X * 0.001);
                            TmpColY[nTmpIdx][i3].Add(PredClipPoly[i3][k].Y * 0.001);
                        }
                        TmpColX[nTmpIdx][i3].Add(PredClipPoly[i3][0].X * 0.001);
                        TmpColY[nTmpIdx][i3].Add(PredClipPoly[i3][0].Y * 0.001);    
                    }
                }



                nTmpCount   =   PredPoly.Count;
                for (i = 0; i < nTmpCount; i++)
                {
                    PredPoly[i].Clear();
                    PredPoly[i] =   null;
                }
                PredPoly.Clear();
                PredPoly    =   null;



                i1  =   PredClipPoly.Count;
                for (i = 0; i < i1; i++)
                {
                    PredClipPoly[i].Clear();
                    PredClipPoly[i] =   null;
                }
                PredClipPoly.Clear();
                PredClipPoly    =   null;


                MyClip.Clear();
            }

            ClipPredPoly.Clear();
            ClipPredPoly    =   null;
            MyClip          =   null;



            


            //Recuperamos los resultados para generar las colindancias del lado
            //del predio analizado:
            DoProcess_Single_GetColind_Seg_TmpToOut( TolDistBuffer, ThisSegX1, ThisSegY1, ThisSegX2, ThisSegY2,
                                                     SegDirX, SegDirY, SegNormX, SegNormY, SegLen,
                                                     TmpColType, TmpColIdx, TmpColX, TmpColY,
                                                     ColType, ColIdx, ColRelDist1, ColRelDist2);





            // Releases the per-side temporaries; the results are already in the caller's lists.
            TmpColType.Clear();
            TmpColType  =   null;
            TmpColIdx.Clear();
            TmpColIdx   =   null;

            nTmpCount   =   TmpColX.Count;
            for (i1 = 0; i1 < nTmpCount; i1++)
            {
                i2  =   TmpColX[i1].Count;
                for (i = 0; i < i2; i++)
                {
                    TmpColX[i1][i].Clear();
                    TmpColX[i1][i]  =   null;

                    TmpColY[i1][i].Clear();
                    TmpColY[i1][i]  =   null;
                }
                TmpColX[i1].Clear();
                TmpColX[i1]  =   null;

                TmpColY[i1].Clear();
                TmpColY[i1]  =   null;
            }
            TmpColX.Clear();
            TmpColX     =   null;
            TmpColY.Clear();
            TmpColY     =   null;
        }


        /// <summary>
        /// Turns the clipped pieces for one side into ColType, ColIdx, ColRelDist1 and ColRelDist2
        /// entries, with distances measured from the side's first vertex. A ray cast from the
        /// side's midpoint along the outward normal finds the nearest piece; if that edge,
        /// projected onto the side, nearly spans it, the whole side goes to that object. Otherwise
        /// points every 0.005 along the side are tested the same way and consecutive hits on one
        /// object merge into a range. Range ends are then snapped and small gaps closed. Nothing is
        /// added when no pieces were found.
        /// </summary>
        private void DoProcess_Single_GetColind_Seg_TmpToOut(   double TolDistBuffer,
                                                                double ThisSegX1, double ThisSegY1,
                                                                double ThisSegX2, double ThisSegY2,
                                                                double ThisSegDirX, double ThisSegDirY,
                                                                double ThisSegNormX, double ThisSegNormY, double ThisSegD,
                                                                List<int> SolColType, List<int> SolIdx, 
                                                                List< List<List<double>>> SolX, List< List<List<double>>> SolY,
                                                                List<int> ColType, List<int> ColIdx, 
                                                                List<double> ColRelDist1, List<double> ColRelDist2)
        {
            int                                 nTmpCount;      //Número de elementos temporal.
            int                                 count;


            // count is the number of objects found for this side.
            count   =   SolColType.Count;
            if (count == 0)
            {
                return;
            }

            int                                 TmpCol_i;       //Índice actual en las colindancias temporales.
            int                                 TmpCol_j;       //Índice actual en las colindancias temporales.
            int                                 TmpCol_k;       //Índice actual en las colindancias temporales.


            int                                 k;



            
            List<List<List<double>>>            TmpColDirX;     //Vectores de dirección por cada punto de colindancia.
            List<List<List<double>>>            TmpColDirY;
            List<List<List<double>>>            TmpColD;



            //Adicionalmente calculamos los vectores de dirección para cada segmento de las colindancias
            //encontradas, por lo que el siguiente arreglo contendrá la posición de cada vértice:
            TmpColDirX  =   new List<List<List<double>>>();
            // Unit direction and length of every edge of every piece, indexed
            // [object][outline][edge], so each ray test reuses them.
            TmpColDirY  =   new List<List<List<double>>>();
            TmpColD     =   new List<List<List<double>>>();
            // Loop order is object, outline, edge; both ray searches use the same order so their
            // indexes line up with these tables.
            for (TmpCol_i = 0; TmpCol_i < count; TmpCol_i++)
            {
                TmpColDirX.Add(new List<List<double>>());
                TmpColDirY.Add(new List<List<double>>());
                TmpColD.Add(new List<List<double>>());

              
                nTmpCount   =   SolX[TmpCol_i].Count;
                for (TmpCol_j = 0; TmpCol_j < nTmpCount; TmpCol_j++)
                {
                    TmpColDirX[TmpCol_i].Add(new List<double>());
                    TmpColDirY[TmpCol_i].Add(new List<double>());
                    TmpColD[TmpCol_i].Add(new List<double>());


                    k   =   SolX[TmpCol_i][TmpCol_j].Count;
                    // An outline with k points has k - 1 edges; closed outlines already repeat
                    // their first point, so their closing edge is included.
                    for (TmpCol_k = 0; TmpCol_k < (k - 1); TmpCol_k++)
                    {
                        double  nX1, nY1, nX2, nY2, nDirX, nDirY, nD;

                        nX1     =   SolX[TmpCol_i][TmpCol_j][TmpCol_k];
                        nY1     =   SolY[TmpCol_i][TmpCol_j][TmpCol_k];
                        nX2     =   SolX[TmpCol_i][TmpCol_j][TmpCol_k + 1];
                        nY2     =   SolY[TmpCol_i][TmpCol_j][TmpCol_k + 1];

                        // A zero-length edge gets length 0 and a zero direction; GetRaySegDist
                        // then sees a zero determinant and returns -1.
                        GetSegDir(nX1, nY1, nX2, nY2, out nDirX, out nDirY, out nD);

                        TmpColDirX[TmpCol_i][TmpCol_j].Add(nDirX);
                        TmpColDirY[TmpCol_i][TmpCol_j].Add(nDirY);
                        TmpColD[TmpCol_i][TmpCol_j].Add(nD);
                    }
                }
            }

            


            //Creamos las variables necesarias para lo siguiente:
            double  nSegX0          =   ThisSegX1 + 0.5 * ThisSegD * ThisSegDirX;
            // Midpoint of the side: start plus half the length along the unit direction.
            double  nSegY0          =   ThisSegY1 + 0.5 * ThisSegD * ThisSegDirY;
            // Rays are cast along the outward normal.
            double  nSegDirX        =   ThisSegNormX;
            double  nSegDirY        =   ThisSegNormY;

            int     nTmpIdx;

            double  nAlpha;
            double  nMin;

            bool    bIntersection;

            int     nMinIdx;
            int     nMinSolSegIdx;
            int     nMinSolIdx;


            //Lanzamos un rayo desde el punto medio del lado en la dirección de su normal y
            //buscamos el segmento de colindancia más cercano:
            bIntersection   =   false;
            // Holds the smallest ray parameter so far and which object, outline and edge gave it.
            nMin            =   1e+100;
            nMinIdx         =   -1;
            nMinSolIdx      =   -1;
            nMinSolSegIdx   =   -1;
            // Tests every edge of every piece from every object.
            for (TmpCol_i = 0; TmpCol_i < count; TmpCol_i++)
            {
                nTmpCount   =   SolX[TmpCol_i].Count;
                for (TmpCol_j = 0; TmpCol_j < nTmpCount; TmpCol_j++)
                {
                    k   =   SolX[TmpCol_i][TmpCol_j].Count;
                    for (TmpCol_k = 0; TmpCol_k < (k - 1); TmpCol_k++)
                    {
                        // Distance along the ray to the edge, or -1 for a parallel edge or one the
                        // ray misses.
                        nAlpha  =   GetRaySegDist(  nSegX0, nSegY0, nSegDirX, nSegDirY,
                                                    SolX[TmpCol_i][TmpCol_j][TmpCol_k],
                                                    SolY[TmpCol_i][TmpCol_j][TmpCol_k],
                                                    TmpColDirX[TmpCol_i][TmpCol_j][TmpCol_k],
                                                    TmpColDirY[TmpCol_i][TmpCol_j][TmpCol_k],
                                                    TmpColD[TmpCol_i][TmpCol_j][TmpCol_k]);

                        // Rejects the -1 miss value and any hit 0.99 or more behind the ray start;
                        // hits slightly behind the side, which the rectangle's inward buffer
                        // allows, still count.
                        if (nAlpha < (-0.99))
                        {
                            continue;
                        }

                        // The strict comparison keeps the first edge found on ties, so earlier
                        // objects (Pred, then Call, then Manz) win equal distances.
                        if (nAlpha < nMin)
                        {
                            nMin            =   nAlpha;
                            nMinIdx         =   TmpCol_i;
                            nMinSolIdx      =   TmpCol_j;
                            nMinSolSegIdx   =   TmpCol_k;
                        }
                    }
                }
            }



            // Only the single edge hit from the midpoint is measured; when it does not span the
            // side, the sampling pass below runs instead.
            if (nMinIdx != -1 && nMinSolIdx != -1 && nMinSolSegIdx != -1)
            {
                double  nAnglePersp;


                //Obtenemos la proyección del segmento encontrado sobre el lado analizado:
                nAnglePersp       =   TmpColD[nMinIdx][nMinSolIdx][nMinSolSegIdx] 
                                      * Math.Abs((TmpColDirX[nMinIdx][nMinSolIdx][nMinSolSegIdx] * ThisSegDirX) 
                                               + (TmpColDirY[nMinIdx][nMinSolIdx][nMinSolSegIdx] * ThisSegDirY));

                // nAnglePersp is the hit edge's length times the absolute cosine between it and
                // the side, that is its projection onto the side; above the side length minus
                // three buffers the side counts as fully covered. Example: side 10 and buffer 0.05
                // need a projection above 9.85, which an edge spanning the whole 9.9-long
                // rectangle gives.
                if (nAnglePersp > (ThisSegD - 3 * TolDistBuffer))
                {
                    ColType.Add(SolColType[nMinIdx]);
                    ColIdx.Add(SolIdx[nMinIdx]);



                    // A full-side entry spans 0 to the side length, so the end snapping below
                    // leaves it unchanged.
                    ColRelDist1.Add(0);
                    ColRelDist2.Add(ThisSegD);



                    // Skips the sampling pass.
                    bIntersection   =   true;
                }
            }
        


            //Si un único segmento no cubre todo el lado, recorremos el lado con pequeños
            //desplazamientos y registramos las colindancias encontradas en cada punto:
            if (!bIntersection)
            {
                double  nOffsetX;
                double  nOffsetY;
                double  nOffset;

                // Sampling starts 1.1 buffers in from the first vertex and stops 1.1 buffers
                // before the last, just inside the rectangle's shortened ends. Example: side 10
                // and buffer 0.05 sample offsets 0.055, 0.060 and so on up to about 9.945, close
                // to 1,980 samples.
                nOffset     =   1.1 * TolDistBuffer;
                // The body runs at least once, so a side shorter than 2.2 buffers still gets one
                // sample at the first offset.
                while (true)
                {
                    // Reset for each sample.
                    nMin            =   1e+100;
                    nMinIdx         =   -1;
                    nMinSolIdx      =   -1;
                    nMinSolSegIdx   =   -1;

                    for (TmpCol_i = 0; TmpCol_i < count; TmpCol_i++)
                    {
                        nTmpCount   =   SolX[TmpCol_i].Count;

                        for (TmpCol_j = 0; TmpCol_j < nTmpCount; TmpCol_j++)
                        {
                            k   =   SolX[TmpCol_i][TmpCol_j].Count;

                            for (TmpCol_k = 0; TmpCol_k < (k - 1); TmpCol_k++)
                            {
                                //El segmento se da como rayo:
                                nOffsetX        =   ThisSegX1 + nOffset * ThisSegDirX;
                                // The sample point depends only on nOffset, so it is the same for
                                // every edge tested in this sample.
                                nOffsetY        =   ThisSegY1 + nOffset * ThisSegDirY;

                                nAlpha  =   GetRaySegDist(  nOffsetX, nOffsetY, 
                                                            nSegDirX, nSegDirY,
                                                            SolX[TmpCol_i][TmpCol_j][TmpCol_k],
                                                            SolY[TmpCol_i][TmpCol_j][TmpCol_k],
                                                            TmpColDirX[TmpCol_i][TmpCol_j][TmpCol_k],
                                                            TmpColDirY[TmpCol_i][TmpCol_j][TmpCol_k],
                                                            TmpColD[TmpCol_i][TmpCol_j][TmpCol_k]);

                                // Same rejection rule as for the midpoint ray.
                                if (nAlpha < (-0.99))
                                {
                                    continue;
                                }

                                if (nAlpha < nMin)
                                {
                                    nMin            =   nAlpha;
                                    nMinIdx         =   TmpCol_i;
                                    nMinSolIdx      =   TmpCol_j;
                                    nMinSolSegIdx   =   TmpCol_k;
                                }
                            }
                        }
                    }


                    // A sample whose ray hits nothing adds no entry and leaves a gap; the current
                    // range simply stops growing.
                    if (nMinIdx != -1 && nMinSolIdx != -1 && nMinSolSegIdx != -1)
                    {
                        // The first hit on this side opens the first range at this offset.
                        if (ColType.Count == 0)
                        {
                            ColType.Add(SolColType[nMinIdx]);
                            ColIdx.Add(SolIdx[nMinIdx]);
                            ColRelDist1.Add(nOffset);
                            ColRelDist2.Add(nOffset);
                        }
                        else
                        {
                            nTmpIdx     =   ColType.Count - 1;
                            // Consecutive hits on the same object extend the last range to this
                            // sample; a hit on another object starts a new range, even if that
                            // object appeared earlier along the side.
                            if (SolColType[nMinIdx] == ColType[nTmpIdx]
                                && SolIdx[nMinIdx] == ColIdx[nTmpIdx])
                            {
                                ColRelDist2[nTmpIdx]    =   nOffset;
                            }
                            else
                            {
                                // A new range starts and ends at this sample until later samples
                                // extend it.
                                ColType.Add(SolColType[nMinIdx]);
                                ColIdx.Add(SolIdx[nMinIdx]);
                                ColRelDist1.Add(nOffset);
                                ColRelDist2.Add(nOffset);
                            }
                        }
                    }
                    
                    // The 0.005 step, in drawing units, sets the resolution of the reported
                    // distances.
                    nOffset     +=  0.005;
                    
                    // Stops once the offset passes the far limit, 1.1 buffers before the side's
                    // end.
                    if (nOffset > ThisSegD - (1.1 * TolDistBuffer))
                    {
                        break;
                    }
                }
            }
            


            //Ajustamos los extremos de las distancias relativas de las colindancias:
            count   =   ColType.Count;
            // Snapping: the first range's start moves to 0 when within two buffers of the first
            // vertex, each later start moves back to the previous end when the gap is under 0.01,
            // and the last end moves to the side length when within two buffers of the far end.
            // Example: side 10, buffer 0.05, ranges 0.055-4.200 and 4.205-9.945 become 0-4.200 and
            // 4.200-10.
            for (nTmpCount = 0; (nTmpCount < count); nTmpCount++)
            {
                if (nTmpCount == 0)
                {
                    // Within two buffers of the first vertex the first range is stretched to 0.
                    if (ColRelDist1[nTmpCount] < (2 * TolDistBuffer))
                    {
                        ColRelDist1[nTmpCount]    =   0;
                    }
                }
                else
                {
                    if (ColRelDist1[nTmpCount] - ColRelDist2[nTmpCount - 1] < 0.01)
                    {
                        ColRelDist1[nTmpCount]    =   ColRelDist2[nTmpCount - 1];
                    }
                }

                if (nTmpCount == (count - 1))
                {
                    // Within two buffers of the end the last range is stretched to the side
                    // length.
                    if (ColRelDist2[nTmpCount] > ThisSegD - (2 * TolDistBuffer))
                    {
                        ColRelDist2[nTmpCount]    =   ThisSegD;
                    }
                }
            }




            //Ahora eliminamos temporales:
            count   =   TmpColDirX.Count;
            // Releases the direction tables; the caller releases the pieces themselves.
            for (TmpCol_i = 0; TmpCol_i < count; TmpCol_i++)
            {
                nTmpCount   =   TmpColDirX[TmpCol_i].Count;
                for (TmpCol_j = 0; TmpCol_j < nTmpCount; TmpCol_j++)
                {
                    TmpColDirX[TmpCol_i][TmpCol_j].Clear();
                    TmpColDirX[TmpCol_i][TmpCol_j]  =   null;
                    
                    TmpColDirY[TmpCol_i][TmpCol_j].Clear();
                    TmpColDirY[TmpCol_i][TmpCol_j]  =   null;
                    
                    TmpColD[TmpCol_i][TmpCol_j].Clear();
                    TmpColD[TmpCol_i][TmpCol_j]     =   null;
                }
                TmpColDirX[TmpCol_i].Clear();
                TmpColDirX[TmpCol_i]     =   null;

                TmpColDirY[TmpCol_i].Clear();
                TmpColDirY[TmpCol_i]     =   null;

                TmpColD[TmpCol_i].Clear();
                TmpColD[TmpCol_i]     =   null;
            }
            TmpColDirX.Clear();
            TmpColDirX  =   null;
            
            TmpColDirY.Clear();
            TmpColDirY  =   null;
            
            TmpColD.Clear();
            TmpColD     =   null;
        }



        /// <summary>
        /// Finds curves on one polygon and fits their parts. A curve is a run of consecutive valid
        /// sides each no longer than the length tolerance, kept only when it has more sides than
        /// the count tolerance; invalid sides are skipped without ending a run. A run still open at
        /// the last side joins a curve starting at side 0, so a curve can wrap past the first
        /// vertex. Each curve's vertices go to a CurveRecognizer, and its parts are stored with
        /// side indices, lengths and, for arcs, centre, radius and clockwise angles from east.
        /// </summary>
        private void DoProcess_Single_GetCurvesData( List<double> PolyX, List<double> PolyY,
                                                List<bool> SegIsValid, List<double> SegLen,
                                                List<int> Curve_SegStartIdx, List<int> Curve_SegEndIdx,
                                                List<double> Curve_Len,
                                                List<List<int>> Curve_SubStartIdx, List<List<int>> Curve_SubEndIdx,
                                                List<List<int>> Curve_SubType,
                                                List<List<double>> Curve_SubLen,   
                                                List<List<double>> Curve_SubOX, List<List<double>> Curve_SubOY, 
                                                List<List<double>> Curve_SubR,
                                                List<List<double>> Curve_SubAngleStart, List<List<double>> 
                                                Curve_SubAngleSweep, List<List<bool>> Curve_SubConvex)
        {
            int     i, j;

            double      nTolLenCurve;
            int         nTolCountCurve;
            double      nTolFitCurve;
            double      nMaxRadiusCurve;


            // Four values from the configuration: largest side length in a run, side count a run
            // must exceed, and the fit tolerance and largest radius passed on to the recognizer.
            nTolLenCurve    =   m_CfgMgr.GetPDP_TolLen_Curve();
            nTolCountCurve  =   m_CfgMgr.GetPDP_TolCount_Curve();
            nTolFitCurve    =   m_CfgMgr.GetPDP_TolFit_Curve();
            nMaxRadiusCurve =   m_CfgMgr.GetPDP_MaxR_Curve();



            // i holds the vertex count, which equals the side count.
            i           =   PolyX.Count;
            bool    bCurveInit;         
            int     nCurveCount;
            double  nCurveLen;
            int     nCurveMin;
            

            //Obtenemos una lista de segmentos consecutivos y de baja longitud, que serán
            //candidatos a ser arcos:
            bCurveInit  =    false;
            // Run state: whether a run is open, its first side, its side count and its summed
            // length.
            nCurveMin   =   -1;
            nCurveCount =   0;
            nCurveLen   =   0;
            // Scans sides in order; only valid sides affect the run.
            for (j = 0; j < i; j++)
            {
                if (SegIsValid[j])
                {
                    //Ponemos la información de la curva:
                    if (SegLen[j] <= nTolLenCurve)
                    {
                        // Extends the open run with this short side.
                        if (bCurveInit)
                        {
                            nCurveCount++;
                            nCurveLen   +=  SegLen[j];
                        }
                        else
                        {
                            // Starts a new run at this side.
                            bCurveInit  =   true;

                            nCurveMin   =   j;
                            nCurveCount++;
                            nCurveLen   =   SegLen[j];
                        }
                    }
                    else
                    {
                        // A long valid side closes any open run.
                        if (bCurveInit)
                        {
                            bCurveInit  =   false;

                            // Keeps the run only when it has more sides than the count tolerance;
                            // its end is the side before the long one. Example: with a count
                            // tolerance of 3, short sides 5 to 8 followed by long side 9 give a
                            // curve on sides 5 to 8, while a run of three short sides is dropped.
                            if (nCurveCount > nTolCountCurve)
                            {
                                Curve_SegStartIdx.Add(nCurveMin);
                                Curve_SegEndIdx.Add(j - 1);
                                Curve_Len.Add(nCurveLen);
                            }

                            // Reset so the next short side starts a new run.
                            nCurveMin   =   -1;
                            nCurveCount =   0;
                            nCurveLen   =   0;
                        }
                    }
                }
            }


            // A run reaching the last side may continue at side 0. If the first stored curve
            // starts at side 0, the run joins it by moving that curve's start back to the run's
            // start and adding the run's length, whatever the run's own side count; otherwise the
            // run is stored like any other, ending at the last side.
            if (bCurveInit)
            {
                if (Curve_SegStartIdx.Count > 0 && Curve_SegStartIdx[0] == 0)
                {
                    // The curve now starts near the last side and ends past side 0.
                    Curve_SegStartIdx[0]    =   nCurveMin;
                    Curve_Len[0]            +=  nCurveLen;
                }
                else
                {
                    // Otherwise the final run is kept under the same count rule, ending at the
                    // last side.
                    if (nCurveCount > nTolCountCurve)
                    {
                        Curve_SegStartIdx.Add(nCurveMin);
                        Curve_SegEndIdx.Add(i - 1);
                        Curve_Len.Add(nCurveLen);
                    }
                }
            }


            double          nAngleStart, nAngleSweep;

           
            //Revisamos los arcos:
            nCurveCount =   Curve_SegStartIdx.Count;
            // No curves: the curve lists stay empty and every side keeps SegIdx -1.
            if (nCurveCount == 0)
            {
                return;
            }


            CurveRecognizer     mRec;
            List<double>        TmpCurveX;
            List<double>        TmpCurveY;
            List<int>           TmpStart;
            List<int>           TmpEnd;
            List<double>        TmpOX;
            List<double>        TmpOY;
            List<double>        TmpR;
            List<bool>          TmpConvex;

            int                 mi;
            int                 mia;
            int                 msi;


            // One recognizer and one set of scratch lists are reused for every curve; Close and
            // Clear reset them at the top of each pass.
            mRec  =   new CurveRecognizer();
            TmpCurveX   =   new List<double>();
            TmpCurveY   =   new List<double>();
            TmpStart    =   new List<int>();
            TmpEnd      =   new List<int>();
            TmpOX       =   new List<double>();
            TmpOY       =   new List<double>();
            TmpR        =   new List<double>();
            TmpConvex   =   new List<bool>();

            // One pass per curve; the outer Curve_Sub lists gain one entry per curve, aligned with
            // Curve_SegStartIdx.
            for (mia = 0; mia < nCurveCount; mia++)
            {
                // Resets the recognizer and scratch lists left from the previous curve.
                mRec.Close();
                TmpCurveX.Clear();
                TmpCurveY.Clear();
                TmpStart.Clear();
                TmpEnd.Clear();
                TmpOX.Clear();
                TmpOY.Clear();
                TmpR.Clear();
                TmpConvex.Clear();

                // mi walks vertex indices from the curve's first side.
                mi  =   Curve_SegStartIdx[mia];

                // Collects vertices from the curve's first side start through the end vertex of
                // its last side, wrapping past the last vertex. Example: a curve on sides 3 to 7
                // gives vertices 3 to 8, six points for five sides.
                while (true)
                {
                    TmpCurveX.Add(PolyX[mi]);
                    TmpCurveY.Add(PolyY[mi]);

                    mi  =   (mi + 1) % PolyX.Count;
                    // Stops once the vertex after the last side's end vertex is reached, so that
                    // end vertex is included.
                    if (mi == (Curve_SegEndIdx[mia] + 2) % PolyX.Count)
                    {
                        break;
                    }
                }

                // The recognizer receives the curve's vertices in polygon order.
                mRec.Open(TmpCurveX, TmpCurveY);

                // Fills parallel lists with one entry per fitted part: start and end positions
                // within the passed vertex list, centre, radius and a convexity flag; this code
                // treats a radius of 0 as a straight part.
                mRec.Recognize( nTolFitCurve, nMaxRadiusCurve, 
                                TmpStart, TmpEnd, TmpOX, TmpOY, TmpR, TmpConvex);




                // New per-part lists for this curve.
                Curve_SubStartIdx.Add(new List<int>());
                Curve_SubEndIdx.Add(new List<int>());
                Curve_SubType.Add(new List<int>());
               
                Curve_SubLen.Add(new List<double>());
                Curve_SubOX.Add(new List<double>());
                Curve_SubOY.Add(new List<double>());
                Curve_SubR.Add(new List<double>());
                Curve_SubAngleStart.Add(new List<double>());
                Curve_SubAngleSweep.Add(new List<double>());
                Curve_SubConvex.Add(new List<bool>());

               
                // msi is the number of parts found for this curve.
                msi     =   TmpStart.Count;
                for (mi = 0; mi < msi; mi++)
                {
                    // Converts the part's local start position into a polygon side index by adding
                    // the curve's first side.
                    Curve_SubStartIdx[mia].Add((Curve_SegStartIdx[mia] + TmpStart[mi]) % PolyX.Count);
                    // The local end position is read as the vertex ending the part, so the part's
                    // last side is the one before it; adding the count before the modulo keeps the
                    // result non-negative. Example: a curve starting at side 3 with a part ending
                    // at local vertex 2 gives last side (3 + 2 + n - 1) mod n = 4.
                    Curve_SubEndIdx[mia].Add((Curve_SegStartIdx[mia] + TmpEnd[mi] + PolyX.Count - 1) % PolyX.Count);
                    // Type 0 is a straight part and type 1 an arc.
                    Curve_SubType[mia].Add(TmpR[mi] == 0 ? 0 : 1);

                    Curve_SubLen[mia].Add(0);

                    // Adds side lengths from the part's first side through its last side,
                    // wrapping, so the part length follows the polygon rather than the fitted
                    // shape; the do-while always adds at least the first side.
                    i   =   Curve_SubStartIdx[mia][mi];
                    do
                    {
                        Curve_SubLen[mia][mi]   +=  SegLen[i];
                        i   =   (i + 1) % PolyX.Count;
                    }
                    while (i != ((Curve_SubEndIdx[mia][mi] + 1) % PolyX.Count));


                    // Arcs store their centre in the same frame as the vertex coordinates.
                    if (Curve_SubType[mia][mi] == 1)
                    {
                        Curve_SubOX[mia].Add(TmpOX[mi]);
                        Curve_SubOY[mia].Add(TmpOY[mi]);

                        Curve_SubR[mia].Add(TmpR[mi]);
                    

                        //Los ángulos los ponemos de forma tal que parten del este y su sentido es el de
                        //los relojes:
                        nAngleStart     =   Math.Atan2( PolyY[Curve_SubStartIdx[mia][mi]] - Curve_SubOY[mia][mi],
                                                        PolyX[Curve_SubStartIdx[mia][mi]] - Curve_SubOX[mia][mi]);
                        // Converts radians to degrees; 360 minus the counterclockwise angle gives
                        // an angle measured clockwise from east. Example: a start vertex due north
                        // of the centre has atan2 of 90 degrees and becomes 270.
                        nAngleStart     *=  57.29577951308232;
                        nAngleStart     =   360 - nAngleStart;
                        // atan2 gives more than -180 and at most 180, so the value here lies from
                        // 180 to just under 540; with the reduction below the final range is above
                        // 0 and up to 360.
                        if (nAngleStart < 0)
                        {
                            nAngleStart +=  360;
                        }
                        // Keeps the angle at most 360.
                        if (nAngleStart > 360)
                        {
                            nAngleStart -=  360;
                        }


                        // End angle from the vertex after the part's last side, converted the same
                        // way.
                        nAngleSweep     =   Math.Atan2( PolyY[((Curve_SubEndIdx[mia][mi] + 1) % PolyX.Count)]
                                                            - Curve_SubOY[mia][mi],
                                                        PolyX[((Curve_SubEndIdx[mia][mi] + 1) % PolyX.Count)]
                                                            - Curve_SubOX[mia][mi]);
                        nAngleSweep     *=  57.29577951308232;
                        nAngleSweep     =   360 - nAngleSweep;
                        if (nAngleSweep < 0)
                        {
                            nAngleSweep +=  360;
                        }
                        if (nAngleSweep > 360)
                        {
                            nAngleSweep -=  360;
                        }
                        

                        //La convexidad impone el sentido:
                        if (TmpConvex[mi])
                        {
                            // For convex parts the arc starts at the start vertex and the sweep is
                            // end minus start taken into 0 to 360; for concave parts start and end
                            // swap. Example: start 30 and end 90 give a convex sweep of 60, or a
                            // concave arc starting at 90 with a sweep of 300.
                            Curve_SubAngleStart[mia].Add(nAngleStart);
                            Curve_SubAngleSweep[mia].Add(nAngleSweep - nAngleStart < 0 ? 
                                                         360 + (nAngleSweep - nAngleStart) : nAngleSweep - nAngleStart);
                        }
                        else
                        {
                            // Concave arcs are described from the end vertex back to the start
                            // vertex.
                            Curve_SubAngleStart[mia].Add(nAngleSweep);
                            Curve_SubAngleSweep[mia].Add(nAngleStart - nAngleSweep < 0 ?
                                                         360 + (nAngleStart - nAngleSweep) : nAngleStart - nAngleSweep);
                        }

                        // Convexity is kept for the written wording.
                        Curve_SubConvex[mia].Add(TmpConvex[mi]);
                    }
                    else
                    {
                        // Straight parts get zero placeholders so every part list stays aligned by
                        // part index.
                        Curve_SubOX[mia].Add(0);
                        Curve_SubOY[mia].Add(0);
                        Curve_SubR[mia].Add(0);
                        Curve_SubAngleStart[mia].Add(0);
                        Curve_SubAngleSweep[mia].Add(0);
                        Curve_SubConvex[mia].Add(false);
                    }
                }
            }

            mRec.Close();
            mRec                =   null;
            TmpStart.Clear();
            TmpStart            =   null;
            TmpEnd.Clear();
            TmpEnd              =   null;
            TmpOX.Clear();
            TmpOX               =   null;
            TmpOY.Clear();
            TmpOY               =   null;
            TmpR.Clear();
            TmpR                =   null;
            TmpConvex.Clear();
            TmpConvex           =   null;
           
        }



        /// <summary>
        /// Groups sides into chains for the by-direction listing. A side with one neighbour joins
        /// the previous chain when its neighbour kind and index, curve, curve part and outward
        /// sector all match the last values seen; otherwise it starts a chain. A side with several
        /// neighbours gives one SINGLE_PART chain per range. If the last chain continues into the
        /// first they are merged, and Chain_IdxShift is set to the chain where the listing starts,
        /// trying NORTE first and then the other sectors clockwise.
        /// </summary>
        private void DoProcess_Single_GetChains(    List<List<int>> ColType, List<List<int>> ColIdx, 
                                                    List<List<double>> ColDistStart, List<List<double>> ColDistEnd,
                                                    List<int> SegCurveIdx, List<int> SegCurveSubIdx, List<double> SegLen, List<int> SegNormRumbo,
                                                    List<int> Chain_ColStartIdx, List<int> Chain_ColStartSubIdx,
                                                    List<int> Chain_ColEndIdx, List<int> Chain_ColEndSubIdx,
                                                    List<int> Chain_Type, List<int> Chain_CurveIdx, List<int> Chain_CurveSubIdx,
                                                    List<double> Chain_Dist, List<string> Chain_Dir, out int Chain_IdxShift)
        {
            int         i;
         
            //Inicialización de datos de salida:
            Chain_IdxShift  =   0;


            //Ahora agrupamos a los elementos consecutivos de las colindancias:
            i   =   ColType.Count;

            int         nTmpCount;
            int         nTmp;

            int         j;

            int         nColPrevType;
            int         nColPrevIdx;
            int         nColPrevSegIdx;
            int         nColPrevSubIdx;
            int         nColPrevRumboIdx;

            // Values of the last neighbour seen; -1 never matches a neighbour kind, so the first
            // side with neighbours always starts a chain.
            nColPrevType        =   -1;
            nColPrevSegIdx      =   -1;
            nColPrevIdx         =   -1;
            nColPrevSubIdx      =   -1;
            nColPrevRumboIdx    =   -1;

            int         k;

            int         n;

            // j walks sides; i holds the side count.
            for (j = 0; j < i; j++)
            {
                // Sides with no neighbours, including invalid sides, are skipped without resetting
                // the previous values, so matching sides on both sides of them still join one
                // chain.
                nTmp    =   ColType[j].Count;
                if (nTmp == 0)
                {
                    continue;
                }

                // Single-neighbour sides are the only ones that can join an existing chain.
                if (nTmp == 1)
                {
                    // Any difference starts a new chain, including a change of curve part or of
                    // facing sector along a straight run. Example: three consecutive sides facing
                    // NORTE that touch the same Call polyline form one chain; a fourth facing
                    // NORESTE starts another.
                    if ((ColType[j][0] != nColPrevType) ||
                        (ColIdx[j][0] != nColPrevIdx) ||
                        (SegCurveIdx[j] != nColPrevSegIdx) ||
                        (SegCurveSubIdx[j] != nColPrevSubIdx) ||
                        (SegNormRumbo[j] != nColPrevRumboIdx))
                    {
                        // A new chain covers just this side, range 0.
                        Chain_ColStartIdx.Add(j);
                        Chain_ColStartSubIdx.Add(0);
                        Chain_ColEndIdx.Add(j);
                        Chain_ColEndSubIdx.Add(0);
                        
                        // A lone side outside any curve is SINGLE; a side on a curve is CURVE from
                        // the start.
                        if (SegCurveIdx[j] == -1)
                        {
                            Chain_Type.Add(CHAINTYPE_SINGLE);
                        }
                        else
                        {
                            Chain_Type.Add(CHAINTYPE_CURVE);
                        }

                        // Curve index and part are -1 for sides outside curves.
                        Chain_CurveIdx.Add(SegCurveIdx[j]);
                        Chain_CurveSubIdx.Add(SegCurveSubIdx[j]);
                        // The chain length starts as this side's full length, not its covered
                        // range.
                        Chain_Dist.Add(SegLen[j]);
                        // Direction is the name of the side's outward sector.
                        Chain_Dir.Add(RumboToStr(SegNormRumbo[j]));
                    }
                    else
                    {
                        // Extends the last chain to this side and adds its full length; a SINGLE
                        // or SINGLE_PART chain becomes POLYLINE once it spans more than one side,
                        // while CURVE chains keep their type.
                        n    =   Chain_ColStartIdx.Count - 1;
                        Chain_ColEndIdx[n]      =   j;
                        Chain_ColEndSubIdx[n]   =   0;
                        if (Chain_Type[n] != CHAINTYPE_CURVE)
                        {
                            Chain_Type[n]    =   CHAINTYPE_POLYLINE;
                        }
                        // Full side lengths are summed, so the chain length is the total of its
                        // sides.
                        Chain_Dist[n]           =   Chain_Dist[n] + SegLen[j];
                    }

                    // Remembers this side's values for the next comparison.
                    nColPrevType        =   ColType[j][0];
                    nColPrevIdx         =   ColIdx[j][0];
                    nColPrevSegIdx      =   SegCurveIdx[j];
                    nColPrevSubIdx      =   SegCurveSubIdx[j];
                    nColPrevRumboIdx    =   SegNormRumbo[j];
                    continue;
                }

                // Each range of a split side becomes its own chain, and the remembered values end
                // as those of the last range, so the next single-neighbour side can extend that
                // range's chain.
                for (k = 0; k < nTmp; k++)
                {
                    Chain_ColStartIdx.Add(j);
                    Chain_ColStartSubIdx.Add(k);
                    Chain_ColEndIdx.Add(j);
                    Chain_ColEndSubIdx.Add(k);

                    // Each range chain is SINGLE_PART whether or not the side is on a curve.
                    Chain_Type.Add(CHAINTYPE_SINGLE_PART);
                    Chain_CurveIdx.Add(SegCurveIdx[j]);
                    Chain_CurveSubIdx.Add(SegCurveSubIdx[j]);
                    // Only the covered range length, not the side length. Example: ranges 0-4.2
                    // and 4.2-10 on a side of length 10 give chains of 4.2 and 5.8.
                    Chain_Dist.Add(ColDistEnd[j][k] - ColDistStart[j][k]);
                    Chain_Dir.Add(RumboToStr(SegNormRumbo[j]));
                    

                    nColPrevType        =   ColType[j][k];
                    nColPrevIdx         =   ColIdx[j][k];
                    nColPrevSegIdx      =   SegCurveIdx[j];
                    nColPrevSubIdx      =   SegCurveSubIdx[j];
                    nColPrevRumboIdx    =   SegNormRumbo[j];
                }
            }

            // Chain_Dir.Count equals the number of chains, since every chain list receives one
            // entry per chain.
            nTmpCount   =   Chain_Dir.Count;
            
            //Si la última cadena continúa en la primera, las unimos:
            if (nTmpCount < 2)
            {
                // With fewer than two chains there is nothing to merge and Chain_IdxShift stays 0.
                return;
            }

            // The merge compares the neighbour at the first chain's start with the neighbour at
            // the last chain's end, plus direction, curve and part.
            if (ColType[Chain_ColStartIdx[0]][Chain_ColStartSubIdx[0]] 
                == ColType[Chain_ColEndIdx[nTmpCount - 1]][Chain_ColEndSubIdx[nTmpCount - 1]]
                && ColIdx[Chain_ColStartIdx[0]][Chain_ColStartSubIdx[0]]
                    == ColIdx[Chain_ColEndIdx[nTmpCount - 1]][Chain_ColEndSubIdx[nTmpCount - 1]]
                && Chain_Dir[0] == Chain_Dir[nTmpCount - 1] 
                && Chain_CurveIdx[0] == Chain_CurveIdx[nTmpCount - 1]
                && Chain_CurveSubIdx[0] == Chain_CurveSubIdx[nTmpCount - 1])
            {
                // A merged chain spans more than one entry, so single types become POLYLINE while
                // CURVE stays CURVE.
                if (Chain_Type[0] == CHAINTYPE_SINGLE || Chain_Type[0] == CHAINTYPE_SINGLE_PART)
                {
                    Chain_Type[0]    =   CHAINTYPE_POLYLINE;
                }
                // The merged chain starts where the last one started, so it wraps past side 0; its
                // end indices stay those of the first chain.
                Chain_ColStartIdx[0]    =   Chain_ColStartIdx[nTmpCount - 1];
                Chain_ColStartSubIdx[0] =   Chain_ColStartSubIdx[nTmpCount - 1];
                // Lengths add; the first chain keeps its other fields.
                Chain_Dist[0]           =   Chain_Dist[0] + Chain_Dist[nTmpCount - 1];

                // Every chain list drops its last entry so all stay the same length.
                Chain_ColStartIdx.RemoveAt(nTmpCount - 1);
                Chain_ColStartSubIdx.RemoveAt(nTmpCount - 1);
                Chain_ColEndIdx.RemoveAt(nTmpCount - 1);
                Chain_ColEndSubIdx.RemoveAt(nTmpCount - 1);
                Chain_Type.RemoveAt(nTmpCount - 1);
                Chain_CurveIdx.RemoveAt(nTmpCount- 1);
                Chain_CurveSubIdx.RemoveAt(nTmpCount - 1);
                Chain_Dist.RemoveAt(nTmpCount - 1);
                Chain_Dir.RemoveAt(nTmpCount - 1);
            }


            //Buscamos entonces el primer elemento del rumbo (norte) que encontremos:
            nTmpCount   =   Chain_Dir.Count;

            int     p2;

            string  sCardinal;



            //Rumbos opcionales:
            for (k = RUMBO_N + 1; k <= RUMBO_NW + 1; k++)
            {
                // k runs from 1 to 8 and each case matches one sector plus one, so sectors are
                // tried in the order NORTE, NORESTE, ESTE, SURESTE, SUR, SUROESTE, OESTE,
                // NOROESTE.
                switch (k)
                {
                    case    RUMBO_N + 1:
                        sCardinal   =   "NORTE";
                        break;

                    case    RUMBO_NE + 1:
                        sCardinal   =   "NORESTE";
                        break;
                                        
                    case    RUMBO_E + 1:
                        sCardinal   =   "ESTE";
                        break;
                                        
                    case    RUMBO_SE + 1:
                        sCardinal   =   "SURESTE";
                        break;
                                        
                    case    RUMBO_S + 1:
                        sCardinal   =   "SUR";
                        break;
                                        
                    case    RUMBO_SW + 1:
                        sCardinal   =   "SUROESTE";
                        break;
                                        
                    case    RUMBO_W + 1:
                        sCardinal   =   "OESTE";
                        break;
                                        
                    case    RUMBO_NW + 1:
                        sCardinal   =   "NOROESTE";
                        break;
                    
                    default:
                        sCardinal   =   "NORTE";
                        break;
                }



                //Buscamos la primera concoincidencia:
                j   =   -1;
                // j is the chosen start and p2 the end of a leading run; -1 means none found yet.
                p2  =   -1;
                // When the first chain already faces this way, p2 becomes the last index of that
                // leading run, so the search below only looks past it.
                if (Chain_Dir[0] == sCardinal)
                {
                    j   =   0;
                    // p2 advances while chains keep this direction from index 0.
                    for (i = 0; i < nTmpCount; i++)
                    {
                        if (Chain_Dir[i] != sCardinal)
                        {
                            break;
                        }
                        p2  =   i;
                    }
                }

                //Buscamos la última concoincidencia:
                for (i = nTmpCount - 1; i > p2; i--)
                {
                    // The loop runs downward and overwrites j on each match, so j ends as the
                    // lowest matching index after p2. Example: directions NORTE, ESTE, SUR, OESTE,
                    // NORTE give p2 0 and j 4, so the listing starts at chain 4 and both NORTE
                    // chains print together. When every chain faces this way the loop is empty and
                    // j stays 0.
                    if (Chain_Dir[i] == sCardinal)
                    {
                        j   =   i;
                    }
                }


                // The first sector with any chain fixes the shift; later sectors are not tried.
                if (j != -1)
                {
                    Chain_IdxShift = j;
                    return;
                }
            }
        }




        /// <summary>
        /// Writes the description file for one Pred polygon in Windows-1252, overwriting it: a
        /// heading with the Pred and Manz IDs, area and perimeter, then sections switched by
        /// configuration flags for vertices, sides, curves with a separate .crv file, neighbours
        /// per side and neighbours per direction chain. Coordinates get the stored origin added
        /// back, side, vertex, curve and part numbers are printed from 1, and with the
        /// numbers-as-words option each length is also spelled out through Numalet.
        /// </summary>
        private void DoProcess_Single_Write(    int PredIdx, string FileName, string PredID, string ManzID,
                                                double Area, double Perimeter, List<bool> SegIsValid, List<double> SegLen, 
                                                List<double> SegDirAngle, List<double> SegNormAngle, List<int> SegNormRumbo,
                                                List<int> SegCurveIdx, List<int> SegCurveSubIdx,
                                                List<List<int>> ColType, List<List<int>> ColIdx,
                                                List<List<double>> ColDistStart, List<List<double>> ColDistEnd,
                                                List<int> Curve_SegStartIdx, List<int> Curve_SegEndIdx,
                                                List<double> Curve_Len,
                                                List<List<int>> Curve_SubStartIdx, List<List<int>> Curve_SubEndIdx,
                                                List<List<int>> Curve_SubType,
                                                List<List<double>> Curve_SubLen,   
                                                List<List<double>> Curve_SubOX, List<List<double>> Curve_SubOY, 
                                                List<List<double>> Curve_SubR,
                                                List<List<double>> Curve_SubAngleStart, List<List<double>> Curve_SubAngleSweep, 
                                                List<List<bool>> Curve_SubConvex,
                                                List<int> Chain_ColStartIdx, List<int> Chain_ColStartSubIdx,
                                                List<int> Chain_ColEndIdx, List<int> Chain_ColEndSubIdx,
                                                List<int> Chain_Type, List<int> Chain_CurveIdx, List<int> Chain_CurveSubIdx,
                                                List<double> Chain_Dist, List<string> Chain_Dir, 
                                                int Chain_IdxShift)
        {
            int             i;
            int             j;

            int             nPointCount;
            
            

            int             n;
            int             p;

            int                 l;
            int                 m;
            

            int         nTmp;
            int         nTmpCount;
            int         nCurveCount;
            int         nSubCount;

            string      sCrvFileName;
            

            StreamWriter    TxtWriter;

            string          sDir;
            string          sS4;

            string          sS1;
            string          sS2;
            string          sS3;

            bool            bNumAsStr;

           
            // One converter reused for every spelled-out number in the file.
            Numalet         txNumalet = new Numalet();

            // Vertex count, which is also the side count.
            nPointCount     =   m_PredX[PredIdx].Count;
            // When set, lengths and areas are also written in words next to their figures.
            bNumAsStr       =   m_CfgMgr.GetPDO_Num_Str();
            
            // Code page 1252 writes accented letters and the degree sign as single bytes; false
            // means an existing file is overwritten.
            TxtWriter       =   new StreamWriter(FileName, false, Encoding.GetEncoding(1252));

            // Heading with the Pred ID and the Manz ID.
            TxtWriter.WriteLine("PREDIO " + PredID + " DE " + ManzID + ".");
            TxtWriter.WriteLine("");
            
            // Plain mode prints figures only, with two decimals.
            if (!bNumAsStr)
            {
                TxtWriter.WriteLine("SUPERFICIE = " + String.Format("{0:0.00}", Area) + " METROS CUADRADOS.");
                TxtWriter.WriteLine("PERIMETRO = " + String.Format("{0:0.00}", Perimeter) + " METROS.");
            }
            else
            {
                // Splits the value, rounded to two decimals, into whole units and hundredths for
                // the spelled-out form. Example: area 12.347 rounds to 12.35, giving 12 and 35.
                j       =   (int)Math.Floor(Math.Round(Area, 2));
                // The hundredths are rounded again to absorb floating-point error in the
                // subtraction.
                n       =   (int)Math.Round(100 * (Math.Round(Area, 2) - j), 0);
                sS1     =   txNumalet.ToCustomCardinal(j).ToUpper();
                sS2     =   txNumalet.ToCustomCardinal(n).ToUpper();

                // Area words join the whole part and the hundredths with PUNTO.
                TxtWriter.WriteLine("SUPERFICIE = " + String.Format("{0:0.00}", Area)
                                    + " (" + sS1 + " PUNTO " + sS2 + ") METROS CUADRADOS.");



                // The perimeter is split the same way but read as metres and centimetres.
                j       =   (int)Math.Floor(Math.Round(Perimeter, 2));
                n       =   (int)Math.Round(100 * (Math.Round(Perimeter, 2) - j), 0);
                sS1     =   txNumalet.ToCustomCardinal(j).ToUpper();
                sS2     =   txNumalet.ToCustomCardinal(n).ToUpper();
                TxtWriter.WriteLine("PERIMETRO = " + String.Format("{0:0.00}", Perimeter)
                                    + " METROS (" + sS1 + " METROS CON " + sS2 + " CENTIMETROS).");
            }
            TxtWriter.WriteLine("");


            //Descriptor de vértices del predio:
            if (m_CfgMgr.GetPDO_Descr_Vert())
            {
                // Vertex section, when enabled by configuration.
                TxtWriter.WriteLine("------------");
                TxtWriter.WriteLine("- VERTICES -");
                TxtWriter.WriteLine("------------");

                // Vertices are numbered from 1 in normalized order, so vertex 1 is the topmost
                // one.
                for (i = 0; i < nPointCount; i++)
                {
                    // Vertex coordinates are shifted back by the stored origin before formatting.
                    sS3     =   "VERTICE " + String.Format("{0:0}", (i + 1)) + ":" + "\t" 
                                + "(" + String.Format("{0:0.00}", (m_nX0 + m_PredX[PredIdx][i])) + ", " 
                                + String.Format("{0:0.00}", (m_nY0 + m_PredY[PredIdx][i])) + ")";

                    // Curve labels on vertices are a separate option.
                    if (m_CfgMgr.GetPDO_Descr_VertCurv())
                    {
                        // Side i - 1 ends at vertex i and side i starts there; the vertex is
                        // labeled with the curve part of the side ending at it when that differs
                        // from the part of the side starting at it.
                        if (SegCurveIdx[(i + nPointCount - 1) % nPointCount] != -1)
                        {
                            if (SegCurveIdx[(i + nPointCount - 1) % nPointCount] != SegCurveIdx[i] ||
                                SegCurveSubIdx[(i + nPointCount - 1) % nPointCount] != SegCurveSubIdx[i])
                            {
                                sS3     +=  "\t" + "CURVA " + (SegCurveIdx[(i + nPointCount - 1) % nPointCount] + 1) + ", PARTE "
                                            + (SegCurveSubIdx[(i + nPointCount - 1) % nPointCount] + 1);
                            }
                        }


                        // Then with the curve part of the side starting at the vertex, when that
                        // side is on a curve.
                        if (SegCurveIdx[i] != -1)
                        {
                            sS3     +=  "\t" + "CURVA " + (SegCurveIdx[i] + 1) + ", PARTE "
                                        + (SegCurveSubIdx[i] + 1);
                        }
                    }

                    TxtWriter.WriteLine(sS3);
                }

                TxtWriter.WriteLine("");
            }




            //Descriptor de lados del predio:
            if (m_CfgMgr.GetPDO_Descr_Edge())
            {
                // Side section, when enabled.
                TxtWriter.WriteLine("---------");
                TxtWriter.WriteLine("- LADOS -");
                TxtWriter.WriteLine("---------");

                // Side i + 1 joins vertex i + 1 to the next vertex; the last one closes back to
                // vertex 1.
                for (i = 0; i < nPointCount; i++)
                {
                    // Invalid sides are still listed so side numbering in the file matches the
                    // polygon, but without length or bearing.
                    if (!SegIsValid[i])
                    {
                        TxtWriter.WriteLine("LADO " + String.Format("{0:0}", (i + 1))
                                            + " (VERTICES " + String.Format("{0:0}", i + 1) 
                                            + "-" + String.Format("{0:0}", (i + 1) % nPointCount + 1) 
                                            + "): LADO INVALIDO"); 
                        continue;
                    }

                    if (!bNumAsStr)
                    {   
                        // RUMBO is the side's direction as a bearing from AngleToStr.
                        TxtWriter.WriteLine("LADO " + String.Format("{0:0}", (i + 1))
                                            + " (VERTICES " + String.Format("{0:0}", i + 1) 
                                            + "-" + String.Format("{0:0}", (i + 1) % nPointCount + 1) 
                                            + "): " + String.Format("{0:0.00}", SegLen[i]) + " METROS"
                                            + ", RUMBO " + AngleToStr(SegDirAngle[i]));
                    }
                    else
                    {
                        // Side length split into metres and centimetres for the words.
                        j       =   (int)Math.Floor(Math.Round(SegLen[i], 2));
                        n       =   (int)Math.Round(100 * (Math.Round(SegLen[i], 2) - j), 0);
                        sS1     =   txNumalet.ToCustomCardinal(j).ToUpper();
                        sS2     =   txNumalet.ToCustomCardinal(n).ToUpper();
                        TxtWriter.WriteLine("LADO " + String.Format("{0:0}", (i + 1))
                                            + " (VERTICES " + String.Format("{0:0}", i + 1) 
                                            + "-" + String.Format("{0:0}", (i + 1) % nPointCount + 1) 
                                            + "): " + String.Format("{0:0.00}", SegLen[i]) + " METROS"
                                            + " (" + sS1 + " METROS CON " + sS2 + " CENTIMETROS)"
                                            + ", RUMBO " + AngleToStr(SegDirAngle[i]));
                    }

                    // Curve membership and facing direction are written only with the edge-curve
                    // option.
                    if (m_CfgMgr.GetPDO_Descr_EdgeCurv())
                    {
                        if (SegCurveIdx[i] != -1)
                        {
                            TxtWriter.WriteLine("\t" + "SE ENCUENTRA EN LA CURVA " + 
                                (SegCurveIdx[i] + 1) + ", PARTE " + (SegCurveSubIdx[i] + 1));
                        }
                        // States the sector the side faces and the bearing of its outward normal.
                        TxtWriter.WriteLine("\t" + "DA AL " + RumboToStr(SegNormRumbo[i]) +
                            " EN DIRECCION " + AngleToStr(SegNormAngle[i]));
                    }
                }

                TxtWriter.WriteLine("");
            }




            //Información de las curvas:     
            if (m_CfgMgr.GetPDO_Descr_Curv())
            {
                // The .crv file shares the text file's folder and name.
                nCurveCount     =   Curve_SegStartIdx.Count;
                sCrvFileName    =   Path.GetDirectoryName(FileName) + "\\" 
                                    + Path.GetFileNameWithoutExtension(FileName) + ".crv";
                // Deleted whenever curve output is enabled, so a polygon that now has no curves
                // leaves no old .crv file behind.
                if (File.Exists(sCrvFileName))
                {
                    File.Delete(sCrvFileName);
                }

                // The .crv file and the curve section are produced only when at least one curve
                // exists.
                if (nCurveCount > 0)
                {
                    //Escribimos la información en un archivo con extensión CRV:
                    StreamWriter    CrvWriter;
                    // CRV layout: the curve count, then for each curve its part count followed by
                    // one tab-separated line per part, either type 0 with start and end points or
                    // type 1 with centre, radius, start angle and sweep, all with two decimals.
                    CrvWriter       =   new StreamWriter(sCrvFileName);


                    //Archivo CRV:
                    CrvWriter.WriteLine(nCurveCount.ToString());

                    
                    //Archivo de especificaciones:
                    TxtWriter.WriteLine("----------");
                    TxtWriter.WriteLine("- CURVAS -");
                    TxtWriter.WriteLine("----------");
                    // Curve numbers in the text match the order of curves in the .crv file.
                    for (i = 0; i < nCurveCount; i++)
                    {
                        if (!bNumAsStr)
                        {   
                            // A curve's side range is printed from its first and last side
                            // indices; a wrapped curve prints a first side larger than its last.
                            TxtWriter.WriteLine("CURVA " + String.Format("{0:0}", (i + 1)) 
                                                + " (LADOS " + String.Format("{0:0}", Curve_SegStartIdx[i] + 1) 
                                                + " - " + String.Format("{0:0}", Curve_SegEndIdx[i] + 1) 
                                                + "): " + String.Format("{0:0.00}", Curve_Len[i]) + " METROS");
                        }
                        else
                        {
                            j       =   (int)Math.Floor(Math.Round(Curve_Len[i], 2));
                            n       =   (int)Math.Round(100 * (Math.Round(Curve_Len[i], 2) - j), 0);
                            sS1     =   txNumalet.ToCustomCardinal(j).ToUpper();
                            sS2     =   txNumalet.ToCustomCardinal(n).ToUpper();
                            TxtWriter.WriteLine("CURVA " + String.Format("{0:0}", (i + 1)) 
                                                + " (LADOS " + String.Format("{0:0}", Curve_SegStartIdx[i] + 1) 
                                                + " - " + String.Format("{0:0}", Curve_SegEndIdx[i] + 1) 
                                                + "): " + String.Format("{0:0.00}", Curve_Len[i]) 
                                                + " METROS (" + sS1 + " METROS CON " + sS2 + " CENTIMETROS)");
                        }



                        // Part count for this curve, written before its part lines.
                        nSubCount               =   Curve_SubStartIdx[i].Count;
                        CrvWriter.WriteLine(nSubCount.ToString());
                        for (j = 0; j < nSubCount; j++)
                        {
                            if (Curve_SubType[i][j] == 0)
                            {
                                // A straight part is stored by its first vertex and the vertex
                                // after its last side, shifted back to the original coordinates.
                                CrvWriter.WriteLine(String.Format("{0:0}\t{1:0.00}\t{2:0.00}\t{3:0.00}\t{4:0.00}",
                                                                  Curve_SubType[i][j],
                                                                  m_nX0 + m_PredX[PredIdx][Curve_SubStartIdx[i][j]],
                                                                  m_nY0 + m_PredY[PredIdx][Curve_SubStartIdx[i][j]],
                                                                  m_nX0 + m_PredX[PredIdx][(Curve_SubEndIdx[i][j] + 1) % nPointCount],
                                                                  m_nY0 + m_PredY[PredIdx][(Curve_SubEndIdx[i][j] + 1) % nPointCount]));
                            }
                            else
                            {
                                // Only the centre is shifted; radius and angles are written as
                                // computed.
                                CrvWriter.WriteLine(String.Format("{0:0}\t{1:0.00}\t{2:0.00}\t{3:0.00}\t{4:0.00}\t{5:0.00}",
                                                                  Curve_SubType[i][j], m_nX0 + Curve_SubOX[i][j],
                                                                  m_nY0 + Curve_SubOY[i][j], Curve_SubR[i][j],
                                                                  Curve_SubAngleStart[i][j], Curve_SubAngleSweep[i][j]));
                            }

                            // Part lines give the side range and summed side length.
                            if (!bNumAsStr)
                            {  
                                TxtWriter.WriteLine("\t" + "PARTE " + String.Format("{0:0}", (j + 1)) 
                                                    + " DE LA CURVA (LADOS " 
                                                    + String.Format("{0:0}", Curve_SubStartIdx[i][j] + 1) 
                                                    + " - " + String.Format("{0:0}", Curve_SubEndIdx[i][j] + 1)
                                                    + "): " + String.Format("{0:0.00}", Curve_SubLen[i][j]) + " METROS");
                            }
                            else
                            {
                                l       =   (int)Math.Floor(Math.Round(Curve_SubLen[i][j], 2));
                                n       =   (int)Math.Round(100 * (Math.Round(Curve_SubLen[i][j], 2) - l), 0);
                                sS1     =   txNumalet.ToCustomCardinal(l).ToUpper();
                                sS2     =   txNumalet.ToCustomCardinal(n).ToUpper();
                                TxtWriter.WriteLine("\t" + "PARTE " + String.Format("{0:0}", (j + 1)) 
                                                    + " DE LA CURVA (LADOS " 
                                                    + String.Format("{0:0}", Curve_SubStartIdx[i][j] + 1) 
                                                    + " - " + String.Format("{0:0}", Curve_SubEndIdx[i][j] + 1)
                                                    + "): " + String.Format("{0:0.00}", Curve_SubLen[i][j]) 
                                                    + " METROS (" + sS1 + " METROS CON " + sS2 + " CENTIMETROS)");
                            }


                            // The convexity flag from the recognizer picks the arc wording.
                            TxtWriter.WriteLine("\t\t" + (Curve_SubType[i][j] == 0 ? 
                                "SE APROXIMA CON UN SEGMENTO DE LINEA RECTA" :
                                "SE APROXIMA CON UN ARCO DE CIRCULO " + 
                                (Curve_SubConvex[i][j] ? "CONVEXO" : "CONCAVO")));
                            // Arcs add radius, centre and angles.
                            if (Curve_SubType[i][j] == 1)
                            {
                                TxtWriter.WriteLine("\t\t" + "DE RADIO " + 
                                    String.Format("{0:0.00} METROS CON EL CENTRO EN ({1:0.00}, {2:0.00})",
                                                  Curve_SubR[i][j], m_nX0 + Curve_SubOX[i][j], 
                                                  m_nY0 + Curve_SubOY[i][j]));
                                TxtWriter.WriteLine("\t\t" + "ANGULOS A PARTIR DEL ESTE EN EL SENTIDO DE RELOJ:");
                                // Angles are the clockwise-from-east values computed in
                                // DoProcess_Single_GetCurvesData.
                                TxtWriter.WriteLine(String.Format("\t\t" + "INICIAL: {0:0.00}°, MAGNITUD: {1:0.00}°",
                                                                  Curve_SubAngleStart[i][j], Curve_SubAngleSweep[i][j]));
                            }
                        }
                    }
                    TxtWriter.WriteLine("");


                    //Archivo CRV:
                    CrvWriter.Close();
                    // Disposes the .crv writer before the next section.
                    CrvWriter.Dispose();
                    CrvWriter       =   null;
                }
            }




            //Descriptor de colindancias:
            if (m_CfgMgr.GetPDO_Col_Seg())
            {
                // Per-side neighbour section, when enabled.
                TxtWriter.WriteLine("-------------------------");
                TxtWriter.WriteLine("- COLINDANCIAS POR LADO -");
                TxtWriter.WriteLine("-------------------------");

                // Lists only valid sides with at least one neighbour.
                for (i = 0; i < nPointCount; i++)
                {
                    if (!SegIsValid[i])
                    {
                        continue;
                    }
                                      
                    // nTmp is the number of ranges on this side.
                    nTmp    =   ColType[i].Count;
                    if (nTmp == 0)
                    {
                        continue;
                    }
                                                             
                    // Side heading, written the same way as in the side section.
                    if (!bNumAsStr)
                    {
                        TxtWriter.WriteLine("LADO " + String.Format("{0:0}", (i + 1))
                                            + " (VERTICES " + String.Format("{0:0}", i + 1) 
                                            + "-" + String.Format("{0:0}", (i + 1) % nPointCount + 1) 
                                            + "): " + String.Format("{0:0.00}", SegLen[i]) + " METROS"
                                            + ", RUMBO " + AngleToStr(SegDirAngle[i]));
                    }
                    else
                    {
                        j       =   (int)Math.Floor(Math.Round(SegLen[i], 2));
                        n       =   (int)Math.Round(100 * (Math.Round(SegLen[i], 2) - j), 0);
                        sS1     =   txNumalet.ToCustomCardinal(j).ToUpper();
                        sS2     =   txNumalet.ToCustomCardinal(n).ToUpper();
                        TxtWriter.WriteLine("LADO " + String.Format("{0:0}", (i + 1))
                                            + " (VERTICES " + String.Format("{0:0}", i + 1) 
                                            + "-" + String.Format("{0:0}", (i + 1) % nPointCount + 1) 
                                            + "): " + String.Format("{0:0.00}", SegLen[i]) + " METROS"
                                            + " (" + sS1 + " METROS CON " + sS2 + " CENTIMETROS)"
                                            + ", RUMBO " + AngleToStr(SegDirAngle[i]));
                    }

                    // Curve line only when the edge-curve option is on and the side is on a curve.
                    if (m_CfgMgr.GetPDO_Descr_EdgeCurv() && (SegCurveIdx[i] != -1))
                    {
                        TxtWriter.WriteLine("\t" + "SE ENCUENTRA EN LA CURVA " + 
                            (SegCurveIdx[i] + 1) + ", PARTE " + (SegCurveSubIdx[i] + 1));
                    }

                    // Then the facing sector and outward bearing, followed by the neighbour lines.
                    TxtWriter.WriteLine("\t" + "AL " + RumboToStr(SegNormRumbo[i])
                                              + " EN DIRECCION " + AngleToStr(SegNormAngle[i]) + ":");

                    // One line per range.
                    for (j = 0; j < nTmp; j++)
                    {
                        // A side with a single entry names that object without distances, whatever
                        // range the entry covers.
                        if (nTmp == 1)
                        {
                            if (ColType[i][j] == COLTYPE_PRED)
                            {
                                TxtWriter.WriteLine("\t\t" + "COLINDA CON PREDIO " + m_PredID[ColIdx[i][j]]
                                                    + " DE LA MISMA MANZANA");
                            }
                            else if (ColType[i][j] == COLTYPE_CALL)
                            {
                                TxtWriter.WriteLine("\t\t" + "COLINDA CON " + m_CallID[ColIdx[i][j]]);
                            }
                            else
                            {
                                TxtWriter.WriteLine("\t\t" + "COLINDA CON " + m_ManzID[ColIdx[i][j]]);
                            }
                            continue;
                        }


                        // With several entries each range is printed as start and end distances
                        // from the side's first vertex.
                        if (!bNumAsStr)
                        {
                            if (ColType[i][j] == COLTYPE_PRED)
                            {
                                TxtWriter.WriteLine("\t\t" + "DE "
                                                    + String.Format("{0:0.00} A {1:0.00} METROS",
                                                                    ColDistStart[i][j], ColDistEnd[i][j])
                                                    + " COLINDA CON PREDIO " + m_PredID[ColIdx[i][j]]
                                                    + " DE LA MISMA MANZANA");
                            }
                            else if (ColType[i][j] == COLTYPE_CALL)
                            {
                                TxtWriter.WriteLine("\t\t" + "DE "
                                                    + String.Format("{0:0.00} A {1:0.00} METROS",
                                                                    ColDistStart[i][j], ColDistEnd[i][j])
                                                    + " COLINDA CON " + m_CallID[ColIdx[i][j]]);
                            }
                            else //UNICAMENTE MANZANAS.
                            {
                                TxtWriter.WriteLine("\t\t" + "DE "
                                                    + String.Format("{0:0.00} A {1:0.00} METROS",
                                                                    ColDistStart[i][j], ColDistEnd[i][j])
                                                    + " COLINDA CON " + m_ManzID[ColIdx[i][j]]);
                            }
                            continue;
                        }



                        // Both range ends are split into whole units and hundredths for the words,
                        // as for the area.
                        l       =   (int)Math.Floor(Math.Round(ColDistStart[i][j], 2));
                        n       =   (int)Math.Round(100 * (Math.Round(ColDistStart[i][j], 2) - l), 0);
                        sS1     =   txNumalet.ToCustomCardinal(l).ToUpper();
                        sS2     =   txNumalet.ToCustomCardinal(n).ToUpper();

                        m       =   (int)Math.Floor(Math.Round(ColDistEnd[i][j], 2));
                        p       =   (int)Math.Round(100 * (Math.Round(ColDistEnd[i][j], 2) - m), 0);
                        sS3     =   txNumalet.ToCustomCardinal(m).ToUpper();
                        sS4     =   txNumalet.ToCustomCardinal(p).ToUpper();

                        // Object name chosen by kind, as in the other branches.
                        if (ColType[i][j] == COLTYPE_PRED)
                        {
                            TxtWriter.WriteLine("\t\t" + "DE "
                                                + String.Format("{0:0.00} A {1:0.00} METROS (",
                                                                ColDistStart[i][j], ColDistEnd[i][j])
                                                + "DE " + sS1 + " METROS CON " + sS2 + " CENTIMETROS A "
                                                + sS3 + " METROS CON " + sS4 + " CENTIMETROS)"
                                                + " COLINDA CON PREDIO " + m_PredID[ColIdx[i][j]]
                                                + " DE LA MISMA MANZANA");
                        }
                        else if (ColType[i][j] == COLTYPE_CALL)
                        {
                            TxtWriter.WriteLine("\t\t" + "DE "
                                                + String.Format("{0:0.00} A {1:0.00} METROS (",
                                                                ColDistStart[i][j], ColDistEnd[i][j])
                                                + "DE " + sS1 + " METROS CON " + sS2 + " CENTIMETROS A "
                                                + sS3 + " METROS CON " + sS4 + " CENTIMETROS)"
                                                + " COLINDA CON " + m_CallID[ColIdx[i][j]]);
                        }
                        else //UNICAMENTE MANZANAS.
                        {
                            TxtWriter.WriteLine("\t\t" + "DE "
                                                + String.Format("{0:0.00} A {1:0.00} METROS (",
                                                                ColDistStart[i][j], ColDistEnd[i][j])
                                                + "DE " + sS1 + " METROS CON " + sS2 + " CENTIMETROS A "
                                                + sS3 + " METROS CON " + sS4 + " CENTIMETROS)"
                                                + " COLINDA CON " + m_ManzID[ColIdx[i][j]]);
                        }
                    }
                }
            }




            //Descriptor de colindancias por rumbos.
            if (m_CfgMgr.GetPDO_Col_Rumb())
            {
                // Per-direction section, when enabled.
                TxtWriter.WriteLine("");
                TxtWriter.WriteLine("--------------------------");
                TxtWriter.WriteLine("- COLINDANCIAS POR RUMBO -");
                TxtWriter.WriteLine("--------------------------");

                // Chains are printed from Chain_IdxShift onward, wrapping, and a direction heading
                // is written only when it differs from the previous chain's.
                nTmpCount       =   Chain_ColStartIdx.Count;
                sDir            =   "";
                for (i = 0; i < nTmpCount; i++)
                {
                    // Example: 5 chains with shift 4 print chains 4, 0, 1, 2, 3.
                    n    =   (i + Chain_IdxShift) % nTmpCount;

                    // sDir starts empty so the first chain always writes a heading.
                    if (Chain_Dir[n] != sDir)
                    {
                        TxtWriter.WriteLine("AL " + Chain_Dir[n] + ":");
                        sDir        =   Chain_Dir[n];
                    }




                    //Escribimos información de los lados que componen la cadena:
                    if (Chain_Type[n] == CHAINTYPE_SINGLE)
                    {
                        // SINGLE chains print their side number and length.
                        if (!bNumAsStr)
                        {
                            TxtWriter.WriteLine("\t" + "LADO " + String.Format("{0:0}", 
                                                Chain_ColStartIdx[n] + 1) + ": " + String.Format("{0:0.00}", Chain_Dist[n]) + " METROS");
                        }
                        else
                        {
                            l       =   (int)Math.Floor(Math.Round(Chain_Dist[n], 2));
                            p       =   (int)Math.Round(100 * (Math.Round(Chain_Dist[n], 2) - l), 0);
                            sS1     =   txNumalet.ToCustomCardinal(l).ToUpper();
                            sS2     =   txNumalet.ToCustomCardinal(p).ToUpper();

                            TxtWriter.WriteLine("\t" + "LADO " + String.Format("{0:0}", Chain_ColStartIdx[n] + 1) 
                                                + ": " + String.Format("{0:0.00}", Chain_Dist[n]) 
                                                + " METROS (" + sS1 + " METROS CON " + sS2 + " CENTIMETROS)");
                        }
                    }
                    else if (Chain_Type[n] == CHAINTYPE_SINGLE_PART)
                    {
                        // SINGLE_PART chains add the range number on that side.
                        if (!bNumAsStr)
                        {
                            TxtWriter.WriteLine("\t" + "LADO " + String.Format("{0:0}", Chain_ColStartIdx[n] + 1) 
                                                + ", PARTE " + String.Format("{0:0}", Chain_ColStartSubIdx[n] + 1) + ": " 
                                                + String.Format("{0:0.00}", Chain_Dist[n]) + " METROS");
                        }
                        else
                        {
                            l       =   (int)Math.Floor(Math.Round(Chain_Dist[n], 2));
                            p       =   (int)Math.Round(100 * (Math.Round(Chain_Dist[n], 2) - l), 0);
                            sS1     =   txNumalet.ToCustomCardinal(l).ToUpper();
                            sS2     =   txNumalet.ToCustomCardinal(p).ToUpper();
                            TxtWriter.WriteLine("\t" + "LADO " + String.Format("{0:0}", Chain_ColStartIdx[n] + 1) 
                                                + ", PARTE " + String.Format("{0:0}", Chain_ColStartSubIdx[n] + 1) + ": " 
                                                + String.Format("{0:0.00}", Chain_Dist[n]) + " METROS (" 
                                                + sS1 + " METROS CON " + sS2 + " CENTIMETROS)");
                        }
                    }
                    else if (Chain_Type[n] == CHAINTYPE_POLYLINE)
                    {
                        // POLYLINE chains print the summed length and their first and last sides.
                        if (!bNumAsStr)
                        {
                            TxtWriter.WriteLine("\t" + "LINEA QUEBRADA: " + String.Format("{0:0.00}", Chain_Dist[n])
                                                + " METROS");
                        }
                        else
                        {
                            l       =   (int)Math.Floor(Math.Round(Chain_Dist[n], 2));
                            p       =   (int)Math.Round(100 * (Math.Round(Chain_Dist[n], 2) - l), 0);
                            sS1     =   txNumalet.ToCustomCardinal(l).ToUpper();
                            sS2     =   txNumalet.ToCustomCardinal(p).ToUpper();
                            TxtWriter.WriteLine("\t" + "LINEA QUEBRADA: " + String.Format("{0:0.00}", Chain_Dist[n]) 
                                                + " METROS (" + sS1 + " METROS CON " + sS2 + " CENTIMETROS)");
                        }
                        // When a chain starts or ends on a side with several ranges, the range
                        // number is printed too.
                        if (ColType[Chain_ColStartIdx[n]].Count == 1)
                        {
                            TxtWriter.WriteLine("\t" + "INICIA: LADO " + String.Format("{0:0}", 
                                Chain_ColStartIdx[n] + 1));
                        }
                        else
                        {
                            TxtWriter.WriteLine("\t" + "INICIA: LADO " + String.Format("{0:0}", 
                                Chain_ColStartIdx[n] + 1) + ", PARTE " + String.Format("{0:0}", 
                                Chain_ColStartSubIdx[n] + 1));
                        }
                        if (ColType[Chain_ColEndIdx[n]].Count == 1)
                        {
                            TxtWriter.WriteLine("\t" + "TERMINA: LADO " + String.Format("{0:0}", 
                                Chain_ColEndIdx[n] + 1));
                        }
                        else
                        {
                            TxtWriter.WriteLine("\t" + "TERMINA: LADO " + String.Format("{0:0}", 
                                Chain_ColEndIdx[n] + 1) + ", PARTE " + String.Format("{0:0}", 
                                Chain_ColEndSubIdx[n] + 1));
                        }
                    }
                    else
                    {
                        // The remaining branch handles CURVE chains.
                        if (!bNumAsStr)
                        {
                            TxtWriter.WriteLine("\t" + "LINEA CURVA: " + String.Format("{0:0.00}", Chain_Dist[n]) + " METROS");
                        }
                        else
                        {
                            l       =   (int)Math.Floor(Math.Round(Chain_Dist[n], 2));
                            p       =   (int)Math.Round(100 * (Math.Round(Chain_Dist[n], 2) - l), 0);
                            sS1     =   txNumalet.ToCustomCardinal(l).ToUpper();
                            sS2     =   txNumalet.ToCustomCardinal(p).ToUpper();
                            TxtWriter.WriteLine("\t" + "LINEA CURVA: " + String.Format("{0:0.00}", Chain_Dist[n]) 
                                                + " METROS (" + sS1 + " METROS CON " + sS2 + " CENTIMETROS)");
                        }
                        // Curve and part numbers come from the chain's first side.
                        TxtWriter.WriteLine("\t" + "CURVA " + String.Format("{0:0}", 
                            Chain_CurveIdx[n] + 1) + ", PARTE " + String.Format("{0:0}", 
                            Chain_CurveSubIdx[n] + 1));
                        if (ColType[Chain_ColStartIdx[n]].Count == 1)
                        {
                            TxtWriter.WriteLine("\t" + "INICIA: LADO " + String.Format("{0:0}", 
                                Chain_ColStartIdx[n] + 1));
                        }
                        else
                        {
                            TxtWriter.WriteLine("\t" + "INICIA: LADO " + String.Format("{0:0}", 
                                Chain_ColStartIdx[n] + 1) + ", PARTE " + String.Format("{0:0}", 
                                Chain_ColStartSubIdx[n] + 1));
                        }
                        if (ColType[Chain_ColEndIdx[n]].Count == 1)
                        {
                            TxtWriter.WriteLine("\t" + "TERMINA: LADO " + String.Format("{0:0}", 
                                Chain_ColEndIdx[n] + 1));
                        }
                        else
                        {
                            TxtWriter.WriteLine("\t" + "TERMINA: LADO " + String.Format("{0:0}", 
                                Chain_ColEndIdx[n] + 1) + ", PARTE " + String.Format("{0:0}", 
                                Chain_ColEndSubIdx[n] + 1));
                        }
                    }




                    //Escribimos las colindancias:
                    if (ColType[Chain_ColStartIdx[n]][Chain_ColStartSubIdx[n]] == COLTYPE_PRED)
                    {
                        // Every side grouped into a chain has the same neighbour, so the one at
                        // its start stands for all.
                        TxtWriter.WriteLine("\t\t" + "COLINDA CON PREDIO " + m_PredID[ColIdx[Chain_ColStartIdx[n]][Chain_ColStartSubIdx[n]]]
                                            + " DE LA MISMA MANZANA");
                    }
                    else if (ColType[Chain_ColStartIdx[n]][Chain_ColStartSubIdx[n]] == COLTYPE_CALL)
                    {
                        TxtWriter.WriteLine("\t\t" + "COLINDA CON " + m_CallID[ColIdx[Chain_ColStartIdx[n]][Chain_ColStartSubIdx[n]]]);
                    }
                    else
                    {
                        TxtWriter.WriteLine("\t\t" + "COLINDA CON " + m_ManzID[ColIdx[Chain_ColStartIdx[n]][Chain_ColStartSubIdx[n]]]);
                    }
                }
            }



            // Closing flushes the text to disk.
            TxtWriter.Close();
            TxtWriter.Dispose();
            TxtWriter   =   null;            
        }




        //
        //Funciones auxiliares:
        //
        private double GetRaySegDist(   double RayX0, double RayY0, double RayDirX, double RayDirY,
                                        double SegX0, double SegY0,double SegDirX, double SegDirY, double SegD)
        {
            // Solves Ray0 + alpha * RayDir = Seg0 + beta * SegDir with 2D cross products, where
            // SegDir is a unit vector and beta is the distance along the edge. Returns alpha, the
            // distance along the ray when RayDir is a unit vector, or -1 when the two are parallel
            // within DBL_ZERO or the hit lies off the edge. Example: a ray from (0, 0) along (0,
            // 1) and an edge from (-1, 2) along (1, 0) of length 2 give beta 1 and alpha 2.
            double      nDet;
            double      nAlpha;
            double      nBeta;

            double      nInvDet;

            double      nTmp1, nTmp2, nTmpX, nTmpY;



            //Calculamos el determinante entre ambos vectores:
            nDet    =   (SegDirX * (RayDirY) - SegDirY * (RayDirX));
            if (Math.Abs(nDet) < DBL_ZERO)
            {
                return  -1;
            }
            
            // Computed once after the parallel check, which keeps nDet away from zero.
            nInvDet =   1 / nDet;


            // beta comes from crossing both sides of the equation with RayDir, which removes
            // alpha.
            nTmpX   =   (RayX0 * (RayDirY) - RayY0* (RayDirX));
            nTmpY   =   (SegX0 * (RayDirY) - SegY0 * (RayDirX));
            nBeta   =   (nTmpX - nTmpY) * nInvDet;
            
            //Revisamos que Beta esté dentro de rango:
            if (nBeta < 0 || nBeta > SegD)
            {
                // Edge endpoints count as hits; beta outside 0 to SegD is a miss.
                return  -1;
            }
            


            // alpha comes from crossing with SegDir, which removes beta; the determinant's sign
            // flips because the cross product order is reversed.
            nTmp1   =   (SegX0 * (SegDirY) - SegY0 * (SegDirX));
            nTmp2   =   (RayX0 * (SegDirY) - RayY0 * (SegDirX));
            nAlpha  =   (nTmp1 - nTmp2) * (-nInvDet);

            return nAlpha;
        }



        /// <summary>
        /// Unit direction from the first point to the second; returns false and a zero vector when
        /// the points are within DBL_ZERO of each other.
        /// </summary>
        private bool GetSegDir(double X1, double Y1, double X2, double Y2, out double DirX, out double DirY)
        {
            double      nDirX;
            double      nDirY;
            double      nN;

            DirX        =   0;
            DirY        =   0;

            nDirX       =   X2 - X1;
            nDirY       =   Y2 - Y1;
            nN          =   Math.Sqrt(nDirX * nDirX + nDirY * nDirY);
            if (nN < DBL_ZERO)
            {
                return  false;
            }

            DirX        =   nDirX / nN;
            DirY        =   nDirY / nN;
            return  true;
        }


        /// <summary>
        /// Same as above but also returns the length.
        /// </summary>
        private bool GetSegDir(double X1, double Y1, double X2, double Y2, out double DirX, out double DirY,
                               out double D)
        {
            double      nDirX;
            double      nDirY;

            DirX        =   0;
            DirY        =   0;

            nDirX       =   X2 - X1;
            nDirY       =   Y2 - Y1;
            // The length is set before the check, so callers receive it even when the direction is
            // rejected.
            D           =   Math.Sqrt(nDirX * nDirX + nDirY * nDirY);
            if (D < DBL_ZERO)
            {
                return  false;
            }

            DirX        =   nDirX / D;
            DirY        =   nDirY / D;
            return  true;
        }


        /// <summary>
        /// Turns a unit direction 90 degrees counterclockwise; on the normalized polygons this
        /// points outward.
        /// </summary>
        private void GetSegNorm(double DirX, double DirY, out double NormX, out double NormY)
        {
            NormX   =   -DirY;
            NormY   =   DirX;
        }



        /// <summary>
        /// Angle of a vector in radians, from 0 up to but not including 2 pi, measured
        /// counterclockwise from east (positive X).
        /// </summary>
        private double NormToAngle(double X, double Y)
        {
            //Obtenemos el ángulo en radianes medidos contra las agujas del reloj
            //con el 0 en el este usando la tangente del ángulo:
            double      Angle;
   
            Angle   =   Math.Atan2(Y, X);
            // atan2 returns -pi to pi; negative results are moved up by a full turn. Example: (0,
            // -1) gives -pi/2, stored as 3pi/2.
            if (Angle < 0)
            {
                Angle   +=  2 * Math.PI;
            }
                        
            return Angle;
        }




        /// <summary>
        /// Formats a direction angle as a bearing such as N 60°00'00.0'' E.
        /// </summary>
        private string AngleToStr(double Angle)
        {
            int         nDeg;
            int         nMin;
            double      nSec;
            string      sPrefix;
            string      sSuffix;

            AngleToDegreesRumbo(Angle, out nDeg, out nMin, out nSec, out sPrefix, out sSuffix);
            // Degrees and minutes are two-digit, seconds carry one decimal.
            return  sPrefix + String.Format("{0:00}", nDeg) + "°" + String.Format("{0:00}'{1:00.0}''", nMin, nSec) + sSuffix;
        }



        /// <summary>
        /// Converts an angle measured counterclockwise from east into a bearing: the angle from
        /// north or south toward east or west, with prefix N or S and suffix E or O. Example: 30
        /// degrees becomes N 60 E, 120 becomes N 30 O, 200 becomes S 70 O and 300 becomes S 30 E.
        /// </summary>
        private void AngleToDegreesRumbo(double Angle, out int Deg, out int Min, out double Sec, out string Prefix,
                                         out string Suffix)
        {
            //Rumbo respecto al norte o al sur (el ángulo de entrada tiene 0 en el Este y
            //crece contra las agujas del reloj):
            if (Angle >= 0 && Angle < Math.PI / 2)
            {                //[0, 90)
                // First quadrant: measured from north toward east.
                Prefix  =   "N ";
                Suffix  =   " E";
                Angle   =   Math.PI / 2 - Angle;
            }
            else if (Angle >= Math.PI / 2 && Angle < Math.PI)
            {           //[90, 180)
                // Second quadrant: measured from north toward west.
                Prefix  =   "N ";
                Suffix  =   " O";     
                Angle   =   Angle - Math.PI / 2;
            }
            else if (Angle >= Math.PI && Angle < 3 * Math.PI / 2)
            {           //[180, 270)
                // Third quadrant: measured from south toward west.
                Prefix  =   "S ";
                Suffix  =   " O";               
                Angle   =   3 * Math.PI / 2  - Angle;
            }
            else
            {
                // Also takes any angle outside 0 to 3pi/2, including negative ones and those of
                // 2pi or more.
                Prefix  =   "S ";            //[270, 360)
                Suffix  =   " E";
                Angle   =   Angle - 3 * Math.PI / 2;
            }
            


            // For inputs from 0 up to 2pi the reduced angle lies from 0 to pi/2.
            AngleToDegrees(Angle, out Deg, out Min, out Sec);
        }


        
        /// <summary>
        /// Splits an angle in radians into degrees, minutes and seconds. Whole seconds are rounded
        /// first so minutes and degrees carry correctly; Sec is then recomputed from the unrounded
        /// value, so it keeps its fraction. Example: 30.5125 degrees gives 109845 seconds, then 30
        /// degrees, 30 minutes and 45.0 seconds.
        /// </summary>
        private void AngleToDegrees(double Angle, out int Deg, out int Min, out double Sec)
        {
            int         nIntSec;
            int         nSecRest;

            double      nDegrees;

            Deg     =   0;
            Min     =   0;
            Sec     =   0.0;

            //Pasamos de radianes a grados:
            nDegrees        =   Angle * 180.0 / Math.PI;

            //Obtenemos los segundos totales:
            nIntSec         =    (int) Math.Round(nDegrees * 3600.0, 0);

            //Quitamos el exceso de segundos y pasamos a minutos totales:
            nSecRest        =   nIntSec % 60;
            // Removes the leftover seconds so the division by 60 is exact.
            nIntSec         =   (nIntSec - nSecRest) / 60;

            //Obtenemos los minutos y los grados:
            Min             =   nIntSec % 60;
            // Minutes and degrees come from the total minutes.
            Deg             =   (nIntSec - Min) / 60;


            //Calculamos el exceso real en segundos con cierta resolución:
            Sec     =   nDegrees * 3600.0 - Deg * 3600.0 - Min * 60.0;
        }



        /// <summary>
        /// Maps an angle in radians, counterclockwise from east, to one of eight 45-degree sectors
        /// centred on the compass directions; each runs from pi/8 before its direction up to, not
        /// including, pi/8 after. Example: pi/2 (north) falls in 3pi/8 to 5pi/8 and gives RUMBO_N;
        /// exactly pi/8 gives RUMBO_NE.
        /// </summary>
        private int AngleToRumbo(double Angle)
        {
            double  nRumboStep  =   Math.PI / 8;

            // nRumboStep is pi/8, half a sector width.
            if (Angle >= (3*nRumboStep) && Angle < (5 * nRumboStep))
            {
                return  RUMBO_N;
            }

            if (Angle >= (1*nRumboStep) && Angle < (3 * nRumboStep))
            {
                return   RUMBO_NE;
            }

            // East wraps around 0, so it takes both the lowest and highest values, as well as any
            // negative input.
            if (Angle < (1 * nRumboStep) || Angle >= (15 * nRumboStep))
            {
                return  RUMBO_E;
            }

            if (Angle >= (13*nRumboStep) && Angle < (15 * nRumboStep))
            {
                return  RUMBO_SE;
            }

            if (Angle >= (11 * nRumboStep) && Angle < (13 * nRumboStep))
            {
                return  RUMBO_S;
            }

            if (Angle >= (9 * nRumboStep) && Angle < (11 * nRumboStep))
            {
                return  RUMBO_SW;
            }

            if (Angle >= (7 * nRumboStep) && Angle < (9 * nRumboStep))
            {
                return   RUMBO_W;
            }

            if (Angle >= (5 * nRumboStep) && Angle < (7 * nRumboStep))
            {
                return  RUMBO_NW;
            }

            // Reached only when every comparison fails, as for NaN.
            return  RUMBO_N;
        }




        /// <summary>
        /// Spanish name of a sector; these strings also serve as chain direction keys in
        /// DoProcess_Single_GetChains, which compares them by value.
        /// </summary>
        private string RumboToStr(int Rumbo)
        {
            switch (Rumbo)
            {
                case    RUMBO_N:
                    return  "NORTE";

                case    RUMBO_NE:
                    return  "NORESTE";

                case    RUMBO_E:
                    return  "ESTE";
                                        
                case    RUMBO_SE:
                    return  "SURESTE";
                                        
                case    RUMBO_S:
                    return  "SUR";
                                        
                case    RUMBO_SW:
                    return  "SUROESTE";
                                        
                case    RUMBO_W:
                    return  "OESTE";

                case    RUMBO_NW:
                    return  "NOROESTE"; 

                // Unknown values print as NORTE.
                default:
                    return  "NORTE";
            }
        }




        /// <summary>
        /// Gives every polygon one orientation and a fixed starting vertex: lists with negative
        /// PolyArea are reversed so the area becomes positive (clockwise with Y up), then each list
        /// is rotated to start at the vertex with the largest Y, taking the smallest X among equal
        /// Y values. Both steps change vertex order in place, so anything indexed by vertex is
        /// built after this.
        /// </summary>
        private void NormalizePolygons( List<List<double>> PolyX, List<List<double>> PolyY)
        {
            int     i;
            int     j;
            int     k;
            int     l;

            int     nCount;
            int     nCount1;

            double  nArea;
            double  nMaxy;
            double  nMinx;
            int     nMinIdx;

            List<double> nTmpX;
            List<double> nTmpY;

            // Scratch lists reused for each rotation and cleared after it.
            nTmpX   =   new List<double>();
            nTmpY   =   new List<double>();

            nCount   =   PolyX.Count;
            for (j = 0; j < nCount; j++)
            {
                //Revisamos la superficie del polígono, si es negativa significa que
                //el sentido actual es contrario a las agujas del reloj, por lo que lo
                //invertimos.
                nArea   =   PolyArea(PolyX[j], PolyY[j]);
                // Zero-area lists, such as those with fewer than three points, keep their order.
                if (nArea < 0)
                {
                    PolyX[j].Reverse();
                    PolyY[j].Reverse();
                }

                //Ahora buscamos el vértice más alto del polígono y, entre los de la misma
                //altura, el de la coordenada x más baja:
                nCount1     =   PolyX[j].Count;
                // Ties on Y use exact equality.
                nMaxy       =   -1e+100;
                nMinx       =   1e+100;
                nMinIdx     =   -1;
                for (i = 0; i < nCount1; i++)
                {
                    // A higher vertex replaces the candidate outright.
                    if (PolyY[j][i] > nMaxy)
                    {
                        nMaxy   =   PolyY[j][i];
                        nMinIdx =   i;
                        nMinx   =   PolyX[j][i];
                    }
                    else if (PolyY[j][i] == nMaxy)
                    {
                        if (PolyX[j][i] < nMinx)
                        {
                            nMinIdx =   i;
                            nMinx   =   PolyX[j][i];
                        }
                    }
                }
                
                // Rotation is skipped when the start vertex is already index 0. Example: Y values
                // 1, 3, 3, 2 with X 0, 5, 2, 1 pick index 2 (Y 3, X 2), giving the order 2, 3, 0,
                // 1.
                if (nMinIdx > 0)
                {
                    //Tomando en cuenta el vértice obtenemos los nuevos vértices del
                    //polígono en orden:
                    for (i = 0, k = nMinIdx; i < nCount1; i++, k++)
                    {
                        // l wraps k back to the start of the list.
                        l   =   k % nCount1;
                        nTmpX.Add(PolyX[j][l]);
                        nTmpY.Add(PolyY[j][l]);
                    }

                    //Llenamos los vectores con los nuevos vértices normalizados:
                    PolyX[j].Clear();
                    PolyY[j].Clear();
                    for (i = 0; i < nCount1; i++)
                    {
                        PolyX[j].Add(nTmpX[i]);
                        PolyY[j].Add(nTmpY[i]);
                    }

                    //Eliminamos temporales:
                    nTmpX.Clear();
                    nTmpY.Clear();
                }
            }

            nTmpX   =   null;
            nTmpY   =   null;
        }



        /// <summary>
        /// Even-odd crossing test: counts polygon edges that cross the horizontal line through the
        /// point to its left and returns true for an odd count. The list is treated as closed,
        /// starting with the edge from the last vertex to the first. Points exactly on an edge can
        /// land on either side.
        /// </summary>
        private bool PointInPoly(double Xp, double Yp, List<double> PolyX, List<double> PolyY)
        {
            int     i, j;
            int     nCount;
            bool    bInside;

            nCount  =   PolyX.Count;
            j       =   nCount - 1;
            bInside =   false;
            for (i = 0; i < nCount; i++)
            {
                // An edge counts only when one end is below Yp and the other at or above it; this
                // half-open rule counts a vertex on the line once and leaves horizontal edges out,
                // which also keeps the division below away from zero.
                if (((PolyY[i] < Yp) && (PolyY[j] >= Yp)) || (PolyY[j] < Yp) && (PolyY[i] >= Yp))
                {
                    // X of the edge at height Yp by linear interpolation; each crossing left of
                    // the point flips the state.
                    if ( (PolyX[i] + (Yp - PolyY[i]) / (PolyY[j] - PolyY[i]) * (PolyX[j] - PolyX[i]) < Xp) )
                    {
                        bInside = !bInside;
                    }
                }
                // j trails i by one vertex, starting at the last vertex.
                j   =   i;
            }

            return bInside;
        }

        /// <summary>
        /// Shortest distance from a point to an open polyline: the minimum over segments between
        /// consecutive points, with no closing segment. A list with fewer than two points gives
        /// 1e+100.
        /// </summary>
        public double PointPolyLineDist(double Xp, double Yp, List<double> PolyX, List<double> PolyY)
        {
            int     i;
            int     nCount;
            double  nX1, nY1, nX2, nY2;
            double  nD;
            double  nMinDist;
            
            nCount  =   PolyX.Count;
            // Starts huge so any segment sets it.
            nMinDist    =   1e+100;
            // Stops before the last point, so there is no closing segment.
            for (i = 0; i < nCount - 1; i++)
            {
                 nX1     =   PolyX[i];
                 nY1     =   PolyY[i];
                 nX2     =   PolyX[i + 1];
                 nY2     =   PolyY[i + 1];

                 nD     =   PointSegDist(Xp, Yp, nX1, nY1, nX2, nY2);
                if (nD < nMinDist)
                {
                     nMinDist   =   nD;
                }
            }

            return  nMinDist;
        }


        /// <summary>
        /// Distance from a point to a segment: projects the point onto the segment's line and
        /// clamps to the ends. nD at most 0 means the start is closest, nD at least the squared
        /// length means the end is closest. Example: segment (0, 0)-(4, 0) and point (2, 3) give nD
        /// 8, squared length 16, foot (2, 0) and distance 3.
        /// </summary>
        public double PointSegDist(double Xp, double Yp, double Xs1, double Ys1, double Xs2, double Ys2)
        {
            double      nSegDirX;
            double      nSegDirY;
            double      nPointRelX;
            double      nPointRelY;
            double      nD;

            double      nIntersectX;
            double      nIntersectY;

            double      nTrans;

            double      nD1, nD2, nD3;
            double      nD4, nD5;
            

            //Obtenemos coordenadas relativas:
            nSegDirX    =   Xs2 - Xs1;
            nSegDirY    =   Ys2 - Ys1;
            nPointRelX  =   Xp - Xs1;
            nPointRelY  =   Yp - Ys1;
            // Dot product of the point offset with the segment vector.
            nD          =   (nPointRelX * nSegDirX + nPointRelY * nSegDirY);


            //Caso 1: Más cerca del inicio del segmento (a la izquierda).
            if (nD <= 0)
            {
                // A zero-length segment gives nD 0 and ends here with the distance to its single
                // point.
                nD1 =   Math.Sqrt(nPointRelX * nPointRelX + nPointRelY * nPointRelY);
                return  nD1;
            }



            //Caso 2: Más cerca del final del segmento (a la derecha).
            nD2     =   nSegDirX * nSegDirX + nSegDirY * nSegDirY;
            // nD2 is the squared segment length.
            if (nD2 <= nD)
            {
                nD3 =   Xp - Xs2;
                nD4 =   Yp - Ys2;
                nD5 =   Math.Sqrt(nD3 * nD3 + nD4 * nD4);
                return  nD5;
            }

            //Caso 3: Intersección perpendicular.
            nTrans  =   nD / nD2;
            // nTrans is the fraction along the segment, between 0 and 1 here.
            nIntersectX =   Xs1 + nTrans * nSegDirX;
            nIntersectY =   Ys1 + nTrans * nSegDirY;
            nD3     =   Xp - nIntersectX;
            nD4     =   Yp - nIntersectY;
            nD5     =   Math.Sqrt(nD3 * nD3 + nD4 * nD4);
            return  nD5;
        }



        /// <summary>
        /// Signed area by the trapezoid rule, pairing each vertex with the one before it, with the
        /// list treated as closed. The sign is positive for clockwise order with Y up and negative
        /// for counterclockwise. Example: the counterclockwise unit square (0, 0), (1, 0), (1, 1),
        /// (0, 1) gives -1.
        /// </summary>
        private double PolyArea( List<double> PolyX, List<double> PolyY)
        {
            //Recibe las coordenadas del polígono en orden de las agujas del reloj,
            //en caso de que el polígono tenga la dirección contraria, los resultados
            //serán negativos:
            int     nTmp;
            int     i, j;
            double  nSumX;

            double  nArea;

            nTmp            =   PolyX.Count;

            
            // Fewer than three points have no area and return 0, which NormalizePolygons leaves
            // unreversed.
            if (nTmp < 3)
            {
                return 0;
            }
            

            nArea           =   0;
            i               =   0;
            j               =   nTmp - 1;


            // j trails i, starting at the last vertex, which closes the polygon.
            while (i < nTmp)
            {
                nSumX       =   PolyX[j] + PolyX[i];
                // Each term is the sum of the two X values times the drop in Y from the previous
                // vertex.
                nArea       =   nArea + nSumX * (PolyY[j] - PolyY[i]);
                j           =   i;
                i           =   i + 1;
            }


            // Halving turns the summed trapezoid terms into the area.
            return 0.5 * nArea;
        }
    }
}
