/*
 * Base type for the lists of problem strings that datasets parse into trials; this version returns
 * an empty list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Priority_Queue;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyNumberSet
    {
        public virtual List<string> NumberSet()
        {
            return new List<string>();
        }
    }
}
