/*
 * Wraps one named process in an RsTask, made of six RsProcessDefinitions whose names end in _0 to
 * _5: Air, Approach, Start, Via, End and Depart. Each is reached through a Definition built from
 * the task, the process name and an instruction-type code (1, 8, 32, 64, 128, 16). The
 * ArcProcessProperties for the whole process are kept as XmlSerializer text in a string attribute
 * on the Start definition. InitObject and Init read that text back, falling back to defaults when
 * it is empty or unreadable, and SaveToStationObject writes it. Validate walks the definitions,
 * imports move instructions, fills or creates data for instruction arguments and sets private
 * flags. Copy, Rename and Save clone, rename or export the process. ErrorMessage is overwritten by
 * many methods so a caller can show why the last call failed.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;

using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

using ABB.Robotics.Math;

using ProcessPac.ObjectLogic;
using ProcessPac.GenericData;
using ProcessPac.ppSupport;

namespace ProcessPac.InstTemplates
{
    /// <summary>
    ///     Process Class.
    /// </summary>
    public class Process
    {
        /// <summary>
        /// Process name without the "_n" suffix that the station definitions carry.
        /// </summary>
        public string Name;
        /// <summary>
        /// One Definition per step of the process; GetDefinitionByInstructionType maps the type
        /// codes onto these six fields.
        /// </summary>
        public Definition Air;
        public Definition Approach;
        public Definition Start;
        public Definition Via;
        public Definition End;
        public Definition Depart;

        /// <summary>
        /// Null until InitObject or Init loads properties, and always null for objects made with
        /// the name-only constructor; ToolTipText and the validation code read it without a check.
        /// </summary>
        private ArcProcessProperties _ArcProcessProperties;
        private bool _Valid;

        /// <summary>
        /// Attribute written as true on a process template once all its instruction templates pass
        /// pvValidateInstructionArguments.
        /// </summary>
        private const string cKeyInstArgVerified = "ppInstArgVerified";
        /// <summary>
        /// Attribute on the Start definition that holds the serialized ArcProcessProperties.
        /// </summary>
        private const string cKeyArcProcessProperties = "ppArcProcessProperties";

        /// <summary>
        /// Four message slots: [0] names the template being handled and [1] to [3] give the
        /// details. Slots that a call does not reassign keep text from earlier calls.
        /// </summary>
        public string[] ErrorMessage = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };

        /// <summary>
        ///  Process constructor initiating Name and calling InitObject(..)
        /// </summary>
        public Process(RsProcessDefinition rsProcDefinition)
        {
            // Only definitions whose parent is an RsTask are accepted; otherwise the object is
            // left with a null Name and _Valid false.
            if (rsProcDefinition.Parent == null || !(rsProcDefinition.Parent is RsTask))
            {
                return;
            }

            // Strips the suffix, so "Seam_2" gives "Seam"; a name without an "_0" to "_5" ending
            // gives an empty string and construction stops here with _Valid false.
            Name = GetProcessName(rsProcDefinition.Name);

            if (String.IsNullOrEmpty(Name))
            {
                return;
            }

            RsTask Task = (RsTask)rsProcDefinition.Parent;
            InitObject(Task, Name);
        }

        /// <summary>
        /// The name is used as given, with no suffix stripping, so callers pass the bare process
        /// name.
        /// </summary>
        public Process(RsTask Task, String PpProcessName)
        {
            Name = PpProcessName;

            InitObject(Task, Name);
        }

        /// <summary>
        /// Builds a placeholder without touching the station; definitions and properties stay null
        /// until Init is called.
        /// </summary>
        public Process(String PpProcessName)
        {
            _Valid = false;

            Name = PpProcessName;
        }

        /// <summary>
        ///     Return name
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Description followed by the process parameters on a new line; it reads the loaded
        /// properties directly, so it needs a successful load first.
        /// </summary>
        public String ToolTipText
        {
            get
            {
                String ToopTip = _ArcProcessProperties.Description;
                ArcProcessParameters aPrcPara = this.ArcProcessProperties.ProcessParameters;
                if (aPrcPara != null)
                {
                    ToopTip += "\r\n" + aPrcPara.ToString();
                }
                return ToopTip;
            }
        }

        /// <summary>
        /// Builds the definitions one at a time in the order Air, Approach, Start, Via, End, Depart
        /// and stops at the first invalid one, appending its FullName to ErrorMessage[0]. Later
        /// fields stay unset and nothing is logged. Properties are loaded as soon as Start is
        /// valid, so they can be present even when Init later returns false.
        /// </summary>
        public bool Init(RsTask Task)
        {
            LgTask lgTask = new LgTask(Task);
            ErrorMessage[0] = "ProcessTemplate: ";
            ErrorMessage[1] = ProcessPac.Properties.Resources.MSG_NotPresentInTheStation;

            // Type codes used here and in InitObject: 1 Air, 8 Approach, 32 Start, 64 Via, 128
            // End, 16 Depart, matching GetDefinitionByInstructionType.
            Air = new Definition(Task, Name, 1);

            if (!Air.Valid)
            {
                ErrorMessage[0] = ErrorMessage[0] + Air.FullName;
                return false;
            }

            Approach = new Definition(Task, Name, 8);

            if (!Approach.Valid)
            {
                ErrorMessage[0] = ErrorMessage[0] + Approach.FullName;
                return false;
            }

            Start = new Definition(Task, Name, 32);
            if (!Start.Valid)
            {
                ErrorMessage[0] = ErrorMessage[0] + Start.FullName;
                return false;
            }
            else
            {
                // ReadString returns an empty string when the definition is not found or the
                // attribute is missing, and both cases lead to the default properties.
                String sArcProcessProperties = ObjAttributes.ReadString(lgTask.FindProcessDefinition(Start.DefinitionName), cKeyArcProcessProperties);

                if (String.IsNullOrEmpty(sArcProcessProperties))
                {
                    _ArcProcessProperties = DefaultArcProcessProperties();
                }
                else
                {
                    _ArcProcessProperties = DeserializeArcProcessProperties(Task, sArcProcessProperties);
                }
            }

            Via = new Definition(Task, Name, 64);

            if (!Via.Valid)
            {
                ErrorMessage[0] = ErrorMessage[0] + Via.FullName;
                return false;
            }

            End = new Definition(Task, Name, 128);

            if (!End.Valid)
            {
                ErrorMessage[0] = ErrorMessage[0] + End.FullName;
                return false;
            }

            Depart = new Definition(Task, Name, 16);

            if (!Depart.Valid)
            {
                ErrorMessage[0] = ErrorMessage[0] + Depart.FullName;
                return false;
            }

            _Valid = true;

            return _Valid;
        }

        /// <summary>
        /// Unlike Init, this creates all six definitions and checks every one, so each invalid
        /// definition is logged. Properties are loaded only when all six are valid; otherwise
        /// _ArcProcessProperties keeps its previous value.
        /// </summary>
        private void InitObject(RsTask Task, String PpProcessName)
        {
            // Starts as true; CheckDefinitionValidErrorMessage can only clear it, so one invalid
            // definition makes the whole process invalid.
            _Valid = true;

            Air = new Definition(Task, PpProcessName, 1);
            Approach = new Definition(Task, PpProcessName, 8);
            Start = new Definition(Task, PpProcessName, 32);
            Via = new Definition(Task, PpProcessName, 64);
            End = new Definition(Task, PpProcessName, 128);
            Depart = new Definition(Task, PpProcessName, 16);

            CheckDefinitionValidErrorMessage(Task, Air);
            CheckDefinitionValidErrorMessage(Task, Approach);
            CheckDefinitionValidErrorMessage(Task, Start);
            CheckDefinitionValidErrorMessage(Task, Via);
            CheckDefinitionValidErrorMessage(Task, End);
            CheckDefinitionValidErrorMessage(Task, Depart);

            if (_Valid)
            {
                LgTask lgTask = new LgTask(Task);
                String sArcProcessProperties = ObjAttributes.ReadString(lgTask.FindProcessDefinition(Start.DefinitionName), cKeyArcProcessProperties);
                if (String.IsNullOrEmpty(sArcProcessProperties))
                {
                    _ArcProcessProperties = DefaultArcProcessProperties();
                }
                else
                {
                    _ArcProcessProperties = DeserializeArcProcessProperties(lgTask.Task, sArcProcessProperties);
                }
            }
        }

        /// <summary>
        /// Logs a warning tagged with the task and process names and clears _Valid; a valid
        /// definition changes nothing.
        /// </summary>
        private void CheckDefinitionValidErrorMessage(RsTask Task, Definition def)
        {
            if (def.Valid == false)
            {
                _Valid = false;
                Helper.OutputLog(LogMessageSeverity.Warning, Task.Name + " " + Name, def.TemplateName + " " + ProcessPac.Properties.Resources.OUTPUT_NotValid);
            }
        }


        public bool Valid
        {
            get { return _Valid; }
        }

        /// <summary>
        /// Marks Approach, Start, Via, End and Depart private; Air is left as it is. Does nothing
        /// on an invalid process.
        /// </summary>
        public void SetRsProcessDefinitionsToPrivate(RsTask Task)
        {
            if (_Valid == false)
                return;

            pvSetRsProcessDefinitionToPrivate(Task, Approach.DefinitionName);
            pvSetRsProcessDefinitionToPrivate(Task, Start.DefinitionName);
            pvSetRsProcessDefinitionToPrivate(Task, Via.DefinitionName);
            pvSetRsProcessDefinitionToPrivate(Task, End.DefinitionName);
            pvSetRsProcessDefinitionToPrivate(Task, Depart.DefinitionName);
        }

        public ArcProcessProperties ArcProcessProperties
        {
            get { return _ArcProcessProperties; }
        }

        /// <summary>
        /// Any exception from the serializer, such as malformed XML or a different root element, is
        /// logged and replaced by default properties, so callers always receive an object.
        /// </summary>
        private ArcProcessProperties DeserializeArcProcessProperties(RsTask Task, String sProcessProperties)
        {
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(ArcProcessProperties));
                return (ArcProcessProperties)deserializer.Deserialize(new StringReader(sProcessProperties));
            }
            catch (Exception err)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Task.Name + " " + Name + ": " + ProcessPac.Properties.Resources.OUTPUT_LoadedDefaultProperties, err.Message);
                return DefaultArcProcessProperties();
            }
        }

        /// <summary>
        /// Keeps a reference to the given object, not a copy, then writes it to the station; later
        /// edits to that object change this process too.
        /// </summary>
        public void SaveToStationObject(RsTask Task, ArcProcessProperties ArcProcessProperties)
        {
            _ArcProcessProperties = ArcProcessProperties;
            SaveToStationObject(Task);
        }

        /// <summary>
        /// Serializes the in-memory properties with XmlSerializer into a string and stores it on
        /// the Start definition; ObjAttributes.WriteString adds the attribute when it is missing
        /// and overwrites it otherwise.
        /// </summary>
        private void SaveToStationObject(RsTask Task)
        {
            LgTask lgTask = new LgTask(Task);
            RsProcessDefinition start = lgTask.FindProcessDefinition(Start.DefinitionName);

            XmlSerializer serializer = new XmlSerializer(typeof(ArcProcessProperties));
            StringBuilder sb = new StringBuilder();
            serializer.Serialize(new StringWriter(sb), _ArcProcessProperties);

            ObjAttributes.WriteString(start, cKeyArcProcessProperties, sb.ToString());
        }

        /// <summary>
        /// Refreshes the generic data expressions from the station, then writes the properties to
        /// FileName. For the file, Name is set to the file name without its extension, so
        /// "Weld5.xml" is saved with Name "Weld5". The original name is restored on both success
        /// and failure, and errors are logged rather than thrown.
        /// </summary>
        public void Save(RsTask Task, string FileName)
        {
            UpdateGenericData(Task);

            TextWriter writer = null;
            string NameInFile = _ArcProcessProperties.Name;
            try
            {
                _ArcProcessProperties.Name = System.IO.Path.GetFileNameWithoutExtension(FileName);
                // StreamWriter creates the file or overwrites an existing one.
                writer = new StreamWriter(FileName);

                XmlSerializer serializer = new XmlSerializer(typeof(ArcProcessProperties));

                serializer.Serialize(writer, _ArcProcessProperties);
                writer.Close();
                _ArcProcessProperties.Name = NameInFile;
            }
            catch (Exception err)
            {
                if (writer != null)
                {
                    writer.Close();
                }
                _ArcProcessProperties.Name = NameInFile;
                Helper.OutputLog(ProcessPac.Properties.Resources.OUTPUT_SaveProcessTemplate, err);
            }
        }

        /// <summary>
        /// For each generic data description, copies the InitialExpression of the matching
        /// declaration in the task, found by type and name. Descriptions whose data is not found
        /// keep their old expression. The descriptions are changed in place inside the loaded
        /// properties.
        /// </summary>
        private void UpdateGenericData(RsTask Task)
        {
            LgTask lgTask = new LgTask(Task);

            PpGenericDataDescriptionList genDataDescrList = _ArcProcessProperties.GenericDataDescriptions.List;
            for (int i = 0; i < genDataDescrList.Count; i++)
            {
                PpGenericDataDescription genDataDescr = genDataDescrList[i];

                RsGenericDataDeclaration genData = lgTask.FindGenericData(genDataDescr.DataType, genDataDescr.DataName);

                if (genData != null)
                {
                    genDataDescr.Expression = genData.InitialExpression;
                }
            }
        }

        /// <summary>
        /// Any code other than the six listed returns null.
        /// </summary>
        public Definition GetDefinitionByInstructionType(int InstructionType)
        {
            switch (InstructionType)
            {
                case 1: return Air;
                case 8: return Approach;
                case 16: return Depart;
                case 32: return Start;
                case 64: return Via;
                case 128: return End;
            }

            return null;
        }

        /// <summary>
        /// Returns the name without a trailing underscore and digit 0 to 5, otherwise an empty
        /// string. Examples: "Seam_3" gives "Seam", "Seam_7" gives "", and "_1" gives "" because
        /// names of two characters or fewer are rejected before the suffix check.
        /// </summary>
        public static String GetProcessName(String FullName)
        {
            if (FullName.Length <= 2)
            {
                return string.Empty;
            }

            Char[] PosFix = FullName.ToCharArray(FullName.Length - 2, 2);
            if (PosFix[0] == '_' && PosFix[1] >= '0' && PosFix[1] <= '5')
            {
                return FullName.Substring(0, FullName.Length - 2);
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the six definitions in order and stops at the first failure, leaving the
        /// reason in ErrorMessage. Air is passed false, so its Private attribute is removed; the
        /// other five are marked private.
        /// </summary>
        public bool Validate(RsTask Task)
        {
            if (!pvValidateInstructionArguments(Task, Air.DefinitionName, Air.TemplateName, false))
            {
                return false;
            }

            if (!pvValidateInstructionArguments(Task, Approach.DefinitionName, Approach.TemplateName, true))
            {
                return false;
            }

            if (!pvValidateInstructionArguments(Task, Start.DefinitionName, Start.TemplateName, true))
            {
                return false;
            }

            if (!pvValidateInstructionArguments(Task, Via.DefinitionName, Via.TemplateName, true))
            {
                return false;
            }

            if (!pvValidateInstructionArguments(Task, End.DefinitionName, End.TemplateName, true))
            {
                return false;
            }

            if (!pvValidateInstructionArguments(Task, Depart.DefinitionName, Depart.TemplateName, true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies each definition under NewName_0 to NewName_5 and adds the copies to the task. A
        /// definition that cannot be found or copied is skipped, because CreateCopy logs the error
        /// and returns null. Copies already added stay in the task even when the method returns
        /// null.
        /// </summary>
        public Process Copy(RsTask Task, String NewName, string Description)
        {
            LgTask lgTask = new LgTask(Task);

            RsProcessDefinition pdAir = CreateCopy(lgTask.FindProcessDefinition(Air.DefinitionName));

            if (pdAir != null)
            {
                // The suffix order matches Rename and GetProcessName: _0 Air, _1 Approach, _2
                // Start, _3 Via, _4 End, _5 Depart.
                pdAir.Name = NewName + "_0";
                Task.ProcessDefinitions.Add(pdAir);
            }

            RsProcessDefinition pdAppr = CreateCopy(lgTask.FindProcessDefinition(Approach.DefinitionName));

            if (pdAppr != null)
            {
                pdAppr.Name = NewName + "_1";
                Task.ProcessDefinitions.Add(pdAppr);
            }

            RsProcessDefinition pdStart = CreateCopy(lgTask.FindProcessDefinition(Start.DefinitionName));

            if (pdStart != null)
            {
                pdStart.Name = NewName + "_2";
                Task.ProcessDefinitions.Add(pdStart);
            }

            RsProcessDefinition pdVia = CreateCopy(lgTask.FindProcessDefinition(Via.DefinitionName));

            if (pdVia != null)
            {
                pdVia.Name = NewName + "_3";
                Task.ProcessDefinitions.Add(pdVia);
            }

            RsProcessDefinition pdEnd = CreateCopy(lgTask.FindProcessDefinition(End.DefinitionName));

            if (pdEnd != null)
            {
                pdEnd.Name = NewName + "_4";
                Task.ProcessDefinitions.Add(pdEnd);
            }

            RsProcessDefinition pdDepart = CreateCopy(lgTask.FindProcessDefinition(Depart.DefinitionName));
            if (pdDepart != null)
            {
                pdDepart.Name = NewName + "_5";
                Task.ProcessDefinitions.Add(pdDepart);
            }

            //make sure that ArcProcesProperties is saved to the station.
            Process ret = new Process(Task, NewName);
            // The copy gets its own properties object (read back from the source's station
            // object), so the new Name and Description don't change the source.
            ArcProcessProperties CopyProperties = new Process(Task, Name).ArcProcessProperties;
            // CreateCopy carries no attributes over, so the copy's Start definition has no stored
            // properties; the source's properties are renamed here and written onto it below.
            CopyProperties.Name = NewName;
            CopyProperties.Description = Description;
            // Writes onto the copied Start definition, replacing the defaults the first Process
            // object loaded.
            ret.SaveToStationObject(Task, CopyProperties);

            //Check Validity and Load in the new ArcProcessProperties
            ret = new Process(Task, NewName);

            // The reloaded object is valid only when all six copies exist, so a partly failed copy
            // yields null.
            if (ret.Valid)
            {
                return ret;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Renames only when LgTask accepts the new name. All six station definitions are looked up
        /// first, and any missing one returns false before anything changes, so either all six are
        /// renamed or none.
        /// </summary>
        public bool Rename(RsTask Task, String NewName)
        {
            LgTask lgTask = new LgTask(Task);

            if (lgTask.PpProcessValidNewName(NewName))
            {
                RsProcessDefinition pdAir = lgTask.FindProcessDefinition(Air.DefinitionName);
                if (pdAir == null)
                {
                    return false;
                }

                RsProcessDefinition pdAppr = lgTask.FindProcessDefinition(Approach.DefinitionName);
                if (pdAppr == null)
                {
                    return false;
                }

                RsProcessDefinition pdStart = lgTask.FindProcessDefinition(Start.DefinitionName);
                if (pdStart == null)
                {
                    return false;
                }

                RsProcessDefinition pdVia = lgTask.FindProcessDefinition(Via.DefinitionName);
                if (pdVia == null)
                {
                    return false;
                }

                RsProcessDefinition pdEnd = lgTask.FindProcessDefinition(End.DefinitionName);
                if (pdEnd == null)
                {
                    return false;
                }

                RsProcessDefinition pdDepart = lgTask.FindProcessDefinition(Depart.DefinitionName);
                if (pdDepart == null)
                {
                    return false;
                }

                // The Definition names are updated first because the station objects below take
                // their names from them.
                Name = NewName;
                Air.DefinitionName = NewName + "_0";
                Approach.DefinitionName = NewName + "_1";
                Start.DefinitionName = NewName + "_2";
                Via.DefinitionName = NewName + "_3";
                End.DefinitionName = NewName + "_4";
                Depart.DefinitionName = NewName + "_5";

                pdAir.Name = Air.DefinitionName;
                pdAppr.Name = Approach.DefinitionName;
                pdStart.Name = Start.DefinitionName;
                pdVia.Name = Via.DefinitionName;
                pdEnd.Name = End.DefinitionName;
                pdDepart.Name = Depart.DefinitionName;

                // Keeps the stored Name in step with the new process name before the properties
                // are written back to the renamed Start definition.
                ArcProcessProperties.Name = NewName;
                SaveToStationObject(Task);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns argument data for the instruction template of the process template's active
        /// motion type. All four ErrorMessage slots are reset first, and each null return leaves a
        /// message describing the step that failed.
        /// </summary>
        public PpInstructionArgumentData[] GetPpInstructionArgumentDatas(RsTask Task, int InstructionType)
        {
            Definition def = GetDefinitionByInstructionType(InstructionType);

            ErrorMessage[0] = "ProcessTemplate: " + def.ToString() + " ";
            ErrorMessage[1] = ProcessPac.Properties.Resources.MSG_NotPresentInTheStation;
            ErrorMessage[2] = string.Empty;
            ErrorMessage[3] = string.Empty;

            LgTask lgTask = new LgTask(Task);

            // A null here leaves the preset "not present in the station" text in ErrorMessage[1].
            RsProcessTemplate RsProcTmpl = lgTask.GetRsProcessTemplate(def.DefinitionName, def.TemplateName);

            if (RsProcTmpl == null)
            {
                return null;
            }

            RsInstructionTemplate RsInstrTmpl = LgTask.GetRsInstructionTemplateAnyMotionType(RsProcTmpl, RsProcTmpl.ActiveMotionType);

            if (RsInstrTmpl == null)
            {
                return null;
            }

            RsMoveInstructionDescription RsInstrDsrc = lgTask.GetRsMoveInstructionDescription(RsInstrTmpl.Name);

            if (RsInstrDsrc == null)
            {
                ErrorMessage[1] = ProcessPac.Properties.Resources.MSG_Instruction + ": " + RsInstrTmpl.Name;
                ErrorMessage[2] = ProcessPac.Properties.Resources.MSG_NotPresentInTheStation;
                return null;
            }

            return GetPpInstructionArgumentDatas(RsInstrTmpl, RsInstrDsrc);
        }

        /// <summary>
        /// Sets the process template's active motion type, then applies the same argument data to
        /// each of its Linear, Joint and Circular instruction templates that exist. Returns
        /// silently when the definition or process template is not found.
        /// </summary>
        public void UpdateRsProcessTemplate(RsTask Task, int InstructionType, PpInstructionArgumentData[] ArgumentDatas, MotionType ActiveMotionType)
        {
            Definition def = GetDefinitionByInstructionType(InstructionType);
            LgTask lgTask = new LgTask(Task);

            RsProcessDefinition RsProcDef = lgTask.FindProcessDefinition(def.DefinitionName);

            if (RsProcDef == null)
            {
                return;
            }

            RsProcessTemplate RsProcTmpl = LgTask.GetRsProcessTemplate(RsProcDef, def.TemplateName);

            if (RsProcTmpl == null)
            {
                return;
            }

            RsProcTmpl.ActiveMotionType = ActiveMotionType;

            // Arguments that a template lacks are skipped by the Contains check in
            // UpdateRsInstructionTemplate, so one data set can serve all three motion types.
            RsInstructionTemplate RsInstrTmplAir = RsProcTmpl.GetTemplate(MotionType.Linear);

            if (RsInstrTmplAir != null)
            {
                UpdateRsInstructionTemplate(RsInstrTmplAir, ArgumentDatas);
            }

            RsInstructionTemplate RsInstrTmplService = RsProcTmpl.GetTemplate(MotionType.Joint);

            if (RsInstrTmplService != null)
            {
                UpdateRsInstructionTemplate(RsInstrTmplService, ArgumentDatas);
            }

            RsInstructionTemplate RsInstrTmplStart = RsProcTmpl.GetTemplate(MotionType.Circular);

            if (RsInstrTmplStart != null)
            {
                UpdateRsInstructionTemplate(RsInstrTmplStart, ArgumentDatas);
            }
        }

        /// <summary>
        /// Default properties carry this process's Name, the description "New process" and empty
        /// data and action lists; all other fields come from the ArcProcessProperties initializers.
        /// </summary>
        private ArcProcessProperties DefaultArcProcessProperties()
        {
            PpGenericDataDescriptions genericDataDescriptions = new PpGenericDataDescriptions(new PpGenericDataDescriptionList());
            return new ArcProcessProperties(Name, "New process", genericDataDescriptions, new PpActionInstructions(), new PpActionInstructions());
        }

        /// <summary>
        /// Copies only the first process template: its Linear, Joint and Circular instruction
        /// templates, active motion type and name. A missing motion type gives an empty name and a
        /// null template to the constructors. Any exception, including one from a null definition,
        /// is logged and null is returned.
        /// </summary>
        private RsProcessDefinition CreateCopy(RsProcessDefinition ProcessDefinition)
        {
            try
            {
                string RsInstructionTemplateNameAir = string.Empty;
                string RsInstructionTemplateNameAppr = string.Empty;
                string RsInstructionTemplateNameStart = string.Empty;
                RsProcessTemplate RsProcTmpl = ProcessDefinition.ProcessTemplates[0];

                RsInstructionTemplate RsInstrTmplAir = RsProcTmpl.GetTemplate(MotionType.Linear);

                if (RsInstrTmplAir != null)
                {
                    RsInstrTmplAir = CreateRsInstructionTemplateCopy(RsInstrTmplAir);
                    RsInstructionTemplateNameAir = RsInstrTmplAir.Name;
                }

                RsInstructionTemplate RsInstrTmplAppr = RsProcTmpl.GetTemplate(MotionType.Joint);
                if (RsInstrTmplAppr != null)
                {
                    RsInstrTmplAppr = CreateRsInstructionTemplateCopy(RsInstrTmplAppr);
                    RsInstructionTemplateNameAppr = RsInstrTmplAppr.Name;
                }

                RsInstructionTemplate RsInstrTmplStart = RsProcTmpl.GetTemplate(MotionType.Circular);
                if (RsInstrTmplStart != null)
                {
                    RsInstrTmplStart = CreateRsInstructionTemplateCopy(RsInstrTmplStart);
                    RsInstructionTemplateNameStart = RsInstrTmplStart.Name;
                }

                RsProcessDefinition RsProcDefCopy = new RsProcessDefinition(RsInstructionTemplateNameAir, RsInstructionTemplateNameAppr, RsInstructionTemplateNameStart);

                RsProcessTemplate RsProcTmplNew = new RsProcessTemplate(RsInstrTmplAir, RsInstrTmplAppr, RsInstrTmplStart);
                RsProcTmplNew.ActiveMotionType = RsProcTmpl.ActiveMotionType;
                RsProcTmplNew.Name = RsProcTmpl.Name;

                RsProcDefCopy.ProcessTemplates.Add(RsProcTmplNew);
                return RsProcDefCopy;
            }
            catch (Exception ex)
            {
                Helper.OutputLog(LogMessageSeverity.Error, "Process " + ProcessPac.Properties.Resources.OUTPUT_CreateCopy + ": ", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Copies the template name and each argument's name, value and enabled flag; attributes
        /// are not carried over.
        /// </summary>
        private RsInstructionTemplate CreateRsInstructionTemplateCopy(RsInstructionTemplate template)
        {
            RsInstructionTemplate ret = new RsInstructionTemplate();
            ret.Name = template.Name;

            for (int i = 0; i < template.InstructionArguments.Count; i++)
            {
                RsInstructionArgument arg = template.InstructionArguments[i];
                RsInstructionArgument retArg = new RsInstructionArgument(arg.Name, arg.Value);
                retArg.Enabled = arg.Enabled;
                ret.InstructionArguments.Add(retArg);
            }

            return ret;
        }

        /// <summary>
        /// Same as the overload above, but with the motion type given by the caller.
        /// ErrorMessage[3] is left as it was.
        /// </summary>
        public PpInstructionArgumentData[] GetPpInstructionArgumentDatas(RsTask Task, int InstructionType, MotionType MotionType)
        {
            Definition def = GetDefinitionByInstructionType(InstructionType);

            ErrorMessage[0] = "ProcessTemplate: " + def.ToString() + " ";
            ErrorMessage[1] = "Not present in the Station";
            ErrorMessage[2] = string.Empty;

            LgTask lgTask = new LgTask(Task);
            RsProcessTemplate RsProcTmpl = lgTask.GetRsProcessTemplate(def.DefinitionName, def.TemplateName);
            if (RsProcTmpl == null)
            {
                return null;
            }

            RsInstructionTemplate RsInstrTmpl = LgTask.GetRsInstructionTemplateAnyMotionType(RsProcTmpl, MotionType);

            if (RsInstrTmpl == null)
            {
                return null;
            }

            RsMoveInstructionDescription RsInstrDsrc = lgTask.GetRsMoveInstructionDescription(RsInstrTmpl.Name);
            if (RsInstrDsrc == null)
            {
                ErrorMessage[1] = ProcessPac.Properties.Resources.Instruction + ": " + RsInstrTmpl.Name;
                ErrorMessage[2] = ProcessPac.Properties.Resources.MSG_NotPresentInTheStation;
                return null;
            }

            return GetPpInstructionArgumentDatas(RsInstrTmpl, RsInstrDsrc);
        }


        /// <summary>
        /// Prefills ErrorMessage[1] and [2] with the argument-count mismatch text, so a null result
        /// with no ErrParameter keeps that message. When ErrParameter is set, the text is replaced
        /// by a name mismatch with its index and parameter name, and a warning is logged. The
        /// result is returned as is.
        /// </summary>
        private PpInstructionArgumentData[] GetPpInstructionArgumentDatas(RsInstructionTemplate InstTmpl, RsMoveInstructionDescription InstDec)
        {
            ErrorMessage[1] = ProcessPac.Properties.Resources.MSG_AndInstruction + ": " + InstDec.Name;
            ErrorMessage[2] = ProcessPac.Properties.Resources.MSG_NotHaveSameNumberOfArguments;

            int ErrIndex;
            RsInstructionParameter ErrParameter;
            PpInstructionArgumentData[] PpInstructionArgumentDatas = LgTask.GetPpInstructionArgumentDatas(InstTmpl.InstructionArguments, InstDec, 256, false, out ErrIndex, out ErrParameter);

            if (PpInstructionArgumentDatas == null && ErrParameter != null)
            {
                ErrorMessage[1] = ProcessPac.Properties.Resources.MSG_AndInstruction + " " + InstDec.Name + " ";
                ErrorMessage[2] = ProcessPac.Properties.Resources.MSG_HasArgumentNameMissMatch + ". Index: " + ErrIndex + ", Name: " + ErrParameter.Name;
                ErrorMessage[3] = ProcessPac.Properties.Resources.MSG_ImportNewInstructionDescriptionToCorrectTheProblem;
                Helper.OutputLog(LogMessageSeverity.Warning, "", ErrorMessage[0] + ErrorMessage[1] + ErrorMessage[2] + " " + ErrorMessage[3]);
            }
            return PpInstructionArgumentDatas;
        }

        /// <summary>
        /// Only arguments marked Modified whose parameter name exists in the template are written.
        /// For the switch type, compared case-insensitively, only Enabled is copied. For other
        /// types the value is copied and the argument is enabled when the value is non-empty; an
        /// empty value leaves Enabled unchanged.
        /// </summary>
        public static void UpdateRsInstructionTemplate(RsInstructionTemplate Template, PpInstructionArgumentData[] ArgumentDatas)
        {
            for (int i = 0; i < ArgumentDatas.Length; i++)
            {
                PpInstructionArgumentData Arg = ArgumentDatas[i];

                // Check if the RsInstructionArgument is modified
                if (Arg.Modified && Template.InstructionArguments.Contains(Arg.ParameterName))
                {
                    RsInstructionArgument InstrArg = Template.InstructionArguments[Arg.ParameterName];

                    if (Arg.DataType.ToLower() == "switch")
                    {
                        InstrArg.Enabled = Arg.Enabled;
                    }
                    else
                    {
                        InstrArg.Value = Arg.Value;
                        if (Arg.Value.Length > 0)
                        {
                            InstrArg.Enabled = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Writes Private = 1 only when the definition is not already private; does nothing when
        /// the definition is not found.
        /// </summary>
        private void pvSetRsProcessDefinitionToPrivate(RsTask Task, String DefinitionName)
        {
            LgTask lgTask = new LgTask(Task);
            RsProcessDefinition RsProcDef = lgTask.FindProcessDefinition(DefinitionName);
            if (RsProcDef == null)
            {
                return;
            }


            if (ObjAttributes.RsProcessDefinitionIsPrivate(RsProcDef) == false)
            {
                ObjAttributes.WriteInt(RsProcDef, ObjAttributes.cKeyPrivate, 1);
            }
        }


        /// <summary>
        /// ErrorMessage[0] names the definition and template. The active motion type is forced from
        /// the common template data, then each existing Linear, Joint and Circular instruction
        /// template has its move instruction imported if missing and is validated; the first
        /// failure returns false.
        /// </summary>
        private bool pvValidateInstructionArguments(RsTask Task, String DefinitionName, String TemplateName, bool SetToPrivate)
        {
            ErrorMessage[0] = "Application template: " + DefinitionName + TemplateName + " ";

            LgTask lgTask = new LgTask(Task);
            RsProcessDefinition RsProcDef = lgTask.FindProcessDefinition(DefinitionName);
            if (RsProcDef == null)
            {
                ErrorMessage[1] = "Process definition NOT present in the Station";
                return false;
            }


            RsProcessTemplate RsProcTmpl = LgTask.GetRsProcessTemplate(RsProcDef, TemplateName);
            if (RsProcTmpl == null)
            {
                ErrorMessage[1] = "Process template NOT present in the Station";
                return false;
            }

            // The common data is looked up by the process template's name and drives both the
            // motion type and the argument overrides in pvValidateInstructionTemplate.
            PpRsProcessTemplateCommonData CommonTemplateData = this.ArcProcessProperties.GetCommonProcessTemplateData(RsProcTmpl.Name);

            RsProcTmpl.ActiveMotionType = CommonTemplateData.ActiveMotionType;

            RsInstructionTemplate InstTmplAir = RsProcTmpl.GetTemplate(MotionType.Linear);
            if (InstTmplAir != null)
            {
                lgTask.ImportMoveInstructionIfNotPresent(InstTmplAir.Name, false);

                // Check Air template if invalide base don CommonTemplateData values
                if (pvValidateInstructionTemplate(Task, InstTmplAir, CommonTemplateData) == false)
                {
                    return false;
                }
            }

            RsInstructionTemplate InstTmplService = RsProcTmpl.GetTemplate(MotionType.Joint);
            if (InstTmplService != null)
            {
                lgTask.ImportMoveInstructionIfNotPresent(InstTmplService.Name, false);

                // Check Service template if invalide base don CommonTemplateData values
                if (pvValidateInstructionTemplate(Task, InstTmplService, CommonTemplateData) == false)
                {
                    return false;
                }
            }

            RsInstructionTemplate InstTmplStart = RsProcTmpl.GetTemplate(MotionType.Circular);

            if (InstTmplStart != null)
            {
                lgTask.ImportMoveInstructionIfNotPresent(InstTmplStart.Name, false);
                // Check start template if invalide base don CommonTemplateData values
                if (pvValidateInstructionTemplate(Task, InstTmplStart, CommonTemplateData) == false)
                {
                    return false;
                }
            }

            // Written only after all three instruction templates pass.
            ObjAttributes.WriteBool(RsProcTmpl, cKeyInstArgVerified, true);

            // On success the Private attribute is set to 1 when requested and removed otherwise,
            // so a validated Air definition ends up without it.
            if (SetToPrivate)
            {
                ObjAttributes.WriteInt(RsProcDef, ObjAttributes.cKeyPrivate, 1);
            }
            else
            {
                ObjAttributes.Remove(RsProcDef, ObjAttributes.cKeyPrivate);
            }
            return true;
        }

        /// <summary>
        /// Works through each argument in three steps. First, older properties assign generic data.
        /// Next, common template values override. Last, modifiable and enabled arguments must name
        /// existing data, with empty ones filled and missing ones created. Changes go to both
        /// argData and the template's argument. The first failure returns false with
        /// ErrorMessage[1] set.
        /// </summary>
        private bool pvValidateInstructionTemplate(RsTask Task, RsInstructionTemplate instTempl, PpRsProcessTemplateCommonData commonTemplateData)
        {
            LgTask lgTask = new LgTask(Task);
            RsMoveInstructionDescription moveInstructionDescription = lgTask.GetRsMoveInstructionDescription(instTempl.Name);

            if (moveInstructionDescription == null)
            {
                ErrorMessage[1] = ProcessPac.Properties.Resources.Instruction + ": " + instTempl.Name;
                ErrorMessage[2] = ProcessPac.Properties.Resources.MSG_NotPresentInTheStation;
                return false;
            }

            //Check object Instruction template
            PpInstructionArgumentData[] PpInstructionArgumentDatas = this.GetPpInstructionArgumentDatas(instTempl, moveInstructionDescription);
            if (PpInstructionArgumentDatas == null)
            {
                return false;
            }

            // One helper serves every argument that needs station data created.
            CreateGenericData createGenericData = new CreateGenericData(lgTask.Task);

            // Now check if templat has common values
            for (int tt = 0; tt < PpInstructionArgumentDatas.Length; tt++)
            {
                PpInstructionArgumentData argData = PpInstructionArgumentDatas[tt];

                // Applies only to properties saved with a version below 5.11. A stored 5.1 takes
                // this branch, while 5.11 or higher skips it. The first generic data description
                // of the argument's type becomes its value, and an optional argument is enabled.
                if (this.ArcProcessProperties.VersionAsDouble < 5.11 &&
                    argData.ModifyEnabled == true &&
                    this.ArcProcessProperties.GenericDataDescriptions.ContainsDataType(argData.DataType) == true)
                {
                    PpGenericDataDescription GenDataDescr = this.ArcProcessProperties.GenericDataDescriptions.CopyFirstGenericDataByDataType(argData.DataType);

                    if (argData.Optional)
                    {
                        instTempl.InstructionArguments[argData.ArgumentIndex].Enabled = true;
                        argData.Enabled = true;
                    }

                    argData.Value = GenDataDescr.DataName;
                    instTempl.InstructionArguments[argData.ArgumentIndex].Value = GenDataDescr.DataName;
                }

                // Use the value from Common to update the instruction template and PpInstructionArgumentData
                if (commonTemplateData.ContainsInsructionArgument(instTempl.InstructionArguments[argData.ArgumentIndex].Name))
                {

                    // The common value overrides anything set above. For switch arguments only the
                    // enabling of optional ones takes effect, because a switch carries no value.
                    PpCommonInstructionArgument arg = commonTemplateData.GetInstructionArgument(instTempl.InstructionArguments[argData.ArgumentIndex].Name);

                    if (argData.Optional)
                    {
                        instTempl.InstructionArguments[argData.ArgumentIndex].Enabled = true;
                        argData.Enabled = true;
                    }

                    if (argData.DataType.ToLower() != "switch")
                    {
                        argData.Value = arg.Value;
                        instTempl.InstructionArguments[argData.ArgumentIndex].Value = arg.Value;
                    }


                }

                // These comparisons are case-sensitive, unlike the ToLower check for switch above.
                if (argData.ModifyEnabled == true &&
                    argData.Enabled == true &&
                    argData.DataType != "switch" &&
                    argData.DataType != "tooldata")
                {
                    // Empty values of types other than num and string are resolved in order:
                    // existing station data of that type, then the process's own generic data
                    // descriptions, then default RAPID data created in the station. The second and
                    // third apply only to referenced data. If all fail, the method fails.
                    if (argData.Value.Length == 0 && argData.BaseDataType != "num" && argData.BaseDataType != "string")
                    {

                        // An empty result means no data of that type was found.
                        string DataName = lgTask.FindFirstDataByTypeName(argData.DataType, true, argData.IsDataReferenced);

                        if (DataName != string.Empty)
                        {
                            instTempl.InstructionArguments[argData.ArgumentIndex].Value = DataName;
                        }
                        else if (argData.IsDataReferenced && this.ArcProcessProperties.GenericDataDescriptions.ContainsDataType(argData.DataType))
                        {  // Data is used in the instruction template and not originally installed with the process, take first valid
                            // Only the template argument gets the name here, and nothing is
                            // created in the station.
                            PpGenericDataDescription genData = this.ArcProcessProperties.GenericDataDescriptions.CopyFirstGenericDataByDataType(argData.DataType);
                            instTempl.InstructionArguments[argData.ArgumentIndex].Value = genData.DataName;
                        }
                        else if (argData.IsDataReferenced && ProcessPac.ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.ContainsDataType(argData.DataType))
                        { //Check default data, and copy to the RsStation

                            PpGenericDataDescription genData = ProcessPac.ppSupport.AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType(argData.DataType);

                            // The default data must be created in the station before its name is
                            // used; a failed creation fails the whole validation.
                            if (createGenericData.CreateNew(genData, false))
                            {
                                instTempl.InstructionArguments[argData.ArgumentIndex].Value = genData.DataName;
                            }
                            else
                            {
                                ErrorMessage[1] = ProcessPac.Properties.Resources.ERRORMSG_MissingDataType + ": " + argData.DataType;
                                return false;
                            }
                        }
                        else
                        { //Fail
                            ErrorMessage[1] = ProcessPac.Properties.Resources.ERRORMSG_VCIsMissingDataOfType + ": " + argData.DataType;
                            return false;
                        }
                    }
                    else if (argData.IsDataReferenced)
                    {
                        // For referenced data, a num argument may hold a literal number. Any other
                        // value must name existing data, or default data of that name is created,
                        // and failure to create it fails the validation.
                        if (argData.BaseDataType == "num")
                        {
                            if (Helper.IsRapidNumValue(argData.Value) == false &&
                                lgTask.IsGenericDataPresent(argData.DataType, argData.Value, true, true) == false &&
                                (createGenericData.CreateNewDefaultData(argData.DataType, argData.Value) == false))
                            {
                                ErrorMessage[1] = ProcessPac.Properties.Resources.MSG_FailedToCreate + ": " + argData.DataType + " " + argData.Value;
                                return false;
                            }
                        }
                        else if (lgTask.IsGenericDataPresent(argData.DataType, argData.Value, true, true) == false &&
                            (createGenericData.CreateNewDefaultData(argData.DataType, argData.Value) == false))
                        {
                            ErrorMessage[1] = "Failed to create: " + argData.DataType + " " + argData.Value;
                            return false;
                        }
                    }
                    else if (argData.BaseDataType == "num")
                    {
                        if (Helper.IsRapidNumValue(argData.Value) == false &&
                            lgTask.IsGenericDataPresent(argData.DataType, argData.Value, true, false) == false)
                        {
                            ErrorMessage[1] = argData.DataType + " " + argData.Value + " " + ProcessPac.Properties.Resources.MSG_NotDeclaredInTheVC;
                            return false;
                        }
                    }
                    else if (lgTask.IsGenericDataPresent(argData.DataType, argData.Value, true, false) == false)
                    {
                        ErrorMessage[1] = argData.DataType + " " + argData.Value + " " + ProcessPac.Properties.Resources.MSG_NotDeclaredInTheVC;
                        return false;
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Returns false for tooldata, wobjdata, jointtarget and robtarget and true for every other
        /// type name, compared case-sensitively.
        /// </summary>
        private bool IsGenericData(string DataType)
        {
            if (DataType == "tooldata" ||
                DataType == "wobjdata" ||
                DataType == "jointtarget" ||
                DataType == "robtarget")
            {
                return false;
            }
            return true;
        }
    }
}
