using System;
using System.Drawing;

namespace ProcessPac.PathLists
{
    /// <summary>
    /// Event data of a path item: its index in the list, its item type, the action (an
    /// ItemListView.e_ItemClickAction or a menu action, as int) and the mouse position in the
    /// coordinates of the list view.
    /// </summary>
    public class PathItemEventData : EventArgs
    {
        private int _Index;
        private int _ItemType;
        private int _Action;
        private Point _MousePosition;

        public PathItemEventData(int Index, int ItemType, int Action, Point MousePosition)
        {
            _Index = Index;
            _ItemType = ItemType;
            _Action = Action;
            _MousePosition = MousePosition;
        }

        public int Index
        {
            get { return _Index; }
        }

        public int ItemType
        {
            get { return _ItemType; }
        }

        public int Action
        {
            get { return _Action; }
        }

        public Point MousePosition
        {
            get { return _MousePosition; }
        }
    }
}
