/*
 * Loads and saves a path description as XML through XmlSerializer, and collects the RAPID names
 * that description uses so new names can be generated without clashing. On import,
 * PathTypeXmlReader sits between the file and the serializer and turns numeric PathType text into
 * names. PpPathFile owns the current PpXmlRapidDescription and builds a PpAllRapidNames table from
 * it when RapidNames is first read. That table is cached and never rebuilt, so an Import after the
 * first read of RapidNames leaves it describing the earlier description.
 */
namespace ProcessPac.PathImportExport
{
    /// <summary>
    /// XML text reader that rewrites the text of PathType values from a number to a name. It relies
    /// on the serializer asking for LocalName before it asks for Value, because eleLocalName
    /// remembers only the most recent LocalName query.
    /// </summary>
    public class PathTypeXmlReader : System.Xml.XmlTextReader
    {
        public string eleLocalName = string.Empty;

        public PathTypeXmlReader(string file) : base(file)
        {
            // With a null resolver the reader does not fetch external resources that the document
            // refers to, such as DTDs or external entities.
            XmlResolver = null;
        }

        public override string LocalName
        {
            get
            {
                // Reading LocalName records the name as a side effect, and Value depends on that
                // record.
                eleLocalName = base.LocalName;
                return base.LocalName;
            }
        }

        public override string Value
        {
            get
            {
                // For example, a PathType value of "4" comes back as "ProcessTemplate". Text that
                // does not parse as an integer, such as "Robot", passes through unchanged, so both
                // forms load. Any other integer, such as 0 or 17, matches no case and yields an
                // empty string.
                if (eleLocalName == "PathType" && int.TryParse(base.Value, out var thePathType))
                {
                    string PathType = string.Empty;
                    switch (thePathType)
                    {
                        case 1: PathType = "Robot"; break;
                        case 2: PathType = "Templates"; break;
                        case 3: PathType = "ProcessTemplates"; break;
                        case 4: PathType = "ProcessTemplate"; break;
                        case 5: PathType = "GeometryTemplates"; break;
                        case 6: PathType = "GeometryTemplate";  break;
                        case 7: PathType = "SearchTemplates"; break;
                        case 8: PathType = "SearchTemplate"; break;
                        case 9: PathType = "PartCycles"; break;
                        case 10: PathType = "PartCycle"; break;
                        case 11: PathType = "ProcessPath"; break;
                        case 12: PathType = "ProcessSection"; break;
                        case 13: PathType = "ServiceCycles"; break;
                        case 14: PathType = "ServiceCycle"; break;
                        case 15: PathType = "SetupCycles"; break;
                        case 16: PathType = "SetupCycle"; break;

                    }
                    return PathType;
                }
                return base.Value;
            }
        }

    }
    public class PpPathFile
    {
        public enum eFileType
        {
            Unkown, 
            ProcessSection,
            PathViewSection,
            Path,
            Part,
        }
        public enum eReferenceType
        {
            WorldCoordinateSystem,
            MechanismBase,
            UCS,
            WorkObject,
            RcsFirstProcessStart
        }
        /// <summary>
        /// Returns 0 when no description is held; otherwise returns the description's own FileType.
        /// </summary>
        public int FileType
        {
            get
            {
                if(XmlRapidDescription == null)
                    return 0;
                else
                    return XmlRapidDescription.FileType;
            }
        }
        /// <summary>
        /// Starts as an empty instance, so FileType and RapidNames work before any Import.
        /// </summary>
        public PpXmlRapidDescription XmlRapidDescription = new PpXmlRapidDescription();
        private PpAllRapidNames _RapidNames = null;
        public PpPathFile()
        { }

        public PpPathFile(PpXmlRapidDescription XmlRapidDescription)
        {
            this.XmlRapidDescription = XmlRapidDescription;
        }

