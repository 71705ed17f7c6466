/*
 * Pairs a byte value with a resource key naming a gap position, and ToString returns the localized
 * text stored under that key.
 */
using System.Data;
using System.Text;

namespace ProcessPac.TreeViewUserControls
{
    class PpGapValidPosition
    {
        public byte Value;
        public string PositionName = "GAP_SHOW_NEVER";
        public PpGapValidPosition()
        {
        }
        public PpGapValidPosition(string PositionName, byte Value)
        {
            this.PositionName = PositionName;
            this.Value = Value;
        }
        public override string ToString()
        {
            // GetString yields null when no resource matches PositionName.
            return ProcessPac.Properties.Resources.ResourceManager.GetString(PositionName);
        }
    }
}
