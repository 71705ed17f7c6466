// Stand-in for the outside library QualeLia.MultiMove.API (no registry serves it): the result, motion and
// sync-identity codes that MoveTo uses.
namespace QualeLia.MultiMove.API
{
    /// <summary>Results of a move-to operation, as the path view reads them (1 stopped by the user, 2 failed move, 3 error).</summary>
    public enum PathItemResults { Ok = 0, OperationCanceled = 1, Uncompleted = 2, Error = 3 }

    /// <summary>Motion types of a path item: the same numbers as the station's MotionType.</summary>
    public enum PathItemMotionTypes
    {
        Joint = (int)ABB.Robotics.RobotStudio.Stations.MotionType.Joint,
        Linear = (int)ABB.Robotics.RobotStudio.Stations.MotionType.Linear,
        Circular = (int)ABB.Robotics.RobotStudio.Stations.MotionType.Circular
    }

    /// <summary>Where a sync-identity search starts: SyncIdentOBJECT searches the whole path (from item 0).</summary>
    public enum SyncIdentNameTypes { SyncIdentOBJECT = 0 }
}
