/*
 * Scene references for a props group: a container transform plus ufo and meteor transforms,
 * exposed as serialized MonoBehaviour fields.
 */
using UnityEngine;

using ZENTANOR;
using TaskPattern;

namespace EFMat
{
    public class EFMatPropsViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Transform ufo;
        public Transform meteor;
    }
}
