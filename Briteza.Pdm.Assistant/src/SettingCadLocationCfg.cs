/*
 * Holds one paired title-block and BOM (明细表) template configuration, built from two BritezaObject
 * records that must agree on name, size and CAD type. The TitleCfg and BomCfg setters normalize
 * each record: they strip spaces and turn full-width punctuation into ASCII. Each setter then
 * checks the record against the Name, Size and CadType already taken from the other record, writes
 * the cleaned values back into the object and rebuilds Key. The read-only properties and the Get
 * methods re-split the stored "ExtractLocation" strings on ";", ":" and "," on every call. None of
 * them caches a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 标题栏与明细表某个模板的配置
    /// </summary>
    public class SettingCadLocationCfg
    {
        /// <summary>
        /// 标题栏与明细表的一个绘制组合GUID，仅用于处理唯一名称
        /// </summary>
        public Guid TempID = Guid.NewGuid();    
        
        /// <summary>
        /// 标题栏与明细表的一个绘制组合唯一标识
        /// </summary>
        public string Key = "";

        /// <summary>
        /// 名称
        /// </summary>
        public string Name = "";

        /// <summary>
        /// 规格
        /// </summary>
        public string Size = "";

        /// <summary>
        /// CAD类型
        /// </summary>
        public int CadType = 0;

        /// <summary>
        /// 标题栏配置
        /// </summary>
        private BritezaObject m_titleCfg = null;

        /// <summary>
        /// 明细表配置
        /// </summary>
        private BritezaObject m_bomCfg = null;

        /// <summary>
        /// 构造
        /// </summary>
        public SettingCadLocationCfg(BritezaObject _jobjTitle, BritezaObject _jobjBom)
        {
            // The title is assigned first, while m_bomCfg is still null, so its CAD type is
            // accepted without a check and its Name and Size become the reference. The BOM record
            // must then match these values or the setter throws. A null argument is ignored, and
            // that record stays unset.
            TitleCfg = _jobjTitle;
            BomCfg = _jobjBom;
        }        

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            get
            {
                if (string.IsNullOrEmpty(Size))
                {
                    return 0;
                }
                // Size is "width,height", for example "420,297", which splits into two parts and
                // gives 420. A value with one part such as "420", a non-numeric width or a width
                // of zero or less returns 0.
                string[] arrSize = Size.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
                int iResult = 0;
                if (arrSize.Length == 2 && int.TryParse(arrSize[0], out iResult) && iResult > 0)
                {
                    return iResult;
                }
                return 0;
            }
        }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height
        {
            get
            {
                if (string.IsNullOrEmpty(Size))
                {
                    return 0;
                }
                string[] arrSize = Size.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
                int iResult = 0;
                // This mirrors Width but reads the second part, so "420,297" gives 297.
                if (arrSize.Length == 2 && int.TryParse(arrSize[1], out iResult) && iResult > 0)
                {
                    return iResult;
                }
                return 0;
            }
        }

        /// <summary>
        /// 明细表表头高度
        /// </summary>
        public int ColumnHeight
        {
            get
            {
                if (m_bomCfg == null)
                {
                    return 0;
                }
                // The BOM ExtractLocation needs at least four ";" segments, and segment 1 holds
                // "header,cell". For "x;8,6;y;5", ColumnHeight is 8 and CellHeight is 6.
                string[] arrCfg = StrBomCfg.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (arrCfg.Length < 4)
                {
                    return 0;
                }
                string[] arrWrap = arrCfg[1].Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
                int iResult = 0;
                if (arrWrap.Length == 2 && int.TryParse(arrWrap[0], out iResult) && iResult > 0)
                {
                    return iResult;
                }
                return 0;
            }
        }

        /// <summary>
        /// 明细表网格高度
        /// </summary>
        public int CellHeight
        {
            get
            {
                if (m_bomCfg == null)
                {
                    return 0;
                }
                string[] arrCfg = StrBomCfg.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (arrCfg.Length < 4)
                {
                    return 0;
                }
                // This reads the second number of the same segment 1 that ColumnHeight uses, with
                // the same rule: a value of zero or less gives 0.
                string[] arrWrap = arrCfg[1].Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
                int iResult = 0;
                if (arrWrap.Length == 2 && int.TryParse(arrWrap[1], out iResult) && iResult > 0)
                {
                    return iResult;
                }
                return 0;
            }
        }        

        /// <summary>
        /// 是否换行
        /// </summary>
        public bool WrapHasColumn
        {
            get
            {
                if (m_bomCfg == null)
                {
                    return false;
                }
                string[] arrCfg = StrBomCfg.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (arrCfg.Length < 4)
                {
                    return false;
                }
                // Any letter "n" in segment 2, in either case, gives false. For example "N" gives
                // false and "Y" gives true.
                return !arrCfg[2].ToLower().Contains("n");
            }
        }

        /// <summary>
        /// 与左下角的偏移量
        /// </summary>
        public int Offset
        {
            get
            {
                if (m_bomCfg == null)
                {
                    return 0;
                }
                string[] arrCfg = StrBomCfg.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (arrCfg.Length < 4)
                {
                    return 0;
                }
                int iResult = 0;
                // Unlike the heights, the offset is not required to be positive, so zero and
                // negative values pass through.
                if (int.TryParse(arrCfg[3], out iResult))
                {
                    return iResult;
                }
                return 0;
            }
        }

        /// <summary>
        /// 标题栏配置
        /// </summary>
        public BritezaObject TitleCfg
        {
            get { return m_titleCfg; }
            set 
            {
                BritezaObject jobjCfg = value;
                if (jobjCfg == null)
                {
                    return;
                }
                //保证传入值的名称与规格与当前的名称规格一致
                string sName = jobjCfg.GetPropVal("name").Replace(" ", "").ToLower();
                // A description such as "420， 297；2" becomes "420,297;2" and splits into
                // ["420,297", "2"], which are the size and the CAD type.
                string[] arrCfg = jobjCfg.GetPropVal("description").Replace("，", ",").Replace("；", ";").Replace(" ", "").Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                // An empty description returns without storing the object, so m_titleCfg and the
                // derived fields keep their previous values.
                if (arrCfg.Length == 0)
                {
                    return;
                }
                string sSize = arrCfg[0];
                if (arrCfg.Length > 1)  //2015.12.18修改CAD类型
                {
                    int iCadType = 0;
                    // A CAD type that does not parse counts as 0. If the description has only one
                    // segment, CadType keeps its current value.
                    int.TryParse(arrCfg[1], out iCadType);
                    // The CAD type is compared only when the BOM record is already present;
                    // otherwise it simply overwrites CadType.
                    if (m_bomCfg != null && iCadType != CadType) //如果没有对应的明细表配置，则cad类型直接以标题栏配置为准；否则必须设定的一致
                    {
                        throw new Base.Global.ITMException(Base.Global.emErrorCodeLevel.Fail, "数据异常：标题栏与明细表的关联数据不一致，请联系开发人员！");
                    }
                    CadType = iCadType;
                }
                // Name and Size are checked only once they are non-empty, which means once the
                // other record or an earlier assignment has set them.
                if (!string.IsNullOrEmpty(Name) && !sName.Equals(Name))
                {
                    throw new Base.Global.ITMException(Base.Global.emErrorCodeLevel.Fail, "数据异常：标题栏与明细表的关联数据不一致，请联系开发人员！");
                }
                if (!string.IsNullOrEmpty(Size) && !sSize.Equals(Size))
                {
                    throw new Base.Global.ITMException(Base.Global.emErrorCodeLevel.Fail, "数据异常：标题栏与明细表的关联数据不一致，请联系开发人员！");
                }
                Name = sName;
                Size = sSize;
                // For example, name "a3" with size "420,297" gives the Key "a3_420,297".
                Key = Name + "_" + Size;
                jobjCfg.SetPropVal("name", sName);
                // The description is rewritten in the form "size;cadType", for example
                // "420,297;2". Any segments after the second are dropped.
                jobjCfg.SetPropVal("description", string.Format("{0};{1}",sSize,CadType));    
                // Normalizing the separators here lets StrTitleCfg and GetTitles split on plain
                // ASCII ";", ":" and ",".
                jobjCfg.SetPropVal("ExtractLocation", jobjCfg.GetPropVal("ExtractLocation").Replace("；", ";").Replace("：", ":").Replace("，", ",").Replace(" ", ""));
                m_titleCfg = jobjCfg;
            }
        }

        /// <summary>
        /// 标题栏配置
        /// </summary>
        public string StrTitleCfg
        {
            get
            {
                if (m_titleCfg != null)
                {
                    return m_titleCfg.GetPropVal("ExtractLocation");
                }
                // The placeholder contains no separators, so the parsers that split it get one
                // segment and return an empty list or 0.
                return "未配置";
            }
        }

        /// <summary>
        /// 获取标题栏配置
        /// </summary>
        /// <returns></returns>
        public IList<string[]> GetTitles()
        {
            IList<string[]> arrCfg = new List<string[]>();
            // Segment 0 is skipped. Each later segment has the form "title:a,b,c,d", so
            // "x;T1:10,20,30,40" yields ["T1","10","20","30","40"].
            string[] arrTitles = StrTitleCfg.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            if (arrTitles.Length < 2)
            {
                return arrCfg;
            }
            for (int i = 1; i < arrTitles.Length; i++)
            {
                string[] arrTitle = arrTitles[i].Split(new string[1] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                // A segment without exactly one ":" split, or without exactly four numbers, is
                // dropped silently rather than reported.
                if (arrTitle.Length == 2)
                {
                    string sTitle = arrTitle[0];
                    string[] arrPos = arrTitle[1].Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    if (arrPos.Length == 4)
                    {
                        List<string> lstTitle = arrPos.ToList<string>();
                        lstTitle.Insert(0, sTitle);
                        arrCfg.Add(lstTitle.ToArray());
                    }
                }
            }
            return arrCfg;
        }

        /// <summary>
        /// 明细表配置
        /// </summary>
        public BritezaObject BomCfg
        {
            get { return m_bomCfg; }
            set
            {
                BritezaObject jobjCfg = value;
                if (jobjCfg == null)
                {
                    return;
                }
                //保证传入值的名称与规格与当前的名称规格一致
                string sName = jobjCfg.GetPropVal("name").Replace(" ","").ToLower();
                string[] arrCfg = jobjCfg.GetPropVal("description").Replace("，", ",").Replace("；", ";").Replace(" ","").Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (arrCfg.Length == 0)
                {
                    return;
                }
                string sSize = arrCfg[0];
                if (arrCfg.Length > 1)  //2015.12.18修改CAD类型
                {
                    int iCadType = 0;
                    int.TryParse(arrCfg[1], out iCadType);
                    // If no title record is present yet, the BOM's CAD type is accepted as it
                    // stands.
                    if (m_titleCfg != null && iCadType != CadType) //如果没有对应的标题栏配置，则cad类型直接以明细表配置为准；否则必须设定的一致
                    {
                        throw new Base.Global.ITMException(Base.Global.emErrorCodeLevel.Fail, "数据异常：标题栏与明细表的关联数据不一致，请联系开发人员！");
                    }
                    CadType = iCadType;
                }
                if (!string.IsNullOrEmpty(Name) && !sName.Equals(Name))
                {
                    throw new Base.Global.ITMException(Base.Global.emErrorCodeLevel.Fail, "数据异常：标题栏与明细表的关联数据不一致，请联系开发人员！");
                }
                if (!string.IsNullOrEmpty(Size) && !sSize.Equals(Size))
                {
                    throw new Base.Global.ITMException(Base.Global.emErrorCodeLevel.Fail, "数据异常：标题栏与明细表的关联数据不一致，请联系开发人员！");
                }
                Name = sName;
                Size = sSize;
                Key = Name + "_" + Size;
                jobjCfg.SetPropVal("name", sName);
                jobjCfg.SetPropVal("description", string.Format("{0};{1}", sSize, CadType));
                // The same separator normalization as for the title lets the BOM parsers split on
                // ASCII characters.
                jobjCfg.SetPropVal("ExtractLocation", jobjCfg.GetPropVal("ExtractLocation").Replace("；", ";").Replace("：", ":").Replace("，", ",").Replace(" ", ""));
                m_bomCfg = jobjCfg;
            }
        }

        /// <summary>
        /// 明细表配置
        /// </summary>
        public string StrBomCfg
        {
            get
            {
                if (m_bomCfg != null)
                {
                    return m_bomCfg.GetPropVal("ExtractLocation");
                }
                return "未配置";
            }
        }

        /// <summary>
        /// 获取明细表列配置
        /// </summary>
        /// <returns></returns>
        public IList<string[]> GetBomColumns()
        {
            IList<string[]> arrCfg = new List<string[]>();
            string[] arrColumns = StrBomCfg.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            // At least five segments are required, so a configuration with only the four header
            // segments yields no columns.
            if (arrColumns.Length < 5)
            {
                return arrCfg;
            }
            // Segment 3 is the offset that Offset also reads. A plain number such as "5" splits
            // into one part and is skipped, so in practice the columns come from segment 4 on.
            for (int i = 3; i < arrColumns.Length; i++)
            {
                string[] arrColumn = arrColumns[i].Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // Only entries of exactly two comma-separated parts are kept, for example "A,15"
                // becomes ["A","15"]; other shapes are ignored.
                if (arrColumn.Length == 2)
                {
                    arrCfg.Add(arrColumn);
                }
            }
            return arrCfg;
        }        

        /// <summary>
        /// 设置文件类型配置
        /// </summary>
        /// <param name="_typeID"></param>
        public void SetFileTypeID(long _typeID)
        {
            // The same type id goes into each record that is present, and a record that is not set
            // is skipped without error.
            if (m_titleCfg != null)
            {
                m_titleCfg.SetLongPropVal("FileTypeCfg_OBJID", _typeID);
            }
            if (m_bomCfg != null)
            {
                m_bomCfg.SetLongPropVal("FileTypeCfg_OBJID", _typeID);
            }
        }
    }
}
