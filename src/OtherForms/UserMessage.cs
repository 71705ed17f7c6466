/*
 * Builds and shows Windows Forms message boxes of three kinds: confirmation questions, error
 * reports about one item of an item list view, and free-form error or warning lists. The
 * item-and-kind constructor picks a heading, a first line and an optional second line from
 * resources by message kind. A later call to one of the four Show methods turns those into a
 * Yes/No or Yes/No/Cancel question and returns the user's answer. For the invalid-entry kinds,
 * that constructor shows an error box at once instead. Every other constructor also shows its box
 * during construction, so creating the object is the whole call. All boxes use the application
 * name from UIHelper as the title or as the title prefix.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;

using ABB.Robotics.RobotStudio;

using ProcessPac.ObjectLogic;
using ProcessPac.ppUserControls;

using ProcessPac.Properties;

namespace ProcessPac.OtherForms
{
    public class UserMessage
    {
        /// <summary>
        /// Message kinds. The delete kinds plus LoadEmptyMain and ResetEntryPoint feed the Show
        /// methods; the Invalid kinds are shown by the first constructor; CheckReachFailed,
        /// MoveToFailed, JumpToFailed and InterpolateError are handled by the ItemListView
        /// constructor.
        /// </summary>
        public enum eType
        {
            DeletePpProcess,
            DeletePart,
            DeleteGenData,
            DeletePath,
            DeleteItemRange,
            DeleteItemRangeWithData,
            DeleteTargetItem,
            DeleteJointTargetItem,
            DeleteActionItem,
            CheckReachFailed,
            MoveToFailed,
            JumpToFailed,
            InvalidVector,
            InvalidRapidName,
            InvalidTaskListCount,
            InterpolateError,
            LoadEmptyMain,
            ResetEntryPoint
        };

        public DialogResult DialogResult = DialogResult.None;

        /// <summary>
        /// Heading text; the Show methods place it after the item name or before it, depending on
        /// which method is called.
        /// </summary>
        private string _MessageType;
        private string _ItemName;
        private string _MessageL1;
        /// <summary>
        /// Optional extra line; when it is empty the Show methods build a two-line text instead of
        /// three.
        /// </summary>
        private string _MessageL2;
        /// <summary>
        /// Assigned only by the item-and-kind constructor.
        /// </summary>
        public eType Type;

        public UserMessage(string ItemName, eType Type)
        {
            this.Type = Type;
            
            // A null or empty name falls back to the selected-range resource text, so a prompt
            // about several selected items still has a subject.
            if (!string.IsNullOrEmpty(ItemName))
            {
                _ItemName = ItemName;
            }
            else
            {
                _ItemName = Resources.MSG_SELECTED_RANGE;
            }

            // Starts empty so the Show methods take their shorter branch; in this switch only
            // DeletePpProcess fills a second line.
            _MessageL2 = string.Empty;

            // Kinds not listed here, such as CheckReachFailed, leave the heading and first line
            // unset.
            switch (this.Type)
            {
                case eType.DeletePpProcess:
                    _MessageType = Resources.MSG_DELETE;
                    _MessageL1 = Resources.MSG_DELETE_PPPROCESS1;
                    _MessageL2 = Resources.MSG_DELETE_PPPROCESS2;
                    break;

                case eType.DeleteGenData:
                    _MessageType = Resources.MSG_DELETE;
                    _MessageL1 = Resources.MSG_DELETE_GEN_DATA;
                    break;

                case eType.DeletePart:
                    _MessageType = Resources.MSG_DELETE;
                    _MessageL1 = Resources.MSG_DELETE_PART;
                    break;

                case eType.DeletePath:
                    _MessageType = Resources.MSG_DELETE;
                    _MessageL1 = Resources.MSG_DELETE_PATH;
                    break;

                case eType.DeleteItemRange:
                    _MessageType = Resources.MSG_DELETE;
                    _MessageL1 = Resources.MSG_DELETE_ITEM_RANGE;
                    break;

                case eType.DeleteItemRangeWithData:
                    _MessageType = Resources.MSG_DELETE;
                    _MessageL1 = Resources.MSG_DELETE_ITEM_RANGE_WITH_DATA;
                    break;

                case eType.DeleteTargetItem:
                    _MessageType = Resources.MSG_DELETE;
                    _MessageL1 = Resources.MSG_DELETE_TARGET_ITEM;
                    break;

                case eType.DeleteJointTargetItem:
                    _MessageType = Resources.MSG_DELETE;
                    _MessageL1 = Resources.MSG_DELETE_JOINT_TARGET_ITEM;
                    break;

                case eType.DeleteActionItem:
                    _MessageType = Resources.MSG_DELETE;
                    _MessageL1 = Resources.MSG_DELETE_ACTION_ITEM;
                    break;

                // The invalid-entry kinds report the error right here with an OK-only error box
                // and fill no prompt fields, so no Show method call is expected afterwards.
                case eType.InvalidVector:
                    MessageBox.Show(Resources.MSG_INVALID_ENTRY + ": " + _ItemName + "\r\n" +
                                    Resources.MSG_VECTOR_CAN_NOT_BE_0,
                                    UIHelper.TextApplicationName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

                case eType.InvalidRapidName:
                    MessageBox.Show(Resources.MSG_INVALID_ENTRY + ": " + ItemName + "\r\n" +
                                    Resources.MSG_INVALID_RAPID_NAME,
                                    UIHelper.TextApplicationName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

                case eType.InvalidTaskListCount:
                    MessageBox.Show(Resources.MSG_INVALID_ENTRY + ": " + _ItemName+ "\r\n" +
                                    Resources.MSG_INVALID_TASKLIST_COUNT,
                                    UIHelper.TextApplicationName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

                // These two kinds use their own headings in place of the delete heading but are
                // otherwise shown like the delete kinds.
                case eType.LoadEmptyMain:
                    _MessageType = Resources.MSG_LOAD_PROGRAM;
                    _MessageL1 = Resources.MSG_LOAD_EMPTY_PROGRAM;
                    break;

                case eType.ResetEntryPoint:
                    _MessageType = Resources.BROWSER_POPUPMENU_SET_ENTRY_POINT_TO_MAIN;
                    _MessageL1 = Resources.MSG_ENTRY_POINT_CHANGED;
                    break;
            }
        }

        /// <summary>
        /// Shows an error for one item of the view at once, but only for the four failure kinds
        /// below; any other kind returns without showing anything.
        /// </summary>
        public UserMessage(ItemListView View, int Index, eType Type, string ErrorText)
        {
            switch (Type)
            {
                case eType.CheckReachFailed:
                    DisplayErrorMessage(View, Index, Resources.MSG_CHECK_REACH_FAILED, ErrorText);
                    return;
                
                case eType.JumpToFailed:
                    DisplayErrorMessage(View, Index, Resources.MSG_JUMP_TO_FAILED, ErrorText);
                    return;
                
                case eType.MoveToFailed:
                    DisplayErrorMessage(View, Index, Resources.MSG_MOVE_TO_FAILED, ErrorText);
                    return;
                
                case eType.InterpolateError:
                    DisplayErrorMessage(View, Index, Resources.MSG_INTERPOLATE_ERROR, ErrorText);
                    return;
            }
        }

        /// <summary>
        /// Joins the non-empty lines, each ending in CRLF, and shows them as an OK-only error box.
        /// For example, header "Export" and lines {"A", "", "B"} give the title "&lt;app name&gt;
        /// Export" and the text "A\r\nB\r\n".
        /// </summary>
        public UserMessage(string Header, string[] Message)
        {
            string ApplicationMessageHeader = UIHelper.TextApplicationName + " " + Header;
            string ApplicationMessageText = string.Empty;

            for (int i = 0; i < Message.Length; i++)
            {
                // Only exact empty strings are skipped, so a null entry still adds a blank line.
                if (Message[i] != string.Empty)
                {
                    ApplicationMessageText += Message[i] + "\r\n";
                }
            }
            System.Windows.Forms.MessageBox.Show(ApplicationMessageText, ApplicationMessageHeader,
                                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Same joining as the overload above; the flag only chooses between the warning icon and
        /// the error icon.
        /// </summary>
        public UserMessage(string Header, string[] Message, bool isWarning)
        {
            string ApplicationMessageHeader = UIHelper.TextApplicationName + " " + Header;
            string ApplicationMessageText = string.Empty;

            for (int i = 0; i < Message.Length; i++)
            {
                if (Message[i] != string.Empty)
                {
                    ApplicationMessageText += Message[i] + "\r\n";
                }
            }
            if (isWarning)
            {
                System.Windows.Forms.MessageBox.Show(ApplicationMessageText, ApplicationMessageHeader,
                                                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(ApplicationMessageText, ApplicationMessageHeader,
                                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unlike the array overloads, no entry is filtered out: every element is written through
        /// its ToString. A null element therefore throws before any box is shown.
        /// </summary>
        public UserMessage(string Header, ArrayList MessageList)
        {
            string ApplicationMessageHeader = UIHelper.TextApplicationName + " " + Header;
            string ApplicationMessageText = string.Empty;

            for (int i = 0; i < MessageList.Count; i++)
            {
                ApplicationMessageText = ApplicationMessageText + MessageList[i].ToString() + "\r\n";
            }
            System.Windows.Forms.MessageBox.Show(ApplicationMessageText, ApplicationMessageHeader,
                                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Takes the task name from the LgTask built over the view's RsData, then tries to add the
        /// item at Index for context.
        /// </summary>
        private void DisplayErrorMessage(ItemListView View, int Index, string MsgType, string ErrorText)
        {
            LgTask _LgTask = new LgTask(View.RsData);
            PathItem _PathItem = View.GetPathItemByIndex(Index);

            // When the index yields no path item, the message falls back to a "Task : kind" header
            // with no item name.
            if (_PathItem != null)
            {
                // For example, task "Task1" and item "Item5" give "Task1 (Item5) " and a CRLF,
                // then the failure heading, then the caller's error text on the next line.
                MessageBox.Show(((ProjectObject)_LgTask.Task).Name + " (" + _PathItem.ItemName + ") \r\n" + MsgType + "\r\n" + ErrorText,
                                UIHelper.TextApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(((ProjectObject)_LgTask.Task).Name + " : " + MsgType + "\r\n" + ErrorText,
                                UIHelper.TextApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Question with the item name first, e.g. "Range : &lt;heading&gt;" and then the first
        /// line. Returns Yes or No. DefaultButton chooses which of the two is focused first.
        /// </summary>
        public DialogResult ShowMessageYesNo(MessageBoxDefaultButton DefaultButton)
        {
            // An empty second line means a two-line text; otherwise the second line is added after
            // another CRLF.
            if (_MessageL2 == string.Empty)
            {
                return MessageBox.Show(_ItemName + " : " + _MessageType + "\r\n" +
                                           _MessageL1, UIHelper.TextApplicationName,
                                           MessageBoxButtons.YesNo, MessageBoxIcon.Question, DefaultButton);
            }
            else
            {
                return MessageBox.Show(_ItemName + " : " + _MessageType + "\r\n" +
                                           _MessageL1 + "\r\n" + _MessageL2, UIHelper.TextApplicationName,
                                           MessageBoxButtons.YesNo, MessageBoxIcon.Question, DefaultButton);
            }
        }

        /// <summary>
        /// Same text layout as ShowMessageYesNo but with a Cancel button, so callers must also
        /// handle DialogResult.Cancel.
        /// </summary>
        public DialogResult ShowMessageYesNoCancel(MessageBoxDefaultButton DefaultButton)
        {
            if (_MessageL2 == string.Empty)
            {
                return MessageBox.Show(_ItemName + " : " + _MessageType + "\r\n" +
                                           _MessageL1, UIHelper.TextApplicationName,
                                           MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, DefaultButton);
            }
            else
            {
                return MessageBox.Show(_ItemName + " : " + _MessageType + "\r\n" +
                                           _MessageL1 + "\r\n" + _MessageL2, UIHelper.TextApplicationName,
                                           MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, DefaultButton);
            }
        }

        /// <summary>
        /// Delete-style layout with the heading first, e.g. "&lt;delete heading&gt; : Path1" and
        /// then the first line on the next row. Otherwise it matches ShowMessageYesNo.
        /// </summary>
        public DialogResult ShowDeleteMessageYesNo(MessageBoxDefaultButton DefaultButton)
        {
            if (_MessageL2 == string.Empty)
            {
                return MessageBox.Show(_MessageType + " : " + _ItemName + "\r\n" + _MessageL1,
                                           UIHelper.TextApplicationName, MessageBoxButtons.YesNo,
                                           MessageBoxIcon.Question, DefaultButton);
            }
            else
            {
                return MessageBox.Show(_MessageType + " : " + _ItemName + "\r\n" + _MessageL1 + "\r\n" + _MessageL2,
                                           UIHelper.TextApplicationName, MessageBoxButtons.YesNo,
                                           MessageBoxIcon.Question, DefaultButton);
            }
        }

        /// <summary>
        /// Heading-first layout with Yes, No and Cancel. The returned value is one of those three
        /// results and is not stored in the DialogResult field.
        /// </summary>
        public DialogResult ShowDeleteMessageYesNoCancel(MessageBoxDefaultButton DefaultButton)
        {
            if (_MessageL2 == string.Empty)
            {
                return MessageBox.Show(_MessageType + " : " + _ItemName + "\r\n" + _MessageL1,
                                           UIHelper.TextApplicationName, MessageBoxButtons.YesNoCancel,
                                           MessageBoxIcon.Question, DefaultButton);
            }
            else
            {
                return MessageBox.Show(_MessageType + " : " + _ItemName + "\r\n" + _MessageL1 + "\r\n" + _MessageL2,
                                           UIHelper.TextApplicationName, MessageBoxButtons.YesNoCancel,
                                           MessageBoxIcon.Question, DefaultButton);
            }
        }
    }
}
