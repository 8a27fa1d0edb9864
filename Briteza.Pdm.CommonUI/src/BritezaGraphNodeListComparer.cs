/*
 * Lets hashed collections treat graph nodes as duplicates when their entity id and relation objIdA
 * both match.
 */
using System.Collections.Generic;
using System.Collections;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    class BritezaGraphNodeListComparer : IEqualityComparer<BritezaGraphNode>
    {
        public bool Equals(BritezaGraphNode x, BritezaGraphNode y)
        {
            if (x.entity.id == y.entity.id && x.relation.objIdA == y.relation.objIdA)
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(BritezaGraphNode obj)
        {
            // Every node gets the same hash, so hashed collections decide matches by Equals alone.
            return 1;
        }
    }
}
