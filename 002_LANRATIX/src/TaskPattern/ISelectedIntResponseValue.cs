/*
 * Holds a selected integer response as a settable property value.
 */
using UnityEngine;

namespace TaskPattern
{
    public interface ISelectedIntResponseValue
    {
        int SelectedInt { get; set; }
    }
}
