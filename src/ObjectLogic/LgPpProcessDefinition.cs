using System;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppSupport;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Wraps a process definition of a task for the search template tree.
    /// </summary>
    public class LgPpProcessDefinition
    {
        public RsProcessDefinition ProcessDefinition;

        public LgPpProcessDefinition(RsProcessDefinition ProcessDefinition)
        {
            this.ProcessDefinition = ProcessDefinition;
        }

        /// <summary>
        /// The search type of the joint instruction of the first process template, or -1 when
        /// the definition is no search definition.
        /// </summary>
        public int SearchInstructionType
        {
            get
            {
                RsTask Task = ProcessDefinition.Parent as RsTask;
                if (Task == null || ProcessDefinition.ProcessTemplates.Count == 0)
                    return -1;

                RsInstructionTemplate InstTemplate = ProcessDefinition.ProcessTemplates[0].GetTemplate(MotionType.Joint);
                if (InstTemplate == null)
                    return -1;

                RsMoveInstructionDescription MoveInstDescription = LgTask.GetRsMoveInstructionDescription(Task, InstTemplate.Name);
                if (MoveInstDescription == null)
                    return -1;

                return new LgPpMoveInstructionDescription(MoveInstDescription).SearchType;
            }
        }

        public void SetToPrivate()
        {
            if (!ObjAttributes.RsProcessDefinitionIsPrivate(ProcessDefinition))
                ObjAttributes.WriteInt(ProcessDefinition, ObjAttributes.cKeyPrivate, 1);
        }
    }
}
