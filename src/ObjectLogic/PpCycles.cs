using System;
using System.Collections.Generic;

namespace ProcessPac.ObjectLogic
{
    #region PpCycleProcNames

    /// <summary>
    /// The names of the paths a part calls, in call order.
    /// </summary>
    public class PpCycleProcNames : List<string>
    {
    }
    #endregion PpCycleProcNames

    #region PpCycle

    /// <summary>
    /// One part (part cycle) and the paths it calls. Kept as XML in the task's part cycle
    /// attribute and in part files.
    /// </summary>
    public class PpCycle
    {
        public string PartName = "";
        public PpCycleProcNames ProcNames = new PpCycleProcNames();

        public PpCycle() { }
        public PpCycle(PpCycleProcNames ProcNames)
        {
            this.ProcNames = ProcNames;
        }
    }
    #endregion PpCycle

    #region PpCycles

    public class PpCycles : List<PpCycle>
    {
    }
    #endregion PpCycles

    #region PpPartCycles

    /// <summary>
    /// All part cycles of a task, in browser order, as LgTask.SavePartCycles stores them.
    /// </summary>
    public class PpPartCycles
    {
        public string TaskName = "";
        public PpCycles Cycles = new PpCycles();

        public PpPartCycles() { }
        public PpPartCycles(PpCycles Cycles)
        {
            this.Cycles = Cycles;
        }
    }
    #endregion PpPartCycles
}
