/*
 * A pass-through filter that returns the same list instance it is given, so it leaves the chain's
 * paths unchanged.
 */
using System.Collections.Generic;
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;

namespace Briteza.Pdm.Assistant
{
    public class FilterUnusableCreo : IUploadFileFilter
    {
        public IList<string> Execute(IList<string> _lstStrPath)
        {
            return _lstStrPath;
        }
    }
}
