// Stand-in for the host program's document layout class (ABB.Robotics.RobotStudio.Documents). The
// add-in only imports its static members by name; it uses none of them.
namespace ABB.Robotics.RobotStudio.Documents
{
    public static class DocumentLayout
    {
    }
}
