// Stand-in for the host's project model: the active project, project objects with their named
// attributes and change events, undo steps and the selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ABB.Robotics.RobotStudio
{
    public enum ProjectObjectChangeType
    {
        AfterCreated,
        AfterDeleted,
        AfterDeletedNative,
        Modified,
        ModifiedBelowProject,
        ModifiedNative
    }

    public class ProjectObjectChangedEventArgs : EventArgs
    {
        public ProjectObjectChangedEventArgs(ProjectObject changedObject, ProjectObjectChangeType changeType)
        {
            ChangedObject = changedObject;
            ChangeType = changeType;
        }

        public ProjectObject ChangedObject { get; }
        public ProjectObjectChangeType ChangeType { get; }
    }

    public delegate void ProjectObjectChangedEventHandler(object sender, ProjectObjectChangedEventArgs e);

    /// <summary>An object of the project: a name, a parent, named attributes, and the change event.</summary>
    public class ProjectObject
    {
        private string _name = string.Empty;

        public static event ProjectObjectChangedEventHandler ProjectObjectChanged;

        public virtual string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value ?? string.Empty;
                RaiseChanged(ProjectObjectChangeType.ModifiedNative);
            }
        }

        public virtual string DisplayName
        {
            get { return Name; }
        }

        public ProjectObject Parent { get; internal set; }

        public ProjectObjectAttributes Attributes { get; } = new ProjectObjectAttributes();

        /// <summary>Raises ProjectObjectChanged for this object, when it is part of a project.</summary>
        protected internal void RaiseChanged(ProjectObjectChangeType changeType)
        {
            if (Parent == null && !(this is Project))
                return;
            ProjectObjectChanged?.Invoke(this, new ProjectObjectChangedEventArgs(this, changeType));
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Named values stored on a project object (written with a data type, read back by key).</summary>
    public class ProjectObjectAttributes
    {
        private sealed class Entry
        {
            public object Value;
            public string DataType;
        }

        private readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>();

        public bool ContainsAttribute(string key)
        {
            return key != null && _entries.ContainsKey(key);
        }

        public void Add(string key, object value, bool undoable)
        {
            _entries[key] = new Entry { Value = value, DataType = value?.GetType().Name ?? "String" };
        }

        public void Add(string key, string value, string dataType, bool undoable)
        {
            _entries[key] = new Entry { Value = value, DataType = dataType };
        }

        public void Remove(string key, bool undoable)
        {
            _entries.Remove(key);
        }

        public void WriteInt(string key, int value) { pvWrite(key, value); }
        public void WriteBool(string key, bool value) { pvWrite(key, value); }
        public void WriteString(string key, string value) { pvWrite(key, value); }
        public void WriteDouble(string key, double value) { pvWrite(key, value); }

        public void WriteOfDataTypeAsString(string key, string dataType, string value)
        {
            _entries[key] = new Entry { Value = value, DataType = dataType };
        }

        public int ReadInt(string key)
        {
            Entry e;
            return _entries.TryGetValue(key, out e) && e.Value != null ? Convert.ToInt32(e.Value, CultureInfo.InvariantCulture) : 0;
        }

        public bool ReadBool(string key)
        {
            Entry e;
            return _entries.TryGetValue(key, out e) && e.Value != null && Convert.ToBoolean(e.Value, CultureInfo.InvariantCulture);
        }

        public double ReadDouble(string key)
        {
            Entry e;
            return _entries.TryGetValue(key, out e) && e.Value != null ? Convert.ToDouble(e.Value, CultureInfo.InvariantCulture) : 0.0;
        }

        public string ReadString(string key)
        {
            Entry e;
            return _entries.TryGetValue(key, out e) && e.Value != null ? Convert.ToString(e.Value, CultureInfo.InvariantCulture) : string.Empty;
        }

        public string ReadOfDataTypeAsString(string key)
        {
            return ReadString(key);
        }

        private void pvWrite(string key, object value)
        {
            Entry e;
            if (_entries.TryGetValue(key, out e))
                e.Value = value;
            else
                _entries[key] = new Entry { Value = value, DataType = value.GetType().Name };
        }
    }

    public enum CancelUndoStepType
    {
        Rollback,
        CancelWithoutUndo
    }

    /// <summary>
    /// Undo bookkeeping of the host: named steps, nested begin/end, append to the last step.
    /// The stand-in keeps the step names only; it does not record the model changes made in a step.
    /// </summary>
    public class UndoContext
    {
        private readonly List<string> _steps = new List<string>();
        private int _depth;

        public event EventHandler Undone;
        public event EventHandler Redone;

        public int NumUndoSteps
        {
            get { return _steps.Count; }
        }

        public bool IsInUndoStep
        {
            get { return _depth > 0; }
        }

        public string CurrentUndoStepName { get; set; } = string.Empty;

        /// <summary>The names of the finished steps, the latest first.</summary>
        public string[] GetUndoNames()
        {
            string[] names = _steps.ToArray();
            Array.Reverse(names);
            return names;
        }

        public void BeginUndoStep(string name)
        {
            if (_depth == 0)
                CurrentUndoStepName = name ?? string.Empty;
            _depth++;
        }

        /// <summary>Opens the latest step again (or a new one of that name) so the next changes join it.</summary>
        public void AppendToUndoStep(string name)
        {
            if (_depth == 0 && _steps.Count > 0 && _steps[_steps.Count - 1] == name)
                _steps.RemoveAt(_steps.Count - 1);
            BeginUndoStep(name);
        }

        public void EndUndoStep()
        {
            if (_depth == 0)
                return;
            _depth--;
            if (_depth == 0)
                _steps.Add(CurrentUndoStepName);
        }

        /// <summary>
        /// The type argument is ignored in this stub, so Rollback only closes the step and takes
        /// back no change, unlike the host, where Rollback undoes the changes made since the step
        /// began.
        /// </summary>
        public void CancelUndoStep(CancelUndoStepType type)
        {
            _depth = 0;
            CurrentUndoStepName = string.Empty;
        }

        /// <summary>Takes back the latest step's name (the host's Undo command).</summary>
        public void Undo()
        {
            if (_steps.Count == 0)
                return;
            _steps.RemoveAt(_steps.Count - 1);
            Undone?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A project of the host; a station is one.</summary>
    public class Project : ProjectObject
    {
        private static Project _activeProject;

        public static event EventHandler ActiveProjectChanged;

        public static UndoContext UndoContext { get; } = new UndoContext();

        /// <summary>The project the host has open; setting it raises ActiveProjectChanged.</summary>
        public static Project ActiveProject
        {
            get { return _activeProject; }
            set
            {
                if (ReferenceEquals(_activeProject, value))
                    return;
                _activeProject = value;
                ActiveProjectChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>The file the project was saved to; null while it is not saved.</summary>
        public FileInfo FileInfo { get; set; }
    }

    public class SelectionEventArgs : EventArgs
    {
        public SelectionEventArgs(ProjectObject selectedObject)
        {
            SelectedObject = selectedObject;
        }

        public ProjectObject SelectedObject { get; }
    }

    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);

    /// <summary>The objects selected in the host's views.</summary>
    public class SelectionCollection : IEnumerable<ProjectObject>
    {
        private readonly List<ProjectObject> _items = new List<ProjectObject>();

        public event SelectionEventHandler ObjectAdded;

        public int Count
        {
            get { return _items.Count; }
        }

        public ProjectObject SingleSelectedObject
        {
            get { return _items.Count == 1 ? _items[0] : null; }
        }

        public void Add(ProjectObject item)
        {
            if (item == null || _items.Contains(item))
                return;
            _items.Add(item);
            ObjectAdded?.Invoke(this, new SelectionEventArgs(item));
        }

        public void Clear()
        {
            _items.Clear();
        }

        public void Remove(ProjectObject item)
        {
            _items.Remove(item);
        }

        public IEnumerator<ProjectObject> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public static class Selection
    {
        public static SelectionCollection SelectedObjects { get; } = new SelectionCollection();
    }
}