        /// <summary>
        /// Any failure while opening or deserializing replaces the description with a fresh empty
        /// one and raises no exception, so an unreadable file looks the same as an empty one to
        /// callers. The finally block closes the XML reader on both success and failure.
        /// </summary>
        public void Import(string FileName)
        {
            System.IO.TextReader Reader = null;
            PathTypeXmlReader Reader1 = null;
            try
            {
                Reader1 = new PathTypeXmlReader(FileName);
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(PpXmlRapidDescription));
                System.Xml.XmlReader xmlReader = Reader1;
                XmlRapidDescription = (PpXmlRapidDescription)ser.Deserialize(xmlReader);
            }
            catch
            {
                XmlRapidDescription = new PpXmlRapidDescription();

                if (Reader != null)
                    Reader.Close();
            }
            finally
            {
                if (Reader1 != null)
                    Reader1.Close();
            }
        }
        /// <summary>
        /// Deletes any existing file first. The StreamWriter is created outside the try block, so
        /// an error opening the file reaches the caller. A serialization error closes the writer
        /// and is logged, not rethrown.
        /// </summary>
        public void Save(string FileName)
        {
            Helper.DeleteFile(FileName);
            System.Xml.Serialization.XmlSerializer Serializer = new System.Xml.Serialization.XmlSerializer(typeof(PpXmlRapidDescription));

            System.IO.TextWriter Writer = new System.IO.StreamWriter(FileName);
            try
            {
                Serializer.Serialize(Writer, XmlRapidDescription);
                Writer.Close();
            }
            catch (System.Exception ex)
            {
                if (Writer != null)
                    Writer.Close();

                Helper.OutputLog(ProcessPac.Properties.Resources.OUTPUT_SavePathFile + ", " , ex);
            }
        }
        public PpAllRapidNames RapidNames
        {
            get
            {
                if (_RapidNames == null)
                    _RapidNames = new PpAllRapidNames(XmlRapidDescription);
                return _RapidNames;
            }
        }

    }
    /// <summary>
    /// Table keyed by every RAPID name found in one description. Each value is the replacement name
    /// assigned through UpdateRapidList, and an empty string means none has been assigned yet.
    /// </summary>
    public class PpAllRapidNames
    {
        private System.Collections.Generic.Dictionary<string, string> _RapidNames;
        /// <summary>
        /// A part description takes precedence: when both PartDescription and PathDescription are
        /// set, only the part's names are added. Generic data names and the target names from
        /// motion instructions in both procedure collections are added after that. Each procedure
        /// element must cast to PpProcedureDescription, and each motion instruction must carry
        /// non-null TargetData, or the constructor throws.
        /// </summary>
        public PpAllRapidNames(PpXmlRapidDescription XmlRapidDescription)
        {
            _RapidNames = new System.Collections.Generic.Dictionary<string, string>();

            //Add part names if it is a part file
            if (XmlRapidDescription.PartDescription != null) //this is a part file
            {
                AddNameToRapidNames(XmlRapidDescription.PartDescription.PartName);
                AddNameToRapidNames(XmlRapidDescription.PartDescription.PathBeforeName);
                AddNameToRapidNames(XmlRapidDescription.PartDescription.PathAfterName);
                if (XmlRapidDescription.PartDescription.PartDataDescription != null)
                {
                    AddNameToRapidNames(XmlRapidDescription.PartDescription.PartDataDescription.DataName);
                }
            }
            else if (XmlRapidDescription.PathDescription != null)
            {
                AddNameToRapidNames(XmlRapidDescription.PathDescription.PathName);
                if (XmlRapidDescription.PathDescription.MenuDataDescription != null)
                {
                    AddNameToRapidNames(XmlRapidDescription.PathDescription.MenuDataDescription.DataName);
                }
            }

            //Add Data Descriptions
            if (XmlRapidDescription.GenericDataDescriptions != null)
            {
                for (int i = 0; i < XmlRapidDescription.GenericDataDescriptions.List.Count; i++)
                {
                    ObjectLogic.PpGenericDataDescription ParamDescription = XmlRapidDescription.GenericDataDescriptions.List[i];
                    AddNameToRapidNames(ParamDescription.DataName);
                }
            }

            //Add PathNames
            if (XmlRapidDescription.ProcedureDescriptions != null)
            {
                foreach (var ProcedureDescription in XmlRapidDescription.ProcedureDescriptions)
                {
                    foreach (PpInstructionDescription InstructionDescription in ((PpProcedureDescription)ProcedureDescription).InstructionList)
                    {
                        if (InstructionDescription.IsMotionInstruction == true)
                        {
                            PpTargetData TargetData = InstructionDescription.TargetData;
                            if (TargetData.ToPoint != null)
                            {
                                AddNameToRapidNames(TargetData.ToPoint.TargetName);
                            }
                            if (TargetData.CircPoint != null)
                            {
                                AddNameToRapidNames(TargetData.CircPoint.TargetName);
                            }
                            if (TargetData.ViaPoint != null)
                            {
                                AddNameToRapidNames(TargetData.ViaPoint.TargetName);
                            }
                            if (TargetData.ToJointPoint != null)
                            {
                                AddNameToRapidNames(TargetData.ToJointPoint.TargetName);
                            }
                            if (TargetData.ViaJointPoint != null)
                            {
                                AddNameToRapidNames(TargetData.ViaJointPoint.TargetName);
                            }
                        }
                    }
                }
            }
            //Add CalledPathNames
            if (XmlRapidDescription.CalledProcedureDescriptionsA != null)
            {
                foreach (var ProcedureDescription in XmlRapidDescription.CalledProcedureDescriptionsA)
                {
                    foreach (PpInstructionDescription InstructionDescription in ((PpProcedureDescription)ProcedureDescription).InstructionList)
                    {
                        if (InstructionDescription.IsMotionInstruction == true)
                        {
                            PpTargetData TargetData = InstructionDescription.TargetData;

                            if (TargetData.ToPoint != null)
                            {
                                AddNameToRapidNames(TargetData.ToPoint.TargetName);
                            }

                            if (TargetData.CircPoint != null)
                            {
                                AddNameToRapidNames(TargetData.CircPoint.TargetName);
                            }

                            if (TargetData.ViaPoint != null)
                            {
                                AddNameToRapidNames(TargetData.ViaPoint.TargetName);
                            }

                            if (TargetData.ToJointPoint != null)
                            {
                                AddNameToRapidNames(TargetData.ToJointPoint.TargetName);
                            }

                            if (TargetData.ViaJointPoint != null)
                            {
                                AddNameToRapidNames(TargetData.ViaJointPoint.TargetName);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Overload for callers that only need the yes-or-no answer and discard the replacement
        /// name.
        /// </summary>
        public bool NameHasBeenDefined(string DescriptionName)
        {
            string NewName = "";
            return NameHasBeenDefined(DescriptionName, out NewName);
        }
        /// <summary>
        /// Returns true only when the name is in the table and already has a non-empty replacement.
        /// NewName receives the stored value even when it is empty, and null when the name is
        /// absent. An empty DescriptionName returns false without a lookup, while a null one throws
        /// from TryGetValue.
        /// </summary>
        public bool NameHasBeenDefined(string DescriptionName, out string NewName)
        {
            if (DescriptionName == "")
            {
                NewName = "";
                return false;
            }

            if(_RapidNames.TryGetValue(DescriptionName, out NewName))
            {
                if (NewName != "") return true;
            }

            return false;
        }
        /// <summary>
        /// Only names collected at construction can be renamed; an unknown DescriptionName is
        /// silently ignored.
        /// </summary>
        public void UpdateRapidList(string DescriptionName, string NewName)
        {
            if(_RapidNames.ContainsKey(DescriptionName))
            {
                _RapidNames[DescriptionName] = NewName;
            }
        }
        
        /// <summary>
        /// True whenever the name was collected, whether or not a replacement has been assigned.
        /// </summary>
        public bool ListContains(string RapdiName)
        {
            return _RapidNames.ContainsKey(RapdiName);
        }

        /// <summary>
        /// Candidate numbering starts one past the task's current target count. For example, with
        /// prefix P and 10 targets, P11 is tried first, then P12 and so on. Each candidate is
        /// checked against the task's RAPID scope and against the names in this file.
        /// </summary>
        public string AutoCreateTargetName(ABB.Robotics.RobotStudio.Stations.RsTask Task)
        {
            ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask(Task);

            string TargetPrefix = LgTask.DefaultTargetPrefix;
            int i = LgTask.Task.Targets.Count;
            i++;
            string TargetName = TargetPrefix + i.ToString();

            while (!LgTask.Task.IsValidRapidNameInTaskScope(TargetName) || ListContains(TargetName))
            {
                i++;
                TargetName = TargetPrefix + i.ToString();
            }

            return TargetName;
        }

        /// <summary>
        /// The do-while runs at least once, so the initial "Default" is never returned and the
        /// first candidate uses the index after the one that Helper.RemoveIndexNumber reports. For
        /// example, if it yields base "wd" and index 3, "wd4" is tried first. Each candidate is
        /// passed through Helper.TrimStringLengthKeepEnd with the task's maximum RAPID name length
        /// before it is checked.
        /// </summary>
        public string AutoCreateRapidDataName(ABB.Robotics.RobotStudio.Stations.RsTask Task, string InitialName)
        {
            ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask(Task);

            int i = 0;
            string RemovedIndexName = Helper.RemoveIndexNumber(InitialName, out i);
            string GenericDataName = "Default";

            int MaxRapidNameLength = LgTask.MaxRapidNameLength;
            do
            {
                i++;
                GenericDataName = Helper.TrimStringLengthKeepEnd(RemovedIndexName + i.ToString(), MaxRapidNameLength, true);
            } while (!LgTask.Task.IsValidRapidNameInTaskScope(GenericDataName) || ListContains(GenericDataName));

            return GenericDataName;
        }


        /// <summary>
        /// Empty names are skipped, and for a duplicate the first entry stays. A null name passes
        /// the empty check and then throws from ContainsKey.
        /// </summary>
        private void AddNameToRapidNames(string RapidName)
        {
            if (RapidName != string.Empty && !_RapidNames.ContainsKey(RapidName))
            {
                _RapidNames.Add(RapidName, string.Empty);
            }
        }
    }
}
