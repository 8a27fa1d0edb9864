/*
 * Carries the folder graph node picked in the folder tree to handlers of FolderNodeDoubleClick.
 */
using System;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    public class FolderNodeEventArgs : EventArgs
    {
        public readonly BritezaGraphNode gnodeFolder;
        public FolderNodeEventArgs(BritezaGraphNode _gnodeFolder)
        {
            this.gnodeFolder = _gnodeFolder;
        }
    }
}
