/*
 * Holds the settings of an arc process template as public fields that XmlSerializer reads and
 * writes, and loads them from an XML file. Loading first passes the file to
 * ThisIsArcProcessPropertiesFile, which can rewrite legacy generic-data tag names in place and
 * reports whether the second line opens an ArcProcessProperties element. Only after that check is
 * the file deserialized and its fields copied onto the new instance. The six CommonInstructionData
 * entries can be looked up by instruction type number or by template name, with Air as the
 * fallback. CreateGenericDataInList creates data in a task from each stored generic data
 * description.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;
using ProcessPac.TaskData;
using ProcessPac.GenericData;
using ProcessPac.ObjectLogic;

namespace ProcessPac.InstTemplates
{
    public class ArcProcessProperties
    {
        public string Name = string.Empty;
        public string Description = string.Empty;
        /// <summary>
        /// Default version text for new instances; a loaded file overwrites it, and VersionAsDouble
        /// parses it.
        /// </summary>
        public string Version = "5.61";
        
        public string ProcessDefinitionDocumentName = "ProcessDefinitions_Move";
        public string DirectoryNameRobotStudioProcessDefinition = string.Empty;
        public ArcProcessParameters ProcessParameters = new ArcProcessParameters();
        
        public ArcProcessCommonData CommonInstructionData = new ArcProcessCommonData();
        public PpGenericDataDescriptions GenericDataDescriptions = new PpGenericDataDescriptions(new PpGenericDataDescriptionList());
        public PpActionInstructions ActionInstructionsBefore = new PpActionInstructions();
        public PpActionInstructions ActionInstructionsAfter = new PpActionInstructions();
        /// <summary>
        /// Has no initializer, so it stays null unless a loaded file supplies it.
        /// </summary>
        public ArcVirtualArcCaseFile VirtualArcCaseFile;
        
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to build the object it deserializes
        /// into.
        /// </summary>
        public ArcProcessProperties()
        {
        }

        /// <summary>
        /// Stores the arguments as they are, with no null checks; all other fields keep their
        /// initializers.
        /// </summary>
        public ArcProcessProperties(string Name, string Description, 
            PpGenericDataDescriptions GenericDataDescriptions,
            PpActionInstructions ActionInstructionsBefore, 
            PpActionInstructions ActionInstructionsAfter)
        {
            this.Name = Name;
            this.Description = Description;
            this.GenericDataDescriptions = GenericDataDescriptions;
            this.ActionInstructionsBefore = ActionInstructionsBefore;
            this.ActionInstructionsAfter = ActionInstructionsAfter;

        }

        /// <summary>
        /// A constructor cannot replace this, so the file is deserialized into a separate instance
        /// and each field is copied across. When the format check fails or reading throws, the
        /// error is logged and the instance keeps its field initializers.
        /// </summary>
        public ArcProcessProperties(string FileName)
        {
            // The check must run before deserializing, because it can rewrite the file's legacy
            // tags so the serializer sees the current element names.
            if (ThisIsArcProcessPropertiesFile(FileName))
            {
                System.IO.TextReader tr = null;
                try
                {
                    tr = new System.IO.StreamReader(FileName);
                    System.Xml.XmlTextReader xtr = new System.Xml.XmlTextReader(tr);
                    // With no resolver, external entities or DTDs named in the file are not
                    // fetched.
                    xtr.XmlResolver = null;

                    XmlSerializer serializer = new XmlSerializer(typeof(ArcProcessProperties));
                    ArcProcessProperties src = (ArcProcessProperties)serializer.Deserialize(xtr);
                    // Closed here on success; the catch closes it when any step above throws.
                    tr.Close();

                    Name = src.Name;
                    Description = src.Description;
                    Version = src.Version;
                    ProcessDefinitionDocumentName = src.ProcessDefinitionDocumentName;
                    DirectoryNameRobotStudioProcessDefinition = src.DirectoryNameRobotStudioProcessDefinition;
                    ProcessParameters = src.ProcessParameters;

                    CommonInstructionData = src.CommonInstructionData;
                    GenericDataDescriptions = src.GenericDataDescriptions;
                    ActionInstructionsBefore = src.ActionInstructionsBefore;
                    ActionInstructionsAfter = src.ActionInstructionsAfter;
                    VirtualArcCaseFile = src.VirtualArcCaseFile;
                }
                catch (Exception ex)
                {
                    if (tr != null) { tr.Close(); }
                    Helper.OutputLog(Properties.Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM, ex);
                }
            }
            else
            {
                Helper.OutputLog(LogMessageSeverity.Error, 
                    Properties.Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM, 
                    Properties.Resources.OUTPUT_ThisIsNotAProcessTemplateFile);
            }
        }

        /// <summary>
        /// Parses Version with the invariant culture, so "5.61" reads as 5.61 whatever the
        /// machine's decimal separator is; null or non-numeric text yields 5.1 instead of throwing.
        /// </summary>
        public double VersionAsDouble
        {
            get
            {
                double theVersion = 5.1;
                try
                {
                    theVersion = double.Parse(Version, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    theVersion = 5.1;
                }
                return theVersion;
            }
        }

        /// <summary>
        /// Checks if the specified file is an ArcProcessProperties file format, ie. it's a .xml file
        /// that was created with this tool.
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public bool ThisIsArcProcessPropertiesFile(string FileName)
        {
            // Becomes true only if the second line read contains "<ArcProcessProperties"; a file
            // whose root element starts on another line is reported as not a template.
            bool doConversion = false;

            // Fix format difference between old and new files
            bool expandList = false;
            // Collects every line read, with legacy tags replaced, for the rewrite below.
            System.Collections.ArrayList sr = new System.Collections.ArrayList();

            try
            {
                System.IO.StreamReader aReader;
                int i;
                using (aReader = new System.IO.StreamReader(FileName))
                {
                    i = 0;
                    string aLine;
                    while ((aLine = aReader.ReadLine()) != null)
                    {
                        // The counter is 1-based, so i == 2 means the second line of the file.
                        i++;
                        if (aLine.Contains("<ArcProcessProperties") && i == 2)
                        {
                            doConversion = true;
                        }
                        // A line holding a legacy tag is replaced whole by the matching new tag at
                        // a fixed indentation; only one replacement applies per line because of
                        // the else-if chain.
                        if (aLine.Contains("<GenericRapidDatas>"))
                        {
                            sr.Add("  <GenericDataDescriptions>");
                            expandList = true;
                        }
                        else if (aLine.Contains("</GenericRapidDatas>"))
                        {
                            sr.Add("  </GenericDataDescriptions>");
                            expandList = true;
                        }
                        else if (aLine.Contains("<PpGenericData>"))
                        {
                            sr.Add("      <PpGenericDataDescription>");
                            expandList = true;
                        }
                        else if (aLine.Contains("</PpGenericData>"))
                        {
                            sr.Add("      </PpGenericDataDescription>");
                            expandList = true;
                        }
                        else
                        {
                            sr.Add(aLine);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Read errors are logged rather than thrown, and the method goes on to the rewrite
                // step.
                Helper.OutputLog(Properties.Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM, ex);
            }

            // The file is deleted and rewritten only when at least one legacy tag was found;
            // otherwise it is left as it was.
            if (expandList)
            {
                // Each stored line is written followed by a carriage return and line feed.
                char ch1 = (char)13;
                char ch2 = (char)10;
                try
                {
                    Helper.DeleteFile(FileName);
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(FileName, false))
                    {
                        for (int j = 0; j < sr.Count; j++)
                        {
                            string NextLine = (string)sr[j] + ch1.ToString() + ch2.ToString();
                            sw.Write(NextLine);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Helper.OutputLog(Properties.Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM, ex);
                    // If the rewrite fails the file is reported as not a template, so the
                    // constructor logs that message instead of deserializing.
                    doConversion = false;
                }
            }
            return doConversion;
        }
     
        /// <summary>
        /// Maps an InstructionTypes value to one of the six common data entries; any number not
        /// listed falls back to Air.
        /// </summary>
        public PpRsProcessTemplateCommonData GetCommonProcessTemplateData(int InstructionType)
        {
            switch (InstructionType)
            {
                case (int)InstructionTypes.ARCMO_0_AIR:
                    return CommonInstructionData.Air;
                case (int)InstructionTypes.ARCMO_1_Approach:
                    return CommonInstructionData.Approach;
                case (int)InstructionTypes.ARCMO_2_PROC_START:
                    return CommonInstructionData.Start;
                case (int)InstructionTypes.ARCMO_3_PROC_VIA:
                    return CommonInstructionData.Via;
                case (int)InstructionTypes.ARCMO_4_PROC_END:
                    return CommonInstructionData.End;
                case (int)InstructionTypes.ARCMO_5_DEPART:
                    return CommonInstructionData.Depart;
                default:
                    return CommonInstructionData.Air;
            }
        }

        /// <summary>
        /// Same mapping keyed by the template names that Definition assigns per instruction type,
        /// e.g. "_ProcVia" gives Via; an unknown or null name falls back to Air.
        /// </summary>
        public PpRsProcessTemplateCommonData GetCommonProcessTemplateData(string TemplateName)
        {
            switch (TemplateName)
            {
                case "_Air":
                    return CommonInstructionData.Air;
                case "_Approach":
                    return CommonInstructionData.Approach;
                case "_ProcStart":
                    return CommonInstructionData.Start;
                case "_ProcVia":
                    return CommonInstructionData.Via;
                case "_ProcEnd":
                    return CommonInstructionData.End;
                case "_Depart":
                    return CommonInstructionData.Depart;
                default:
                    return CommonInstructionData.Air;
            }
        }


        /// <summary>
        /// Saves all GenericDataDescription objects to the GenericDataDescriptions section in 
        /// the ARCPROCESSPROPERTIES file.
        /// </summary>
        /// <param name="Task"></param>
        public void CreateGenericDataInList(RsTask Task)
        {
            // One creator bound to the task is reused for every description.
            CreateGenericData c = new CreateGenericData(Task);
            for (int i = 0; i < GenericDataDescriptions.List.Count; i++)
            {
                // Each description is handled on its own; a false result is only logged at debug
                // level and the loop moves on to the next one.
                bool Created = c.CreateNew(GenericDataDescriptions.List[i], false);
                if (!Created)
                {
                    Helper.OutputLogDebug("Processes", 
                        "CreateGenericDataInList: " + GenericDataDescriptions.List[i].DataName + 
                        " not created");
                }

            }
        }

    }
}
