/*
 * Base for arranging item transforms; its default LayoutItems leaves them as they are.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatComparison
{
    public class EFMatComparisonItemLayout
    {
        public virtual void LayoutItems(List<Transform> items)
        {

        }
    }
}
