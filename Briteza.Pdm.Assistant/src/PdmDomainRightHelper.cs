/*
 * Caches the result of PdmObjUIRightHelper.ChechMgr for each domain name, keyed by the lower-cased
 * name. Each name is therefore checked at most once, until InitData replaces the cache with an
 * empty dictionary.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Configuration;
namespace Briteza.Pdm.Assistant
{
    public class PdmDomainRightHelper : SingletonBaseConfig<PdmDomainRightHelper>
    {
        private Dictionary<string, bool> m_dctDomianRight;


        public PdmDomainRightHelper()
        {
            InitData();
        }

        /// <summary>
        /// 强制下次初始化数据
        /// </summary>
        public override void ForceInitWhenNextUse()
        {
            // Initialises, or clears an already loaded cache so it is reloaded on next use.
            InitData();
        }
        public override void InitData()
        {
            m_bInit = true;
            m_dctDomianRight = new Dictionary<string, bool>();
        }

        public bool GetDomianRight(string _strDomianName)
        {
            // Keys are lower-cased, so "Part" and "PART" share one entry. The check itself is made
            // with the casing of whichever call came first.
            string strDomianName = _strDomianName.ToLower();

            // When the cache is empty, the entry is filled here; the ContainsKey test that follows
            // then finds it, so ChechMgr runs only once.
            if (m_dctDomianRight == null || m_dctDomianRight.Count == 0)
            {
                m_dctDomianRight = new Dictionary<string, bool>();
                //指示首创
                m_dctDomianRight[strDomianName] = _GetDomianRight(_strDomianName);
            }

            if (!m_dctDomianRight.ContainsKey(strDomianName))
            {
                m_dctDomianRight[strDomianName] = _GetDomianRight(_strDomianName);
            }

            return m_dctDomianRight[strDomianName];
        }

        private bool _GetDomianRight(string _strDomianName)
        {

            return PdmObjUIRightHelper.ChechMgr(_strDomianName);
        }
    }
}
