/*
 * Holds the settings of an arc welding process template, plus helpers that split RAPID instruction
 * lines into named arguments. ArcProcessParameters owns one object each for power source, process,
 * object, robot, approach, depart and simulation data. Its copy constructor rebuilds every part
 * field by field. ToString joins five of the parts' own texts, and SaveResultFile writes them as a
 * small XML file with lengths scaled by 1000 and angles turned into degrees. ArcProcessCommonData
 * keeps one motion-type-and-argument block per motion phase, searched by argument name.
 * PpRapidInstruction keeps one raw line and reparses its name and arguments on each call, giving
 * PpRapidInstructionArgument items that ToString turns back into argument text.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.TreeViewUserControls;

namespace ProcessPac.InstTemplates
    {
    #region Arc Common data classes
    /// <summary>
    /// Top-level container for one weld case. Every part is created by a field initializer, so a
    /// fresh object can be printed or saved without assigning anything first.
    /// </summary>
    public class ArcProcessParameters
        {
        //***** Public Variables *****
        public bool Enabled = false;
        /// <summary>
        /// An empty Name makes ToString print "Manual Input" in place of the case-name heading.
        /// </summary>
        public string Name = string.Empty;
        public string Version = string.Empty;
        public PowerSource PowerSource = new PowerSource();
        public ArcProcess Process = new ArcProcess();
        public ArcObjectConfiguration ObjectConfiguration = new ArcObjectConfiguration();
        public ArcRobotConfiguration RobotConfiguration = new ArcRobotConfiguration();
        public ArcApproachOffset ApproachOffset = new ArcApproachOffset();
        public ArcDepartOffset DepartOffset = new ArcDepartOffset();
        public ArcSimulationData SimulationData = new ArcSimulationData();

        //***** Constructors *****
        public ArcProcessParameters()
            {
            }

        /// <summary>
        /// Builds a copy that shares no part objects with OriginalCopy: each part is created new
        /// and its fields are copied one at a time. OriginalCopy itself must not be null, since its
        /// fields are read directly. When a part of the source is null, the fresh default part is
        /// kept.
        /// </summary>
        public ArcProcessParameters(ArcProcessParameters OriginalCopy)
            {
            Name = OriginalCopy.Name;
            Version = OriginalCopy.Version;
            Enabled = OriginalCopy.Enabled;
            PowerSource = new PowerSource();
            // Each string is read through its own null check. A null source PowerSource therefore
            // leaves Name and Manufacturer empty rather than at their "Unknown" defaults.
            PowerSource.Manufacturer = OriginalCopy.PowerSource != null ? OriginalCopy.PowerSource.Manufacturer : string.Empty;
            PowerSource.Name = OriginalCopy.PowerSource != null ? OriginalCopy.PowerSource.Name : string.Empty;

            Process = new ArcProcess();
            if(OriginalCopy.Process != null)
                {
                // All seven process fields are copied, including WireStandard and GasType, which
                // ToString leaves out but SaveResultFile writes.
                Process.GasType = OriginalCopy.Process.GasType;
                Process.Material = OriginalCopy.Process.Material;
                Process.Mode = OriginalCopy.Process.Mode;
                Process.Type = OriginalCopy.Process.Type;
                Process.WireSize = OriginalCopy.Process.WireSize;
                Process.WireStandard = OriginalCopy.Process.WireStandard;
                Process.WireType = OriginalCopy.Process.WireType;
                }

            ObjectConfiguration = new ArcObjectConfiguration();
            if(OriginalCopy.ObjectConfiguration != null)
                {
                // Plate thicknesses are copied as stored; the ×1000 scaling happens only when
                // printing or saving.
                ObjectConfiguration.Joint = OriginalCopy.ObjectConfiguration.Joint;
                ObjectConfiguration.Plate1Thickness = OriginalCopy.ObjectConfiguration.Plate1Thickness;
                ObjectConfiguration.Plate2Thickness = OriginalCopy.ObjectConfiguration.Plate2Thickness;
                ObjectConfiguration.WeldPosition = OriginalCopy.ObjectConfiguration.WeldPosition;
                }

            RobotConfiguration = new ArcRobotConfiguration();
            if(OriginalCopy.RobotConfiguration != null)
                {
                // The nested electrode and vector objects are not replaced. Their members are
                // written into the objects the new ArcRobotConfiguration created, one member at a
                // time.
                RobotConfiguration.ElectrodePosition.Enable = OriginalCopy.RobotConfiguration.ElectrodePosition.Enable;
                RobotConfiguration.ElectrodePosition.Extension = OriginalCopy.RobotConfiguration.ElectrodePosition.Extension;
                RobotConfiguration.ElectrodePosition.Offset = OriginalCopy.RobotConfiguration.ElectrodePosition.Offset;

                RobotConfiguration.MaxNegRelativeTorchAngleChange.Enable = OriginalCopy.RobotConfiguration.MaxNegRelativeTorchAngleChange.Enable;
                RobotConfiguration.MaxNegRelativeTorchAngleChange.Value = OriginalCopy.RobotConfiguration.MaxNegRelativeTorchAngleChange.Value;

                RobotConfiguration.MaxPosRelativeTorchAngleChange.Enable = OriginalCopy.RobotConfiguration.MaxPosRelativeTorchAngleChange.Enable;
                RobotConfiguration.MaxPosRelativeTorchAngleChange.Value = OriginalCopy.RobotConfiguration.MaxPosRelativeTorchAngleChange.Value;

                RobotConfiguration.TcpPosition.Enable = OriginalCopy.RobotConfiguration.TcpPosition.Enable;
                RobotConfiguration.TcpPosition.Value = OriginalCopy.RobotConfiguration.TcpPosition.Value;

                RobotConfiguration.TorchAngle.Enable = OriginalCopy.RobotConfiguration.TorchAngle.Enable;
                RobotConfiguration.TorchAngle.Value = OriginalCopy.RobotConfiguration.TorchAngle.Value;

                // The three float settings are value types and copy directly.
                RobotConfiguration.Voltage = OriginalCopy.RobotConfiguration.Voltage;
                RobotConfiguration.WeldSpeed = OriginalCopy.RobotConfiguration.WeldSpeed;
                RobotConfiguration.WireSpeed = OriginalCopy.RobotConfiguration.WireSpeed;
                }

            ApproachOffset = new ArcApproachOffset();
            if(OriginalCopy.ApproachOffset != null)
                {
                // Offset components are copied one by one into the vector the new
                // ArcApproachOffset created.
                ApproachOffset.Offset.x = OriginalCopy.ApproachOffset.Offset.x;
                ApproachOffset.Offset.y = OriginalCopy.ApproachOffset.Offset.y;
                ApproachOffset.Offset.z = OriginalCopy.ApproachOffset.Offset.z;
                ApproachOffset.Enabled = OriginalCopy.ApproachOffset.Enabled;
                // SelectedMotionType is overwritten only when the source has one; otherwise the
                // new object keeps its field default.
                if(OriginalCopy.ApproachOffset.SelectedMotionType != null)
                    {
                    ApproachOffset.SelectedMotionType = OriginalCopy.ApproachOffset.SelectedMotionType;
                    }
                }

            DepartOffset = new ArcDepartOffset();
            if(OriginalCopy.DepartOffset != null)
                {
                DepartOffset.Enabled = OriginalCopy.DepartOffset.Enabled;
                // Same steps as for ApproachOffset, so the depart side keeps its own vector and
                // motion type.
                DepartOffset.Offset.x = OriginalCopy.DepartOffset.Offset.x;
                DepartOffset.Offset.y = OriginalCopy.DepartOffset.Offset.y;
                DepartOffset.Offset.z = OriginalCopy.DepartOffset.Offset.z;
                if(OriginalCopy.DepartOffset.SelectedMotionType != null)
                    {
                    DepartOffset.SelectedMotionType = OriginalCopy.DepartOffset.SelectedMotionType;
                    }
                }

            SimulationData = new ArcSimulationData();
            if(OriginalCopy.SimulationData != null)
                {
                // All five simulation numbers are copied as stored, without unit scaling.
                SimulationData.Current = OriginalCopy.SimulationData.Current;
                SimulationData.Depth = OriginalCopy.SimulationData.Depth;
                SimulationData.Leg = OriginalCopy.SimulationData.Leg;
                SimulationData.Throat = OriginalCopy.SimulationData.Throat;
                SimulationData.Voltage = OriginalCopy.SimulationData.Voltage;
                }
            }

        //***** Methods *****

        public override string ToString()
            {
            // A heading line comes first, then five sections separated by CRLF in a fixed order:
            // robot, simulation, object, process, power source. Approach and depart offsets are
            // not printed.
            string Aux = "VirtualArc CaseName: " + Name;
            if(Name.Length == 0)
                {
                Aux = "Manual Input";
                }
            Aux += "\r\n" + RobotConfiguration.ToString();
            Aux += "\r\n" + SimulationData.ToString();
            Aux += "\r\n" + ObjectConfiguration.ToString();
            Aux += "\r\n" + Process.ToString();
            Aux += "\r\n" + PowerSource.ToString();

            return Aux;
            }

        /// <summary>
        /// Writes Result.xml into CaseDirectory as one VirtualArcData root with six self-closing
        /// child elements, built by string concatenation. The directory is created and any old file
        /// deleted before the writer opens it, so the file holds only this call's output. Numbers
        /// use ToString with no format string, so they appear at full precision.
        /// </summary>
        public void SaveResultFile(string CaseDirectory)
            {
            // ch is the double-quote character placed around every attribute value.
            char ch = '"';

            // First create the template user directory if it does not exist.
            Helper.CreateDir(CaseDirectory);

            // The path is built by appending a backslash and the fixed file name to CaseDirectory.
            string ResultFile = CaseDirectory + @"\Result.xml";
            Helper.DeleteFile(ResultFile);

            // The using block disposes the writer, which flushes and closes the file even if a
            // write throws.
            using(System.IO.StreamWriter sw = new System.IO.StreamWriter(ResultFile))
                {
                //*****<VirtualArcData>*****
                sw.WriteLine("<VirtualArcData>");

                //*****<Template>*****
                sw.WriteLine("<Template Name=" + ch + this.Name + ch + " Version=" + ch + this.Version + ch + "/>");

                //*****<PowerSource>*****
                sw.WriteLine("<PowerSource Name=" + ch + this.PowerSource.Name + ch + " Manufacturer=" + ch + this.PowerSource.Manufacturer + ch + "/>");

                //*****<Process>*****
                double WireSizeMillimeters = this.Process.WireSize * 1000;
                // WireSize is scaled by 1000 before writing, so the default 0.0012 is written as
                // 1.2.
                sw.WriteLine("<Process Type=" + ch + this.Process.Type + ch +
                                   " Mode=" + ch + this.Process.Mode + ch +
                              " Material=" + ch + this.Process.Material + ch +
                               " WireType=" + ch + this.Process.WireType + ch +
                               " WireSize=" + ch + WireSizeMillimeters.ToString() + ch +
                           " WireStandard=" + ch + this.Process.WireStandard + ch +
                                " GasType=" + ch + this.Process.GasType + ch +
                    "/>");

                //*****<ObjectConfig>*****
                double Plate1ThicknessMillimeters = this.ObjectConfiguration.Plate1Thickness * 1000;
                // Both plate thicknesses are scaled by 1000; the 0.005 default is written as 5.
                double Plate2ThicknessMillimeters = this.ObjectConfiguration.Plate2Thickness * 1000;
                sw.WriteLine("<ObjectConfig Joint=" + ch + this.ObjectConfiguration.Joint + ch +
                                       " WeldPos=" + ch + this.ObjectConfiguration.WeldPosition + ch +
                               " Plate1Thickness=" + ch + Plate1ThicknessMillimeters.ToString() + ch +
                               " Plate2Thickness=" + ch + Plate2ThicknessMillimeters.ToString() + ch +
                                      "/>");

                //*****<RobotConfig>*****
                double ElectrodeExtensionMillimeters = this.RobotConfiguration.ElectrodePosition.Extension * 1000;
                // TorchAngle.Value is treated as radians. x is turned into degrees with its sign
                // flipped, y into degrees unchanged, and z is ignored. With the default x of
                // 0.7853981633974483 and y of 0, TorchAngle is written as about -45 and
                // PushDragAngle as 0.
                double TorchAngle = -(180 / System.Math.PI) * RobotConfiguration.TorchAngle.Value.x;
                double PushAngle = (180 / System.Math.PI) * RobotConfiguration.TorchAngle.Value.y;
                // Voltage, WeldSpeed and WireSpeed are written unscaled. The electrode extension
                // goes under the EE attribute after scaling, so the 0.015 default becomes 15.
                sw.WriteLine("<RobotConfig Voltage=" + ch + RobotConfiguration.Voltage.ToString() + ch +
                               " WeldSpeed=" + ch + RobotConfiguration.WeldSpeed.ToString() + ch +
                           " WireFeedSpeed=" + ch + RobotConfiguration.WireSpeed.ToString() + ch +
                                     " EE=" + ch + ElectrodeExtensionMillimeters.ToString() + ch +
                              " TorchAngle=" + ch + TorchAngle.ToString() + ch +
                          " PushDragAngle=" + ch + PushAngle.ToString() + ch +
                                 "/>");

                //*****<Simulation>*****
                double ThroatMillimeters = SimulationData.Throat * 1000;
                // Throat, Leg and Depth get the same ×1000 scaling. Voltage and Current are
                // written as stored, so the defaults give 25 and 300.
                double LegMillimeters = SimulationData.Leg * 1000;
                double DepthMillimeters = SimulationData.Depth * 1000;
                sw.WriteLine("<Simulation Voltage=" + ch + SimulationData.Voltage.ToString() + ch +
                                    " Current=" + ch + SimulationData.Current.ToString() + ch +
                                      " Throat=" + ch + ThroatMillimeters.ToString() + ch +
                                        " Leg=" + ch + LegMillimeters.ToString() + ch +
                                      " Depth=" + ch + DepthMillimeters.ToString() + ch +
                                   "/>");

                //*****</VirtualArcData>*****
                sw.WriteLine("</VirtualArcData>");
                }
            }
        }

    /// <summary>
    /// Both strings default to "Unknown". The copy constructor can replace them with empty strings
    /// when the source part is null.
    /// </summary>
    public class PowerSource
        {
        public string Name = "Unknown";
        public string Manufacturer = "Unknown";

        public PowerSource()
            {
            }

        public override string ToString()
            {
            return "PowerSource, Name:= " + Name + "  Manufacturer:= " + Manufacturer;
            }
        }

    /// <summary>
    /// ToString and SaveResultFile both report WireSize multiplied by 1000. WireStandard and
    /// GasType appear only in the saved file.
    /// </summary>
    public class ArcProcess
        {
        public string Type = "MIG";
        public string Mode = "SHORT";
        public string Material = "FE";
        public string WireType = "FE";
        public double WireSize = 0.0012;
        public string WireStandard = "DIN8559:SG2";
        public string GasType = "CO2";

        public ArcProcess()
            {
            }

        public override string ToString()
            {
            // The size is formatted with one decimal, so the 0.0012 default prints as 1.2.
            double S = this.WireSize * 1000;
            return "ArcProcess, Type= " + this.Type + "  Mode= " + this.Mode + "  Material= " + this.Material + "  WireType= " + this.WireType + "  WireSize= " + S.ToString("0.0");
            }
        }

    /// <summary>
    /// Joint and position codes are strings written verbatim. The two thicknesses are numbers
    /// scaled by 1000 wherever they are shown.
    /// </summary>
    public class ArcObjectConfiguration
        {
        public string Joint = "LAP";
        public string WeldPosition = "H";
        public double Plate1Thickness = 0.005;
        public double Plate2Thickness = 0.005;

        public ArcObjectConfiguration()
            {
            }

        public override string ToString()
            {
            // Thicknesses are scaled by 1000 and printed with one decimal; the 0.005 default
            // prints as 5.0.
            double PT1 = this.Plate1Thickness * 1000;
            double PT2 = this.Plate2Thickness * 1000;
            return "Object, Joint= " + this.Joint + "  WeldPosition= " + this.WeldPosition + "  Plate1= " + PT1.ToString("0.0") + "  Plate2= " + PT2.ToString("0.0");
            }
        }

    /// <summary>
    /// Only TcpPosition is enabled by default, with a zero vector; the three angle vectors start
    /// disabled. The positive and negative angle-change limits get identical defaults but separate
    /// PpVector objects, so changing one leaves the other alone.
    /// </summary>
    public class ArcRobotConfiguration
        {
        public float Voltage = 25;
        public float WeldSpeed = 10;
        public float WireSpeed = 10;
        public PpVector TcpPosition = new PpVector(true, new ABB.Robotics.Math.Vector3(0, 0, 0));
        public ArcElectrodePosition ElectrodePosition = new ArcElectrodePosition();
        /// <summary>
        /// SaveResultFile reads only x and y of this vector, converting them from radians to
        /// degrees.
        /// </summary>
        public PpVector TorchAngle = new PpVector(false, new ABB.Robotics.Math.Vector3(0.7853981633974483, 0, 1.5707963267948966));
        public PpVector MaxPosRelativeTorchAngleChange = new PpVector(false, new ABB.Robotics.Math.Vector3(0.7853981633974483, 0.39269908169872414, 2 * System.Math.PI));
        public PpVector MaxNegRelativeTorchAngleChange = new PpVector(false, new ABB.Robotics.Math.Vector3(0.7853981633974483, 0.39269908169872414, 2 * System.Math.PI));

        //Constructors
        public ArcRobotConfiguration()
            {
            }

        /// <summary>
        /// Only the three float settings are printed, each with one decimal; vectors and electrode
        /// data are left out.
        /// </summary>
        public override string ToString()
            {
            return "Robot, WeldSpeed= " + this.WeldSpeed.ToString("0.0") + "  Voltage= " + this.Voltage.ToString("0.0") + "  WireFeedSpeed= " + this.WireSpeed.ToString("0.0");
            }
        }

    /// <summary>
    /// The default Offset is 0.05 along z with x and y zero. SelectedMotionType has no initializer,
    /// so it keeps its type's default until assigned.
    /// </summary>
    public class ArcApproachOffset
        {
        public bool Enabled = true;
        public Vector3 Offset = new ABB.Robotics.Math.Vector3(0, 0, 0.05);
        internal ucProcessProperties.PpActiveMotionType SelectedMotionType;
        }

    /// <summary>
    /// Same shape and defaults as ArcApproachOffset but a separate type; the copy constructor
    /// copies both through identical steps.
    /// </summary>
    public class ArcDepartOffset
        {
        public bool Enabled = true;
        public Vector3 Offset = new ABB.Robotics.Math.Vector3(0, 0, 0.05);
        internal ucProcessProperties.PpActiveMotionType SelectedMotionType;
        }

    /// <summary>
    /// Throat, Leg and Depth start at zero, so a fresh object prints and saves them as 0.
    /// </summary>
    public class ArcSimulationData
        {
        public double Voltage = 25;
        public double Current = 300;
        public double Throat = 0;
        public double Leg = 0;
        public double Depth = 0;

        //Constructors
        public ArcSimulationData()
            {
            }

        public override string ToString()
            {
            double T = this.Throat * 1000;
            double L = this.Leg * 1000;
            double D = this.Depth * 1000;
            // Current uses no decimals (300 prints as 300). The others use one decimal, after the
            // ×1000 scaling for the three lengths.
            return "Simulation, Voltage= " + this.Voltage.ToString("0.0") + "  Current= " + this.Current.ToString("0") + "  Throat:=" + T.ToString("0.0") + "  Leg= " + L.ToString("0.0") + "  Depth= " + D.ToString("0.0");
            }
        }

    /// <summary>
    /// Extension defaults to 0.015, which SaveResultFile writes as 15. Enable and Offset are copied
    /// by the copy constructor but written by neither ToString nor SaveResultFile.
    /// </summary>
    public class ArcElectrodePosition
        {
        public bool Enable = false;
        public double Extension = 0.015;
        public double Offset = 0;

        //Constructors
        public ArcElectrodePosition()
            {
            }

        public ArcElectrodePosition(bool Enable, double Extension, double Offset)
            {
            this.Enable = Enable;
            this.Extension = Extension;
            this.Offset = Offset;
            }
        }

    /// <summary>
    /// Pairs an Enable flag with a Vector3. The parameterless form gives a disabled zero vector.
    /// </summary>
    public class PpVector
        {
        public bool Enable = false;
        public ABB.Robotics.Math.Vector3 Value = new ABB.Robotics.Math.Vector3(0.0, 0.0, 0.0);

        //Constructors
        public PpVector()
            {
            }

        public PpVector(bool Enable, ABB.Robotics.Math.Vector3 Value)
            {
            this.Enable = Enable;
            this.Value = Value;
            }
        }

    #endregion
    #region InstructionTemplate common base classes

    /// <summary>
    /// Holds one settings block per motion phase. Air and Approach default to joint motion; Start,
    /// Via, End and Depart default to linear motion. Each block owns a separate argument list.
    /// </summary>
    public class ArcProcessCommonData
        {
        public PpRsProcessTemplateCommonData Air = new PpRsProcessTemplateCommonData(MotionType.Joint);
        public PpRsProcessTemplateCommonData Approach = new PpRsProcessTemplateCommonData(MotionType.Joint);
        public PpRsProcessTemplateCommonData Start = new PpRsProcessTemplateCommonData(MotionType.Linear);
        public PpRsProcessTemplateCommonData Via = new PpRsProcessTemplateCommonData(MotionType.Linear);
        public PpRsProcessTemplateCommonData End = new PpRsProcessTemplateCommonData(MotionType.Linear);
        public PpRsProcessTemplateCommonData Depart = new PpRsProcessTemplateCommonData(MotionType.Linear);
        //Constructors

        public ArcProcessCommonData()
            {
            }
        }

    /// <summary>
    /// ArgumentList is set by its field initializer whichever constructor runs, so it is not null
    /// after construction. The parameterless constructor leaves the motion type at Linear.
    /// </summary>
    public class PpRsProcessTemplateCommonData
        {
        public MotionType ActiveMotionType = MotionType.Linear;

        public PpRsProcessTemplateCommonData()
            {
            }

        public PpCommonInstructionArguments ArgumentList = new PpCommonInstructionArguments();
        public PpRsProcessTemplateCommonData(MotionType ActiveMotionType)
            {
            this.ActiveMotionType = ActiveMotionType;
            }

        /// <summary>
        /// A linear scan comparing names with case-sensitive string ==. It returns true at the
        /// first match and false for an empty list.
        /// </summary>
        public bool ContainsInsructionArgument(string ArgumentName)
            {
            for(int Index = 0; Index < ArgumentList.Count; Index++)
                {
                if(ArgumentList[Index].Name == ArgumentName)
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Same scan as ContainsInsructionArgument, but returns the first argument with that name,
        /// so later duplicates are never returned. It returns null when no name matches, which
        /// callers have to check.
        /// </summary>
        public PpCommonInstructionArgument GetInstructionArgument(string ArgumentName)
            {
            for(int Index = 0; Index < ArgumentList.Count; Index++)
                {
                if(ArgumentList[Index].Name == ArgumentName)
                    {
                    return ArgumentList[Index];
                    }
                }
            return null;
            }
        }

    /// <summary>
    /// Typed wrapper over an ArrayList that exposes only add, clear, indexing and enumeration.
    /// Items keep insertion order.
    /// </summary>
    public class PpCommonInstructionArguments : System.Collections.ICollection
        {
        private System.Collections.ArrayList List = new System.Collections.ArrayList();
        public PpCommonInstructionArgument this[int index]
            {
            get
                {
                // The stored object is cast back on each read. An index outside 0..Count-1 throws,
                // as ArrayList does.
                return (PpCommonInstructionArgument)this.List[index];
                }
            }

        public void CopyTo(Array a, int index)
            {
            this.List.CopyTo(a, index);
            }

        public int Count
            {
            get
                {
                return this.List.Count;
                }
            }

        /// <summary>
        /// SyncRoot is the collection itself and IsSynchronized is false, so threads sharing it
        /// have to lock SyncRoot themselves.
        /// </summary>
        public object SyncRoot
            {
            get
                {
                return this;
                }
            }

        public bool IsSynchronized
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// The enumerator comes straight from the ArrayList: items arrive as object, and the list
        /// must not change while it is being enumerated.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
            {
            return this.List.GetEnumerator();
            }

        public void Add(PpCommonInstructionArgument NewInstructionArgument)
            {
            this.List.Add(NewInstructionArgument);
            }

        public void Clear()
            {
            this.List.Clear();
            }
        }

    public class PpCommonInstructionArgument
        {
        public string Name = string.Empty;
        public string Value = string.Empty;
        public PpCommonInstructionArgument()
            {
            }

        public PpCommonInstructionArgument(string Name, string Value)
            {
            this.Name = Name;
            this.Value = Value;
            }
        }

    /// <summary>
    /// Same ArrayList wrapper pattern, holding instructions in the order they were added.
    /// </summary>
    public class PpActionInstructions : System.Collections.ICollection
        {
        private System.Collections.ArrayList List = new System.Collections.ArrayList();
        public PpRapidInstruction this[int index]
            {
            get
                {
                return (PpRapidInstruction)this.List[index];
                }
            }

        public void CopyTo(Array a, int index)
            {
            this.List.CopyTo(a, index);
            }

        public int Count
            {
            get
                {
                return this.List.Count;
                }
            }

        public object SyncRoot
            {
            get
                {
                return this;
                }
            }

        public bool IsSynchronized
            {
            get
                {
                return false;
                }
            }

        public System.Collections.IEnumerator GetEnumerator()
            {
            return this.List.GetEnumerator();
            }

        public void Add(PpRapidInstruction newInstruction)
            {
            this.List.Add(newInstruction);
            }

        public void Clear()
            {
            this.List.Clear();
            }

        /// <summary>
        /// Copies each instruction's InstructionLine into a new array in list order. An empty
        /// collection yields an empty array, and an instruction whose line was never set gives a
        /// null entry.
        /// </summary>
        public string[] Lines()
            {
            string[] retVal = new string[this.List.Count];

            for(int i = 0; i < this.List.Count; i++)
                {
                PpRapidInstruction inst = (PpRapidInstruction)this.List[i];
                retVal[i] = inst.InstructionLine;
                }

            return retVal;
            }
        }

    /// <summary>
    /// Keeps only the raw text. Name and arguments are reparsed from InstructionLine on every call,
    /// so assigning a new line changes both results.
    /// </summary>
    public class PpRapidInstruction
        {
        public string InstructionLine;

        public PpRapidInstruction()
            {
            }

        public PpRapidInstruction(string InstructionLine)
            {
            this.InstructionLine = InstructionLine;
            }

        public string InstructionName()
            {
            return GetInstructionName(this.InstructionLine);
            }

        public PpRapidInstructionArguments InstructionArguments()
            {
            return GetRapidInstructionArguments(this.InstructionLine);
            }

        /// <summary>
        /// Copies characters of the trimmed line up to the first space, backslash or semicolon.
        /// "MoveL p10,v100;" gives "MoveL", "Stop;" gives "Stop", and a line with none of the three
        /// characters is returned whole. A null line throws on Trim.
        /// </summary>
        private static string GetInstructionName(string InstructionLine)
            {
            string strPPInstructionLine = InstructionLine.Trim();
            System.Text.StringBuilder sb = new StringBuilder();
            string iname;
            for(int i = 0; i < strPPInstructionLine.Length; i++)
                {
                char c = strPPInstructionLine[i];
                if(c == ' ' || c == '\\' || c == ';')
                    {
                    break;
                    }
                else
                    {
                    sb.Append(c);
                    }
                }
            iname = sb.ToString();
            return iname;
            }

        /// <summary>
        /// Parses in two passes. The first drops the instruction name and every later space. The
        /// second splits what is left at commas, semicolons and backslashes into name/value pairs.
        /// Unnamed values get an empty ArgumentName, and a switch with no := value gets an empty
        /// ArgumentValue.
        /// </summary>
        private static PpRapidInstructionArguments GetRapidInstructionArguments(string InstructionLine)
            {
            PpRapidInstructionArguments Arguments = new PpRapidInstructionArguments();
            string strPPInstructionLine = InstructionLine.Trim();
            string strPPInstruction = string.Empty;
            bool StartArguments = false;

            //Remove the instruction name
            for(int i = 0; i < strPPInstructionLine.Length; i++)
                {
                // The first space or semicolon ends the name and is dropped. A backslash also ends
                // the name but is kept, because the second pass needs it to start a named
                // argument.
                if(!StartArguments && (strPPInstructionLine[i] == ' ' || strPPInstructionLine[i] == ';'))
                    {
                    StartArguments = true;
                    continue;
                    }
                else if(!StartArguments && strPPInstructionLine[i] == '\\')
                    {
                    StartArguments = true;
                    strPPInstruction += strPPInstructionLine[i];
                    continue;
                    }

                // Spaces are dropped everywhere after the name, so "p10, v100" and "p10,v100"
                // parse the same.
                if(StartArguments && strPPInstructionLine[i] != ' ')
                    {
                    strPPInstruction += strPPInstructionLine[i];
                    }
                }

            string Argument = string.Empty;
            string ArgValue = string.Empty;
            bool FoundArgument = false;

            // Example: "ArcL p1,v100\Weave:=w1,z10;" leaves "p1,v100\Weave:=w1,z10;" after the
            // first pass. It yields ("","p1"), ("","v100"), ("Weave","w1") and ("","z10").
            for(int i = 0; i < strPPInstruction.Length; i++)
                {
                char c = strPPInstruction[i];
                switch(c)
                    {
                    // The colon of := is skipped, so only the = needs handling.
                    case ':':
                        //Skip this char and break
                        break;
                    case ',':
                        // A comma closes the pending pair. Empty pairs, such as from ",,", are not
                        // added.
                        if(Argument.Length > 0 || ArgValue.Length > 0)
                            {
                            PpRapidInstructionArgument ri = new PpRapidInstructionArgument(Argument, ArgValue);
                            Arguments.Add(ri);
                            }
                        Argument = string.Empty;
                        ArgValue = string.Empty; ;
                        FoundArgument = false;
                        break;
                    case '=':
                        // After =, the following characters go to the value instead of the name.
                        FoundArgument = false;
                        break;
                    case ';':
                        // A semicolon closes the pending pair the same way a comma does.
                        if(Argument.Length > 0 || ArgValue.Length > 0)
                            {
                            PpRapidInstructionArgument ri = new PpRapidInstructionArgument(Argument, ArgValue);
                            Arguments.Add(ri);
                            }
                        Argument = string.Empty;
                        ArgValue = string.Empty; ;
                        FoundArgument = false;
                        break;
                    case '\\': //Argument start
                        // A backslash closes any pending pair and starts collecting a new argument
                        // name.
                        if(Argument.Length > 0 || ArgValue.Length > 0)
                            {
                            PpRapidInstructionArgument ri = new PpRapidInstructionArgument(Argument, ArgValue);
                            Arguments.Add(ri);
                            }
                        Argument = string.Empty;
                        ArgValue = string.Empty; ;
                        FoundArgument = true;
                        break;
                    default:
                        // FoundArgument decides whether a character belongs to the name (after a
                        // backslash, before =) or to the value.
                        if(FoundArgument)
                            {
                            Argument += strPPInstruction[i];
                            }
                        else
                            {
                            ArgValue += strPPInstruction[i];
                            }
                        break;
                    }
                }
            //Add the last argument
            if(Argument.Length > 0 || ArgValue.Length > 0)
                {
                PpRapidInstructionArgument ri = new PpRapidInstructionArgument(Argument, ArgValue);
                Arguments.Add(ri);
                }

            return Arguments;
            }
        }

    /// <summary>
    /// Same wrapper pattern for parsed arguments, kept in the order they appeared in the line.
    /// </summary>
    public class PpRapidInstructionArguments : System.Collections.ICollection
        {
        private System.Collections.ArrayList List = new System.Collections.ArrayList();
        public PpRapidInstructionArgument this[int index]
            {
            get
                {
                return (PpRapidInstructionArgument)this.List[index];
                }
            }

        public void CopyTo(Array a, int index)
            {
            this.List.CopyTo(a, index);
            }

        public int Count
            {
            get
                {
                return this.List.Count;
                }
            }

        public object SyncRoot
            {
            get
                {
                return this;
                }
            }

        public bool IsSynchronized
            {
            get
                {
                return false;
                }
            }

        public System.Collections.IEnumerator GetEnumerator()
            {
            return this.List.GetEnumerator();
            }

        public void Add(PpRapidInstructionArgument NewArgument)
            {
            this.List.Add(NewArgument);
            }

        public void Clear()
            {
            this.List.Clear();
            }
        }

    public class PpRapidInstructionArgument
        {
        public string ArgumentName;
        public string ArgumentValue;

        public PpRapidInstructionArgument(string ArgumentName, string ArgumentValue)
            {
            this.ArgumentName = ArgumentName;
            this.ArgumentValue = ArgumentValue;
            }

        /// <summary>
        /// Rebuilds argument text from the parsed pair. ("Weave","w1") gives \Weave:=w1,
        /// ("Conc","") gives \Conc, and an unnamed pair gives just its value.
        /// </summary>
        public override string ToString()
            {
            if(ArgumentName.Length > 0 && ArgumentValue.Length > 0)
                {
                return "\\" + ArgumentName + ":=" + ArgumentValue;
                }
            else if(ArgumentName.Length > 0 && ArgumentValue.Length == 0)
                {
                return "\\" + ArgumentName;
                }
            else
                {
                return ArgumentValue;
                }
            }
        }
    #endregion
    }
