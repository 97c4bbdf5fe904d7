/*
 * Holds the congruency tasks a controller runs, along with the task config and view elements the
 * controller assigns before calling BuildTasks. Count reports 0 for a null list, while Tasks
 * exposes the list itself, which may be null. ShallowCloneConfig copies a config through
 * EFMatCloneUtil.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TaskPattern;
using RALNOFEN;
using EFMat;
using static UnityEngine.GraphicsBuffer;

namespace EFMatCongruency
{
///<summary>
/// Contains configurable task objects
///<summary>
public class EFMatCongruencyTasks : IEFMatTasksBuilder
{
    protected List<ITask> _tasks;

    public EFMatCongruencyTaskConfig TaskConfg { get; set; }
    /// <summary>
    /// Settable from outside but readable only inside this class and its subclasses.
    /// </summary>
    public EFMatCongruencyTaskControllerViewElements ViewElements { protected get; set; }

    /// <summary>
    /// The practice task.
    /// </summary>
    public EFMatCongruencyTask PracticeTask { get; protected set; }
    public EFMatCongruencyTask RemedialTask { get; protected set; }

    /// <summary>
    /// The assessment task.
    /// </summary>
    public EFMatCongruencyTask AssessmentTask { get; protected set; }

    public List<ITask> Tasks { get { return _tasks; } }
    public int Count
    {
        get
        {
            if (_tasks != null) return _tasks.Count;

            return 0;
        }
    }
    public EFMatCongruencyDataSource DataSource { get; set; }
    
    public virtual void BuildTasks()
    {
    }

    private EFMatCongruencyTask LastTask()
    {
        // Enumerable.Last throws on an empty or null list, and the as cast gives null if the last
        // task is another ITask type.
        return _tasks.Last<ITask>() as EFMatCongruencyTask;
    }

    ///<summary>
    /// Create the data source for use in constructing other task objects.
    ///</summary>
    protected virtual void CreateDataSource()
    {
        
    }

    protected virtual EFMatCongruencyTaskConfig ShallowCloneConfig(EFMatCongruencyTaskConfig taskConfg)
    {
        return EFMatCloneUtil.ShallowClone<EFMatCongruencyTaskConfig>(taskConfg);
    }
}
}
