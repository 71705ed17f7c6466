/*
 * Each public check passes the declaration and one atomic type name to a single helper, which
 * resolves the declared type through the global alias table and compares the result with that
 * name. So a declaration whose alias type maps to num counts as num.
 */
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.ppSupport
{
    /// <summary>
    /// Tells which atomic RAPID type a data declaration has, following alias types to their base
    /// type.
    /// </summary>
    public static class RobotStudioType
    {
        public static bool RsGenericDataDeclarationIsString(RsGenericDataDeclaration GenericDataDeclaration)
        {
            return pvBaseTypeIs(GenericDataDeclaration, "string");
        }

        public static bool RsGenericDataDeclarationIsNum(RsGenericDataDeclaration GenericDataDeclaration)
        {
            return pvBaseTypeIs(GenericDataDeclaration, "num");
        }

        public static bool RsGenericDataDeclarationIsBool(RsGenericDataDeclaration GenericDataDeclaration)
        {
            return pvBaseTypeIs(GenericDataDeclaration, "bool");
        }

        private static bool pvBaseTypeIs(RsGenericDataDeclaration GenericDataDeclaration, string TypeName)
        {
            // A missing declaration or data type counts as no match instead of throwing.
            if (GenericDataDeclaration == null || GenericDataDeclaration.DataType == null)
                return false;
            string BaseType = AppSettings.Global.AliasDataTypes.GetBaseDataType(GenericDataDeclaration.DataType);
            // The comparison ignores case, so "NUM" matches "num"; a null base type compares
            // unequal and gives false.
            return string.Compare(BaseType, TypeName, true) == 0;
        }
    }
}
