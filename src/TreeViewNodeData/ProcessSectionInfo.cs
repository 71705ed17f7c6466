/*
 * Pairs a process section name with its configuration status; NodePath turns each one into a
 * NodeProcSection child. The default constructor gives an empty name and Unknown status.
 */
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.TreeViewNodeData
{
	internal class ProcessSectionInfo
	{
		public string SectionName;
		public ConfigurationStatus ConfigurationStatus;

		public ProcessSectionInfo()
		{
			SectionName = string.Empty;
			ConfigurationStatus = ConfigurationStatus.Unknown;
		}

		public ProcessSectionInfo(string SectionName, ConfigurationStatus ConfigurationStatus)
		{
			this.SectionName = SectionName;
			this.ConfigurationStatus = ConfigurationStatus;
		}

	}
}
