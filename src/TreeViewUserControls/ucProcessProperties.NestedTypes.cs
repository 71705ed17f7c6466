/*
 * Declares two small nested data types for ucProcessProperties. ComboBoxTagInfo holds bookkeeping
 * values: an index, the last selected index, fill and edit flags, an instruction type and a modify
 * index. PpActiveMotionType pairs an instruction name with a motion type and an optional
 * instruction type. It returns the name as its text.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.PathViews;
using ProcessPac.ObjectLogic;
using ProcessPac.CAPI;
using ProcessPac.ppSupport;

namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties : UCBase, IEditableObject
    {
        internal class ComboBoxTagInfo
        {
            /// <summary>
            /// Every other constructor chains here. So each instance starts with ListFilled and
            /// TextChanged false and ModifyControlIndex at -1. Name stays null unless the string
            /// overload is used.
            /// </summary>
            public ComboBoxTagInfo(int Index, int LastSelectedIndex, int InstructionType)
            {
                this.Index = Index;
                this.LastSelectedIndex = LastSelectedIndex;
                this.ListFilled = false;
                this.TextChanged = false;
                this.InstructionType = InstructionType;

            }
            public ComboBoxTagInfo(int Index, int LastSelectedIndex) : this(Index, LastSelectedIndex, 0)
            {
            }
            public ComboBoxTagInfo(string Name, int Index, int LastSelectedIndex) : this(Index, LastSelectedIndex, 0)
            {
                this.Name = Name;
            }
            public string Name;
            public int Index;
            public int LastSelectedIndex;
            public bool ListFilled;
            public bool TextChanged;
            public int InstructionType;
            public int ModifyControlIndex = -1;
        }

        [Serializable()]
        internal class PpActiveMotionType
        {
            public string InstructionName;
            public MotionType MotionType;
            public LgTarget.e_InstructionType InstructionType;

            /// <summary>
            /// InstructionType keeps the default value of e_InstructionType.
            /// </summary>
            public PpActiveMotionType(string InstructionName, MotionType MotionType)
            {
                this.InstructionName = InstructionName;
                this.MotionType = MotionType;
            }
            public PpActiveMotionType(string InstructionName, MotionType MotionType, LgTarget.e_InstructionType InstructionType)
            {
                this.InstructionName = InstructionName;
                this.MotionType = MotionType;
                this.InstructionType = InstructionType;
            }

            /// <summary>
            /// Returning the name lets list controls that call ToString show only the instruction
            /// name.
            /// </summary>
            public override string ToString()
            {
                return InstructionName;
            }
        }
        static ucProcessProperties()
        {
        }
    }
}
