/*
 * Holds one PpGenericDataDescriptions reference. The parameterless constructor leaves it null and
 * the other constructor stores the given instance.
 */
namespace ProcessPac.ppSupport
{
    public class DefaultGenericRapidDatas
    {

        public ProcessPac.ObjectLogic.PpGenericDataDescriptions GenericRapidDatas;


        public DefaultGenericRapidDatas() { }

        public DefaultGenericRapidDatas(ProcessPac.ObjectLogic.PpGenericDataDescriptions GenericRapidDatas)
        {
            this.GenericRapidDatas = GenericRapidDatas;

        }

    }



}
