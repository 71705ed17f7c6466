/*
 * Bundles the inputs for a clearance search: the tool geometry, a clear distance, whether a wire
 * is used, and the upper and lower clearance bounds.
 */
using ProcessPac.ObjectLogic;

namespace ProcessPac.ModifyUserControls
{
    internal class SearchData
    {
        public bool UseWire;
        public double ClearDistance;
        public ProcessPacToolGeometryProperties ToolGeometryProperties;
        public double MaxClearance;
        public double MinClearance;

        public SearchData(ProcessPacToolGeometryProperties ToolGeometryProperties, double ClearDistance, bool UseWire, double MaxClearance)
        {
            this.ToolGeometryProperties = ToolGeometryProperties;
            this.ClearDistance = ClearDistance;
            this.UseWire = UseWire;
            this.MaxClearance = MaxClearance;
            // With a wire, the lower bound comes from the tool's minimum wire clearance; without
            // one it is zero. MaxClearance is stored as given, with no check against MinClearance.
            if (this.UseWire)
            {
                MinClearance = this.ToolGeometryProperties.MinWireClearance;
                return;
            }
            MinClearance = 0.0;
        }
    }
}
