/*
 * Holds an ordered list of upload file filters and runs them as a chain, each filter receiving the
 * previous filter's output. If no filters were added, the input list is returned as the same
 * instance.
 */
using System.Collections.Generic;
using Briteza.Base.Global;
using Briteza.Base.CommonUI;

namespace Briteza.Pdm.Assistant
{
    public class FilterManager
    {
        private IList<IUploadFileFilter> m_lstFilter;

        public FilterManager()
        {
            m_lstFilter = new List<IUploadFileFilter>();
        }

        public void AddFilter(IUploadFileFilter _filter)
        {
            m_lstFilter = m_lstFilter ?? new List<IUploadFileFilter>();
            m_lstFilter.Add(_filter);
        }

        public IList<string> FilterExecute(IList<string> _lstStrPath)
        {
            IList<string> lstPath = _lstStrPath;
            if (m_lstFilter != null)
            {
                foreach (IUploadFileFilter filter in m_lstFilter)
                {
                    // The order of AddFilter calls matters, since a filter only sees the paths
                    // that earlier filters kept.
                    lstPath = filter.Execute(lstPath);
                }
            }

            return lstPath;
        }
    }
}
