/*
 * Holds one process-wide clipboard in static fields: a list of objects, the parent they were taken
 * from and the pending operation type. AddClipboard stores the caller's list reference rather than
 * a copy. CleanClip empties that list and resets the type.
 */
using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonDataInfo
{
    public class PdmClipboard
    {
        static BritezaObject m_oriJobjParent;
        static IList<BritezaObject> m_lstJobj;
        public static emPdmClipboardType emClipboardType = emPdmClipboardType.无操作;

        public static BritezaObject OriJobjParent
        {
            get { return PdmClipboard.m_oriJobjParent; }
        }

        /// <summary>
        /// Creates an empty list on first read, or after AddClipboard stored null, so this getter
        /// never returns null.
        /// </summary>
        public static IList<BritezaObject> LstJobj
        {
            get 
            {
                if (m_lstJobj == null)
                {
                    m_lstJobj = new List<BritezaObject>();
                }

                return PdmClipboard.m_lstJobj; 
            }
        }

        public static void CleanClip()
        {
            // Clears the stored list in place, so a list passed to AddClipboard is emptied for its
            // owner too. The parent field is left as it was.
            LstJobj.Clear();
            emClipboardType = emPdmClipboardType.无操作;
        }

        public static void AddClipboard(BritezaObject _jobjParent, IList<BritezaObject> _lstJobj, emPdmClipboardType _emType)
        {
            PdmClipboard.m_oriJobjParent = _jobjParent;
            PdmClipboard.m_lstJobj = _lstJobj;
            PdmClipboard.emClipboardType = _emType;
        }

        /// <summary>
        /// Leaves the parent from any earlier call unchanged, so OriJobjParent may refer to an
        /// older operation.
        /// </summary>
        public static void AddClipboard(IList<BritezaObject> _lstJobj, emPdmClipboardType _emType)
        {
            PdmClipboard.m_lstJobj = _lstJobj;
            PdmClipboard.emClipboardType = _emType;
        }
    }
}
