/*
 * Returns a selected integer response value through a single method.
 */
using UnityEngine;

namespace TaskPattern
{
    public interface ISelectedIntResponseValueSource
    {
        int SelectedIntValue();
    }
}
