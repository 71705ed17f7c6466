using System;

namespace ProcessPac.PathViews;

public class PathViewEventData
{
    /// <summary>
    ///     Action selector
    /// </summary>
    public enum eAction
    {
        Start,
        End,
        None
    };

    /// <summary>
    ///     Program Action
    /// </summary>
    public int Action;

    /// <summary>
    ///     AppendIfPossible
    /// </summary>
    public bool AppendIfPossible;


    /// <summary>
    ///     ForceEndUndoStep
    /// </summary>
    public bool ForceEndUndoStep;


    /// <summary>
    ///     Object (Target) Name of RobotStudio, but not applicable to this App.
    /// </summary>
    public string ObjectName;

    /// <summary>
    ///     UndoStep Name of RobotStudio
    /// </summary>
    public string UndoStepName;

    /// <summary>
    ///     Constructor
    /// </summary>
    public PathViewEventData(int Action, string UndoStepName)
    {
        // Action is a plain int, so any value is accepted, including ones outside eAction.
        this.Action = Action;
        this.UndoStepName = UndoStepName;
        // ObjectName always starts empty, and no constructor sets it.
        ObjectName = string.Empty;
        AppendIfPossible = false;
        ForceEndUndoStep = false;
    }

    /// <summary>
    ///     Constructor
    /// </summary>
    public PathViewEventData(int Action, string UndoStepName, bool AppendIfPossible)
    {
        this.Action = Action;
        this.UndoStepName = UndoStepName;
        ObjectName = string.Empty;
        // Only AppendIfPossible differs from the two-argument constructor. ForceEndUndoStep still
        // defaults to false.
        this.AppendIfPossible = AppendIfPossible;
        ForceEndUndoStep = false;
    }

    /// <summary>
    ///     Constructor
    /// </summary>
    public PathViewEventData(int Action, string UndoStepName, bool AppendIfPossible, bool ForceEndUndoStep)
    {
        this.Action = Action;
        this.UndoStepName = UndoStepName;
        ObjectName = string.Empty;
        this.AppendIfPossible = AppendIfPossible;
        // Both undo flags are set here as given, so a caller may pass true for both at once.
        this.ForceEndUndoStep = ForceEndUndoStep;
    }
}
