// Stand-in for the host's import of instruction descriptions and process definitions into a task.
// The stand-in's file format (its own, plain XML):
//   <ProcessDefinitions>
//     <MoveInstructionDescription name="MoveL" motionType="Linear" informationText="...">
//       <InstructionParameterGroups>
//         <Group optional="true"><Parameter name="V" dataType="num"/><Parameter name="T" dataType="num"/></Group>
//         <Group><Parameter name="ToPoint" dataType="robtarget" pointType="ToPoint"/></Group>   (also accessMode, dimensions, syncReferencedData)
//       </InstructionParameterGroups>
//     </MoveInstructionDescription>
//     <ActionInstructionDescription name="..." informationText="..."> groups as above,
//       <InstructionTemplate name="Default"><Argument name="..." value="..." enabled="true"/></InstructionTemplate>
//     </ActionInstructionDescription>
//     <ProcessDefinition name="Move" linear="MoveL" joint="MoveJ" circular="MoveC">
//       <ProcessTemplate name="Default" activeMotionType="Linear">
//         <InstructionTemplate motionType="Linear" name="MoveL"> arguments as above </InstructionTemplate>
//       </ProcessTemplate>
//     </ProcessDefinition>
//   </ProcessDefinitions>
// What is imported replaces what the task had of the same name.
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ABB.Robotics.RobotStudio.Stations
{
    internal static class ProcessDefinitionDocument
    {
        private const string MoveParams =
            "<Group optional='true'><Parameter name='Conc' dataType='switch'/></Group>" +
            "<Group><Parameter name='ToPoint' dataType='robtarget' pointType='ToPoint'/></Group>" +
            "<Group optional='true'><Parameter name='ID' dataType='identno'/></Group>" +
            "<Group><Parameter name='Speed' dataType='speeddata'/></Group>" +
            "<Group optional='true'><Parameter name='V' dataType='num'/><Parameter name='T' dataType='num'/></Group>" +
            "<Group><Parameter name='Zone' dataType='zonedata'/></Group>" +
            "<Group optional='true'><Parameter name='Z' dataType='num'/></Group>" +
            "<Group optional='true'><Parameter name='Inpos' dataType='stoppointdata'/></Group>" +
            "<Group><Parameter name='Tool' dataType='tooldata' accessMode='Persistent'/></Group>" +
            "<Group optional='true'><Parameter name='WObj' dataType='wobjdata' accessMode='Persistent'/></Group>";

        private const string JointParams =
            "<Group optional='true'><Parameter name='Conc' dataType='switch'/></Group>" +
            "<Group><Parameter name='ToJointPos' dataType='jointtarget' pointType='ToJointPos'/></Group>" +
            "<Group optional='true'><Parameter name='ID' dataType='identno'/></Group>" +
            "<Group><Parameter name='Speed' dataType='speeddata'/></Group>" +
            "<Group optional='true'><Parameter name='T' dataType='num'/></Group>" +
            "<Group><Parameter name='Zone' dataType='zonedata'/></Group>" +
            "<Group optional='true'><Parameter name='Inpos' dataType='stoppointdata'/></Group>";

        private const string Defaults = "<Argument name='Speed' value='v1000'/><Argument name='Zone' value='z50'/>" +
            "<Argument name='Tool' value='tool0'/><Argument name='WObj' value='wobj0' enabled='true'/>";

        private static string Action(string name, string parameters, string arguments)
        {
            return "<ActionInstructionDescription name='" + name + "'><InstructionParameterGroups>" + parameters +
                "</InstructionParameterGroups><InstructionTemplate name='Default'>" + arguments + "</InstructionTemplate></ActionInstructionDescription>";
        }

        /// <summary>What every task has: the plain move instructions, the Move/MoveAbs/MoveExt processes and a few action instructions.</summary>
        public static readonly string BuiltIn = "<ProcessDefinitions>" +
            "<MoveInstructionDescription name='MoveL' motionType='Linear'><InstructionParameterGroups>" + MoveParams + "</InstructionParameterGroups></MoveInstructionDescription>" +
            "<MoveInstructionDescription name='MoveJ' motionType='Joint'><InstructionParameterGroups>" + MoveParams + "</InstructionParameterGroups></MoveInstructionDescription>" +
            "<MoveInstructionDescription name='MoveC' motionType='Circular'><InstructionParameterGroups>" +
                MoveParams.Replace("<Group><Parameter name='ToPoint'", "<Group><Parameter name='CirPoint' dataType='robtarget' pointType='CirPoint'/></Group><Group><Parameter name='ToPoint'") +
                "</InstructionParameterGroups></MoveInstructionDescription>" +
            "<MoveInstructionDescription name='MoveAbsJ' motionType='Joint'><InstructionParameterGroups>" + JointParams +
                "<Group><Parameter name='Tool' dataType='tooldata' accessMode='Persistent'/></Group>" +
                "<Group optional='true'><Parameter name='WObj' dataType='wobjdata' accessMode='Persistent'/></Group>" +
                "</InstructionParameterGroups></MoveInstructionDescription>" +
            "<MoveInstructionDescription name='MoveExtJ' motionType='Joint'><InstructionParameterGroups>" + JointParams + "</InstructionParameterGroups></MoveInstructionDescription>" +
            Action("ActUnit", "<Group><Parameter name='MechUnit' dataType='mecunit' syncReferencedData='false'/></Group>", "") +
            Action("DeactUnit", "<Group><Parameter name='MechUnit' dataType='mecunit' syncReferencedData='false'/></Group>", "") +
            Action("SyncMoveOn", "<Group><Parameter name='SyncID' dataType='syncident' syncReferencedData='true'/></Group><Group><Parameter name='TaskList' dataType='tasks' syncReferencedData='true'/></Group>", "") +
            Action("SyncMoveOff", "<Group><Parameter name='SyncID' dataType='syncident' syncReferencedData='true'/></Group>", "") +
            Action("WaitSyncTask", "<Group><Parameter name='SyncID' dataType='syncident' syncReferencedData='true'/></Group><Group><Parameter name='TaskList' dataType='tasks' syncReferencedData='true'/></Group>", "") +
            Action("WaitTime", "<Group><Parameter name='Time' dataType='num'/></Group>", "<Argument name='Time' value='1'/>") +
            "<ProcessDefinition name='Move' linear='MoveL' joint='MoveJ' circular='MoveC'><ProcessTemplate name='Default' activeMotionType='Linear'>" +
                "<InstructionTemplate motionType='Linear' name='MoveL'>" + Defaults + "</InstructionTemplate>" +
                "<InstructionTemplate motionType='Joint' name='MoveJ'>" + Defaults + "</InstructionTemplate>" +
                "<InstructionTemplate motionType='Circular' name='MoveC'>" + Defaults + "</InstructionTemplate>" +
            "</ProcessTemplate></ProcessDefinition>" +
            "<ProcessDefinition name='MoveAbs' joint='MoveAbsJ'><ProcessTemplate name='Default' activeMotionType='Jointtarget'>" +
                "<InstructionTemplate motionType='Jointtarget' name='MoveAbsJ'>" + Defaults + "</InstructionTemplate>" +
                "<InstructionTemplate motionType='Joint' name='MoveAbsJ'>" + Defaults + "</InstructionTemplate></ProcessTemplate></ProcessDefinition>" +
            "<ProcessDefinition name='MoveExt' joint='MoveExtJ'><ProcessTemplate name='Default' activeMotionType='Jointtarget'>" +
                "<InstructionTemplate motionType='Jointtarget' name='MoveExtJ'><Argument name='Speed' value='v1000'/><Argument name='Zone' value='z50'/></InstructionTemplate>" +
                "<InstructionTemplate motionType='Joint' name='MoveExtJ'><Argument name='Speed' value='v1000'/><Argument name='Zone' value='z50'/></InstructionTemplate>" +
            "</ProcessTemplate></ProcessDefinition>" +
            "</ProcessDefinitions>";

        public static void Import(RsTask task, XmlReader reader)
        {
            XElement root = XElement.Load(reader);
            foreach (XElement e in root.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "MoveInstructionDescription":
                        pvReplace(task.InstructionDescriptions, pvReadGroups(new RsMoveInstructionDescription(pvAttr(e, "name"),
                            pvEnum(e, "motionType", MotionType.Linear)), e));
                        break;
                    case "ActionInstructionDescription":
                        RsActionInstructionDescription action = pvReadGroups(new RsActionInstructionDescription(pvAttr(e, "name")), e);
                        foreach (XElement t in e.Elements("InstructionTemplate"))
                            action.InstructionTemplates.Add(pvReadTemplate(t, action));
                        pvReplace(task.InstructionDescriptions, action);
                        break;
                    case "ProcessDefinition":
                        RsProcessDefinition definition = new RsProcessDefinition(pvAttr(e, "linear"), pvAttr(e, "joint"), pvAttr(e, "circular"));
                        definition.Name = pvAttr(e, "name");
                        foreach (XElement p in e.Elements("ProcessTemplate"))
                        {
                            RsProcessTemplate template = new RsProcessTemplate(null, null, null) { Name = pvAttr(p, "name") };
                            foreach (XElement t in p.Elements("InstructionTemplate"))
                                template.SetTemplate(pvEnum(t, "motionType", MotionType.Linear),
                                    pvReadTemplate(t, task.InstructionDescriptions[pvAttr(t, "name")]));
                            template.ActiveMotionType = pvEnum(p, "activeMotionType", MotionType.Linear);
                            definition.ProcessTemplates.Add(template);
                        }
                        pvReplace(task.ProcessDefinitions, definition);
                        break;
                }
            }
        }

        private static void pvReplace<T>(ProjectObjectCollection<T> collection, T item) where T : ProjectObject
        {
            T old = collection[item.Name];
            if (old != null)
                collection.Remove(old);
            collection.Add(item);
        }

        private static T pvReadGroups<T>(T description, XElement e) where T : RsInstructionDescription
        {
            description.InformationText = pvAttr(e, "informationText");
            XElement groups = e.Element("InstructionParameterGroups");
            if (groups == null)
                return description;
            foreach (XElement g in groups.Elements("Group"))
            {
                bool optional = pvAttr(g, "optional") == "true";
                RsInstructionParameterGroup group = new RsInstructionParameterGroup(optional);
                foreach (XElement p in g.Elements("Parameter"))
                {
                    string dataType = pvAttr(p, "dataType");
                    string sync = pvAttr(p, "syncReferencedData");
                    group.InstructionParameters.Add(new RsInstructionParameter(pvAttr(p, "name"), dataType)
                    {
                        Optional = optional,
                        AccessMode = pvEnum(p, "accessMode", ParameterAccessMode.Input),
                        PointType = pvEnum(p, "pointType", RsPointType.NotApplicable),
                        Dimensions = int.TryParse(pvAttr(p, "dimensions"), out int d) ? d : 0,
                        SyncReferencedData = sync.Length > 0 ? sync == "true"
                            : dataType == "robtarget" || dataType == "jointtarget" || dataType == "tooldata" || dataType == "wobjdata"
                    });
                }
                description.InstructionParameterGroups.Add(group);
            }
            return description;
        }

        /// <summary>A template with one argument per parameter of the description (as listed when the description is unknown).</summary>
        private static RsInstructionTemplate pvReadTemplate(XElement t, RsInstructionDescription description)
        {
            RsInstructionTemplate template = new RsInstructionTemplate { Name = pvAttr(t, "name") };
            var listed = t.Elements("Argument").Select(a => new RsInstructionArgument(pvAttr(a, "name"), pvAttr(a, "value"))
            {
                Enabled = pvAttr(a, "enabled") != "false"
            }).ToList();
            if (description == null)
            {
                listed.ForEach(template.InstructionArguments.Add);
                return template;
            }
            foreach (RsInstructionParameter p in description.AllParameters)
            {
                XElement given = t.Elements("Argument").FirstOrDefault(a => RsRapid.SameName(pvAttr(a, "name"), p.Name));
                template.InstructionArguments.Add(new RsInstructionArgument(p.Name, given == null ? string.Empty : pvAttr(given, "value"))
                {
                    Enabled = given == null ? !p.Optional : pvAttr(given, "enabled") != "false",
                    Parameter = p
                });
            }
            return template;
        }

        private static string pvAttr(XElement e, string name)
        {
            return (string)e.Attribute(name) ?? string.Empty;
        }

        private static T pvEnum<T>(XElement e, string name, T fallback) where T : struct
        {
            T value;
            return Enum.TryParse(pvAttr(e, name), true, out value) ? value : fallback;
        }
    }
}
