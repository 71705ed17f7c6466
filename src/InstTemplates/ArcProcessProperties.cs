/*
 * Holds the editable properties of an arc process template and turns them into XML in two ways.
 * The first is XmlSerializer, driven by the XmlRoot and XmlElement attributes on the public
 * fields. The second is the hand-built ToXmlString. Field initializers set the version, edit user,
 * edit date and empty child collections on every new object, so both constructors start from those
 * values. Deserialization then overwrites only the elements present in the XML. ToXmlString writes
 * just the first nine elements and leaves out CommonProcessTemplatesData,
 * DAMGenericDataDescriptions, ArcProcessPropertiesExtend and LocationMode.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using ProcessPac.ObjectLogic;

namespace ProcessPac.InstTemplates
{
    [XmlRoot("ArcProcessProperties")]
    public class ArcProcessProperties
    {
        [XmlElement("Name")]
        public string Name;

        [XmlElement("Description")]
        public string Description;

        [XmlElement("VersionAsDouble")]
        public double VersionAsDouble = ppSupport.AppSettings.VersionAsDouble;

        [XmlElement("EditUserName")]
        public string EditUserName = ppSupport.Utility.GetEditUserName();

        [XmlElement("EditDate")]
        public string EditDate = ppSupport.Utility.GetEditDateAsString();

        [XmlElement("ProcessParameters")]
        public ArcProcessParameters ProcessParameters = new ArcProcessParameters();

        [XmlElement("GenericDataDescriptions")]
        public PpGenericDataDescriptions GenericDataDescriptions = new PpGenericDataDescriptions(new PpGenericDataDescriptionList());

        [XmlElement("ActionInstructionsBeforeAir")]
        public PpActionInstructions ActionInstructionsBeforeAir = new PpActionInstructions();

        [XmlElement("ActionInstructionsAfterAir")]
        public PpActionInstructions ActionInstructionsAfterAir = new PpActionInstructions();

        [XmlElement("CommonProcessTemplatesData")]
        public PpRsProcessTemplateCommonDatas CommonProcessTemplatesData = new PpRsProcessTemplateCommonDatas();

        [XmlElement("DAMGenericDataDescriptions")]
        public PpGenericDataDescriptions DAMGenericDataDescriptions = new PpGenericDataDescriptions(new PpGenericDataDescriptionList());

        [XmlElement("ArcProcessPropertiesExtend")]
        public ArcProcessPropertiesExtend ArcProcessPropertiesExtend = new ArcProcessPropertiesExtend();

        /// <summary>
        /// Defaults to the robot location mode; the stored value replaces it when the XML has the
        /// element.
        /// </summary>
        [XmlElement("LocationMode")]
        public int LocationMode = SensorProgramLocationMode.cLocationModeRobot;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; every field comes from its
        /// initializer and is then overwritten by the elements read.
        /// </summary>
        public ArcProcessProperties()
        {

        }

        /// <summary>
        /// Only these five fields are set; all others keep their initializer values, including a
        /// fresh version, user and date.
        /// </summary>
        public ArcProcessProperties(String Name, String Description, PpGenericDataDescriptions GenericDataDescriptions, PpActionInstructions ActionInstructionsBeforeAir, PpActionInstructions ActionInstructionsAfterAir)
        {
            this.Name = Name;
            this.Description = Description;
            this.GenericDataDescriptions = GenericDataDescriptions;
            this.ActionInstructionsBeforeAir = ActionInstructionsBeforeAir;
            this.ActionInstructionsAfterAir = ActionInstructionsAfterAir;
        }

        /// <summary>
        /// Delegates the lookup by process template name to the common data collection; what comes
        /// back for an unknown name depends on that collection.
        /// </summary>
        public PpRsProcessTemplateCommonData GetCommonProcessTemplateData(String ProcTmplName)
        {
            return this.CommonProcessTemplatesData.GetCommonProcessTemplateData(ProcTmplName);
        }

        public String ToXmlString()
        {
            XmlDocument XmlDoc = new XmlDocument();

            // The root is created without a namespace, and the xsi and xsd declarations are added
            // as plain attributes so the result resembles the root XmlSerializer writes.
            XmlElement eArcProcessProperties = XmlDoc.CreateElement(string.Empty, "ArcProcessProperties", string.Empty);
            XmlAttribute attrXmlns = XmlDoc.CreateAttribute("xmlns:xsi");
            XmlAttribute attrXmlns2 = XmlDoc.CreateAttribute("xmlns:xsd");

            attrXmlns.InnerText = "http://www.w3.org/2001/XMLSchema-instance";
            attrXmlns2.InnerText = "http://www.w3.org/2001/XMLSchema";
            eArcProcessProperties.Attributes.Append(attrXmlns);
            eArcProcessProperties.Attributes.Append(attrXmlns2);

            XmlElement eName = XmlDoc.CreateElement("Name");
            // CreateTextNode escapes characters such as < and &, so names and descriptions cannot
            // break the markup.
            XmlText tName = XmlDoc.CreateTextNode(this.Name);

            XmlElement eProcDescr = XmlDoc.CreateElement("Description");
            XmlText tProcDescr = XmlDoc.CreateTextNode(Description);

            XmlElement eVersionAsDouble = XmlDoc.CreateElement("VersionAsDouble");
            // XmlConvert uses the invariant form, so the decimal separator matches the one
            // XmlSerializer writes.
            XmlText tVersionAsDouble = XmlDoc.CreateTextNode(XmlConvert.ToString(this.VersionAsDouble));

            XmlElement eEditUserName = XmlDoc.CreateElement("EditUserName");
            XmlText tEditUserName = XmlDoc.CreateTextNode(this.EditUserName);

            XmlElement eEditDate = XmlDoc.CreateElement("EditDate");
            XmlText tEditDate = XmlDoc.CreateTextNode(this.EditDate);

            XmlElement eProcessParameters = XmlDoc.CreateElement("ProcessParameters");
            // Child objects serialize themselves to strings here; the strings are inserted below
            // as markup, not as text.
            string ProcessParametersXml = this.ProcessParameters.ToXmlString();


            XmlElement eGenericDataDescr = XmlDoc.CreateElement("GenericDataDescriptions");
            string GenericDataDescriptionsXml = GenericDataDescriptions.ToXmlString();

            XmlElement eActionInstructionsBeforeAir = XmlDoc.CreateElement("ActionInstructionsBeforeAir");
            string ActionInstructionsBeforeAirXml = ActionInstructionsBeforeAir.ToXmlString();

            XmlElement eActionInstructionsAfterAir = XmlDoc.CreateElement("ActionInstructionsAfterAir");
            string ActionInstructionsAfterAirXml = ActionInstructionsAfterAir.ToXmlString();

            // The append order fixes the element order in the output: Name, Description,
            // VersionAsDouble, EditUserName, EditDate, then the four child sections.
            eArcProcessProperties.AppendChild(eName);
            eName.AppendChild(tName);

            eArcProcessProperties.AppendChild(eProcDescr);
            eProcDescr.AppendChild(tProcDescr);

            eArcProcessProperties.AppendChild(eVersionAsDouble);
            eVersionAsDouble.AppendChild(tVersionAsDouble);

            eArcProcessProperties.AppendChild(eEditUserName);
            eEditUserName.AppendChild(tEditUserName);

            eArcProcessProperties.AppendChild(eEditDate);
            eEditDate.AppendChild(tEditDate);

            eArcProcessProperties.AppendChild(eProcessParameters);
            // Setting InnerXml parses the child string as markup under the element, so the string
            // must be a well-formed fragment or this line throws.
            eProcessParameters.InnerXml = ProcessParametersXml;

            eArcProcessProperties.AppendChild(eGenericDataDescr);
            eGenericDataDescr.InnerXml = GenericDataDescriptionsXml;

            eArcProcessProperties.AppendChild(eActionInstructionsBeforeAir);
            eActionInstructionsBeforeAir.InnerXml = ActionInstructionsBeforeAirXml;

            eArcProcessProperties.AppendChild(eActionInstructionsAfterAir);
            eActionInstructionsAfterAir.InnerXml = ActionInstructionsAfterAirXml;

            XmlDoc.AppendChild(eArcProcessProperties);

            // No XML declaration node was added, so the returned string starts directly with the
            // root element.
            return XmlDoc.InnerXml;
        }

    }
}
