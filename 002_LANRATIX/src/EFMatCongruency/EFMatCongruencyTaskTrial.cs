using UnityEngine;

using TaskPattern;

namespace EFMatCongruency
{
/// Pure trial data.
public class EFMatCongruencyTaskTrial : GeneralTaskTrial
{

}
}
