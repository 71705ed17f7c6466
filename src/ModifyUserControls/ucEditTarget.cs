using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;
using ProcessPac.ppSupport;
using ProcessPac.Properties;
using ProcessPac.Slider;

using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Collections.Generic;

namespace ProcessPac.ModifyUserControls
{
    /// <summary>
    /// Panel that edits one path target. It holds the target and reference frames in Data, moves
    /// them from the text boxes, the sliders and picks in the 3D view, and writes them back to the
    /// path item only in ApplyChanges.
    /// </summary>
    public class ucEditTarget : UCBasePathViewApply
    {
        #region Controls

        private Label m_lbRefCoordSystem;
        private ReferenceComboBox m_RefCoordSystem;
        private RefCoordSys refCoordSys;
        private WorldRefCoordSys worldRefCoordSys;
        private UcsRefCoordSys ucsRefCoordSys;
        private ParentRefCoordSys parentRefCoordSys;
        private LocalRefCoordSys localRefCoordSys;
        private int _SelectedRefCoordIndex;
        private GroupBox m_grReference;
        private GroupBox m_grOffset;
        private System.Windows.Forms.CheckBox m_LinkToTarget;
        private System.Windows.Forms.Button m_Cancel;
        private System.Windows.Forms.Button m_Apply;
        private System.Windows.Forms.Button m_Present;
        private PosInput m_RefPosition;
        private NumericTextBoxArray m_RefRotation;
        private PosInput m_RefOrientVector;
        private int _TargetReferenceType = 0;

        private PosInput m_TargetPosition;
        private ToolTip m_ToolTip;
        private Label m_lbOrinetSliders;
        private System.Windows.Forms.ImageList m_ImageList;
        private System.ComponentModel.IContainer components;

        public bool FormVisible = false;

        #endregion

        public LgTargetMath Data = new LgTargetMath();

        private PosInputData _RefPositionPosInputData;
        private PosInputData _ProcessVectPosInputData = new PosInputData();
        private PosInputData _SearchVectPosInputData = new PosInputData();
        private PosInputData[] _AirVectPosInputData = new PosInputData[3];

        private PosInputData _TargetPositionPosInputData;
        private IndicatorObject m_IndicatorTool = null;
        private IndicatorObject m_IndicatorReference = null;
        private int _InstructionType = 0;
        private int _ControllerIndex = 0;
        private int _TaskIndex = 0;
        private int _PathViewListIndex = 0;
        private Matrix4 _StoredRefMatrix;
        private bool _IsViaTarget = false;
        private bool _IsCircTarget= false;

        private SearchData _SearchData = null;

        private ControlSettings _RefCoordSystem;
        private ControlSettings _grReference;
        private ControlSettings _grOffset;

        private enum eTargetType
        {
            Default = 0,
            Process = 1,
            Air = 2
        }

        #region Constructors

        public ucEditTarget()
        {
            UserControlType = eUserControlType.EditTarget;
            ControlHeaderText = Resources.PathView_Edit + " " + Resources.PathView_Edit_Target;
            InitializeComponent();
            BuildControls();
        }

        #endregion

        #region Build controls

        private NumericTextBoxArray m_RefOrientation;
        private ComboBox m_RefModifyType;
        Slider.SliderEx[] m_Sliders = new SliderEx[3];

        /// <summary>
        /// Builds the controls made in code. Events stay blocked until the first UpdateDataToUI,
        /// which clears the flag.
        /// </summary>
        private void BuildControls()
        {
            this.SuspendLayout();

            _blockEventFlag = true;

            int xStart = 6;
            int yyStart = 8;

            m_lbRefCoordSystem.Text = Resources.Label_Text_REFERENCE;

            m_grReference.Text = Resources.Label_Text_TARGET_REFERENCE;

            _RefPositionPosInputData =  new PosInputData(Resources.Label_Text_POSITION, String.Empty, 16, 1, false, true);

            m_RefOrientation.LabelText = Resources.Label_Text_ROTATION + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";

            yyStart = m_RefModifyType.Bottom + 4;

            m_RefRotation = new NumericTextBoxArray();
            m_grReference.Controls.Add(m_RefRotation);
            m_RefRotation.Name = "m_RefRotation";
            m_RefRotation.ShowLabel = true;
            m_RefRotation.TabIndex = 6;
            m_RefRotation.NumTextBoxes = 1;
            m_RefRotation.LabelText = Resources.Label_Text_ROTATION + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
            m_RefRotation.Location = new System.Drawing.Point(xStart, yyStart);
            // The rotation box and the vector input share this spot; EnableRotationControls shows
            // only one of them.
            m_RefRotation.Width = (int)(m_RefPosition.Width * 0.75);
            m_RefRotation.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            m_RefRotation[0].ValueChanged += new EventHandler(m_RefRotation_ValueChanged);
            m_RefRotation.GotFocus += new EventHandler(m_RefRotation_GotFocus);
         

            m_RefOrientVector = new PosInput(1, 2);
            m_RefOrientVector.TabIndex = 7;
            m_RefOrientVector.Location = new System.Drawing.Point(xStart, yyStart);
            m_RefOrientVector.Width = m_RefPosition.Width;
            m_RefOrientVector.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            m_RefOrientVector.AutoViewCenter = false;
            m_RefOrientVector.SelectPosInput += new PosInput.PosInputEventHandler(m_RefOrientVector_SelectPosInput);
            m_RefOrientVector.ValueChanged += new PosInput.PosInputEventHandler(m_RefOrientVector_ValueChanged);
            m_grReference.Controls.Add(m_RefOrientVector); 

            _ProcessVectPosInputData = new PosInputData(Resources.Label_Text_POSITION, UIHelper.TextBasePlateNormal, 16, 0, true, false, true);
            _SearchVectPosInputData = new PosInputData(Resources.Label_Text_POSITION, UIHelper.TextBasePlateNormal, 16, 0, true, false, true);
  
            _AirVectPosInputData[0] = new PosInputData(Resources.Label_Text_POSITION, UIHelper.TextVectorIndex(0) + " " + UIHelper.Textvector, 0, 5, false, false, true);
            _AirVectPosInputData[1] = new PosInputData(Resources.Label_Text_POSITION, UIHelper.TextVectorIndex(1) + " " + UIHelper.Textvector, 0, 5, false, false, true);
            // The third vector input uses different layout numbers from the first two.
            _AirVectPosInputData[2] = new PosInputData(Resources.Label_Text_POSITION, UIHelper.TextVectorIndex(2) + " " + UIHelper.Textvector, 16, 0, false, false, true);

            m_LinkToTarget.Text = Resources.Label_Text_LINK_TO_TARGET;

            m_grOffset.Text = Resources.Label_Text_TARGET;

            _TargetPositionPosInputData = new PosInputData(Resources.Label_Text_OFFSET, String.Empty, 16, 1, false, true);

            yyStart = m_lbOrinetSliders.Bottom;

            // Tag holds the slider index that Sliders_ValueChanged reads back.
            for (int i = 0; i < m_Sliders.Length; i++)
            {
                m_Sliders[i] = new SliderEx();
                m_Sliders[i].Tag = i;
                m_grOffset.Controls.Add(m_Sliders[i]);
                m_Sliders[i].Location = new System.Drawing.Point(xStart, yyStart);
                m_Sliders[i].Width = m_grOffset.ClientSize.Width - xStart * 2;
                m_Sliders[i].Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                m_Sliders[i].TabIndex = 12 + i;

                m_Sliders[i].SmallDelta = 1;
                m_Sliders[i].LargeDelta = 10;
                m_Sliders[i].FineTune = false;
                m_Sliders[i].FineTuneDelta = 0.1;
                m_Sliders[i].AllowEdit = true;

                yyStart += m_Sliders[i].Height - 1;

                m_Sliders[i].ValueChanged += new EventHandler(Sliders_ValueChanged);
                m_Sliders[i].Click += new EventHandler(Sliders_Click);
                // Sliders 0 and 2 cover ±180° and slider 1 covers ±90°, set in the active angle
                // unit.
                switch (i)
                {
                    case 0:
                        SetSliderAngularLimit(m_Sliders[i], Math.PI, -Math.PI);
                        break;

                    case 1:
                        SetSliderAngularLimit(m_Sliders[i], 0.5 * Math.PI, -0.5 * Math.PI);
                        break;

                    case 2:
                        SetSliderAngularLimit(m_Sliders[i], Math.PI, -Math.PI);
                        break;
                }
            }

            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, m_Apply, eInterfaceButtonType.Apply);
            UIHelper.DefineButton(this, m_Present, eInterfaceButtonType.Present);

            this.AutoScroll = true;

            // The scroll size is the designed size plus 2, so scrollbars appear once the panel is
            // made smaller than its layout.
            Size _mindSize = new System.Drawing.Size(this.Size.Width + 2, this.Size.Height + 2);
            this.AutoScrollMinSize = _mindSize;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Limits are given in SI units and converted to the display unit. The inner limits are set
        /// equal to the outer ones.
        /// </summary>
        private void SetSliderAngularLimit(SliderEx Slider, double Max,  double Min)
        {
            Slider.OuterMaxLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(Min);

            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        private void SetSliderLengthLimit(SliderEx Slider, double Max, double Min)
        {
            Slider.OuterMaxLimit = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(Max);
            Slider.OuterMinLimit = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(Min);

            Slider.InnerMaxLimit = Slider.OuterMaxLimit;
            Slider.InnerMinLimit = Slider.OuterMinLimit;
        }

        #endregion

        #region Properties
        public bool IsApplyEnabled
        {
            get { return m_Apply.Enabled; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reloads the panel for the active path item. A range selection, a null, invalid or type 4
        /// item turns the panel off. Type 1 items get full editing. Any other item gets default
        /// data with the controls disabled.
        /// </summary>
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();

            ItemListView _view = UIManager.PathView.ActiveView;
            PathItem _Item = UIManager.PathView.ActivePathItem;

            if (_view.RangeSelected || _Item == null || _Item.IsValid == false || _Item.ItemType == 4)
            {
                DeactivateControl();
                return;
            }


            this.SuspendLayout();
            _blockEventFlag = true;

            // The group states are gathered here and applied together near the end, after each
            // branch has changed them.
            _RefCoordSystem = new ControlSettings(m_RefCoordSystem, true, false);
            _grReference = new ControlSettings(m_grReference, true, false);
            _grOffset = new ControlSettings(m_grOffset, true, false);

            if (_Item.ItemType == 1)
            {
                _RefCoordSystem.Enabled = true;
                DisableGraphicPick();
                RemoveIndicator();

                _ControllerIndex = _view.ControllerIndex;
                _TaskIndex = _view.TaskIndex;
                _PathViewListIndex = _view.PathViewListIndex;
                _InstructionType = _Item.LgTarget.InstructionType;
                _TargetReferenceType = _Item.LgTarget.TargetReferenceType;

                _IsCircTarget = _Item.IsCircTarget;
                _IsViaTarget = _Item.IsViaTarget;

                // Only non-via process targets get search data. Process equals 1; GetHashCode of
                // an int-based enum returns its value.
                if (_TargetReferenceType == eTargetType.Process.GetHashCode() && (_IsViaTarget == false))
                {
                    LgMoveInstruction _LgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)_Item.PathProcedure.Instructions[_Item.InstructionIndex]);
                    ProcessPacToolGeometryProperties _ToolGeoProperties = new LgPpTool(_LgMoveInstruction.ToolData).Properties;

                    if (_LgMoveInstruction.HasWireArgument)
                    {
                        // With the wire argument on, the search uses the wire, so the clearance is
                        // taken from the gas cup. Otherwise it is taken from the wire.
                        if (_LgMoveInstruction.WireArgumentOn)
                        {
                            _SearchData = new SearchData(_ToolGeoProperties, _Item.LgTarget.GetSearchClearDistance(_ToolGeoProperties.GasCupClearanceWireSearch), true, _ToolGeoProperties.MaxGasCupClearance);
                        }
                        else
                        {
                            _SearchData = new SearchData(_ToolGeoProperties, _Item.LgTarget.GetSearchClearDistance(_ToolGeoProperties.WireClearanceGasCupSearch), false, _ToolGeoProperties.MaxWireClearance);
                        }
                    }
                    else
                    {
                        if (_Item.LgTarget.GasCupSearch)
                        {
                            _SearchData = new SearchData(_ToolGeoProperties, _Item.LgTarget.GetSearchClearDistance(_ToolGeoProperties.WireClearanceGasCupSearch), false, _ToolGeoProperties.MaxWireClearance);
                        }
                        else
                        {
                            _SearchData = new SearchData(_ToolGeoProperties, _Item.LgTarget.GetSearchClearDistance(_ToolGeoProperties.GasCupClearanceWireSearch), true, _ToolGeoProperties.MaxGasCupClearance);
                        }
                    }
                }
                else
                {
                    _SearchData = null;
                }

                RsTarget _Target = _view.ActivePathItem.LgTarget.Target;

                Data = new LgTargetMath(_Target);

                refCoordSys = new RefCoordSys();

                worldRefCoordSys = new WorldRefCoordSys("World");
                ucsRefCoordSys = new UcsRefCoordSys("UCS");
                parentRefCoordSys = new ParentRefCoordSys(_Target.WorkObject.Name);
                parentRefCoordSys.Transform = _Target.WorkObject.ObjectFrame;
                localRefCoordSys = new LocalRefCoordSys("Local");
                localRefCoordSys.Transform = _Target.ReferenceFrame;

                refCoordSys.Items.Add(worldRefCoordSys);
                refCoordSys.Items.Add(parentRefCoordSys);
                refCoordSys.Items.Add(ucsRefCoordSys);
                refCoordSys.Items.Add(localRefCoordSys);

                m_RefCoordSystem.RefCoordSys = refCoordSys;
                // The chosen reference frame stays the same from one target to the next.
                m_RefCoordSystem.SelectedIndex = _SelectedRefCoordIndex;
                m_RefPosition.InitControl(0, 0, refCoordSys);
                m_RefPosition.ActivateControl(_RefPositionPosInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, false);
                m_RefPosition.AutoViewCenter = false;

                m_RefOrientVector.InitControl(1, 0, refCoordSys);
                m_RefOrientVector.AutoViewCenter = false;

                m_TargetPosition.InitControl(2, 0, Data.RefMatrix);
                m_TargetPosition.ActivateControl(_TargetPositionPosInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.TargetMatrix, false);
                m_TargetPosition.AutoViewCenter = false;

                EnableControls(_TargetReferenceType, _IsCircTarget, _IsViaTarget);
                EnableRotationControls();
                DisableGraphicPick();
                UpdateOutputBoxes(true, false, -1);
                UpdateIndicator(true);
            }
            else
            {
                Data = new LgTargetMath();
                Data.SetRefMatrixInvertOfTarget();
                DisableControls();
                UpdateOutputBoxes(true, false, -1);
            }

            _RefCoordSystem.ActivateSettings();
            _grReference.ActivateSettings();
            _grOffset.ActivateSettings();

            // Targets on a prior path stay read-only. This check runs after the settings are
            // applied, so it overrides them.
            if (_view.ActivePathItem.PriorPath)
            {
                DisableControls();
            }

            this.ResumeLayout(true);
            // UpdateOutputBoxes already cleared the flag. It is set again here for the branch that
            // did not call it.
            _blockEventFlag = false;
        }

        /// <summary>
        /// Clearance in SI units; 0 when the target has no search data.
        /// </summary>
        public double SearchClearDistance
        {
            get
            {
                if (_SearchData != null)
                {
                    return _SearchData.ClearDistance;
                }
                else
                {
                    return 0;
                }
            }
        }



        public override void DeactivateControl()
        {
            base.DeactivateControl();

            DisableControls();

            if (m_RefPosition != null)
            {
                m_RefPosition.ResetControl();
            }
            if (m_RefOrientVector != null)
            {
                m_RefOrientVector.ResetControl();
            }
            if (m_TargetPosition != null)
            {
                m_TargetPosition.ResetControl();
            }
        }

        /// <summary>
        /// Writes the edited frames to the path item. For instruction type 2 that is not a via
        /// point, the via point is then adjusted, and for search type 0 the clearance is stored as
        /// well.
        /// </summary>
        public override void ApplyChanges()
        {
            base.ApplyChanges();

            PathItem _Item = UIManager.PathView.ActivePathItem;

            _Item.LgTarget.SetTargetMatrix(Data);

            if (_Item.InstructionType == 2 && _Item.IsViaTarget == false)
            {
                UIManager.PathView.ActiveView.AdjustViaPoint(_Item.Index);

                if (_Item.LgTarget.SearchType == 0)
                {
                    _Item.LgTarget.SearchClearDistance = this.SearchClearDistance;
                }
            }

            // Refreshes the drawn frame for the current path position after the change.
            UIManager.PathView.ActiveView.UpdatePathCoordinateSystem(UIManager.PathView.ActiveView.ActiveIndex);
        }


        #endregion

        #region Position dependent methods

        /// <summary>
        /// Shows and enables controls for the target's reference type and fills the modify-type
        /// list. All settings are applied at the end. Apply always ends disabled, so a freshly
        /// loaded target cannot be applied unchanged.
        /// </summary>
        private void EnableControls(int TargetReferenceType, bool IsCircTarget, bool IsViaTarget)
        {
            ControlSettings _RefPositionSettings = new ControlSettings(m_RefPosition, true, false);
            ControlSettings _RefOrientationSettings = new ControlSettings(m_RefOrientation, true, false);

            ControlSettings _TargetSettings = new ControlSettings(m_TargetPosition, true, true);
            ControlSettings _lbSlidersSettings = new ControlSettings(m_lbOrinetSliders, true, true, Resources.Label_Text_ANGLE_XYS + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")");
            ControlSettings _SlidersSettings0 = new ControlSettings(m_Sliders[0], true, true);
            // Slider 1's range changes with the case: it is a ±90° angle in most cases and a
            // clearance length in the search case.
            ControlSettings _SlidersSettings1 = new ControlSettings(m_Sliders[1], true, true); // range changed depending on case
            ControlSettings _SlidersSettings2 = new ControlSettings(m_Sliders[2], true, true);
            ControlSettings _Present = new ControlSettings(m_Present, true, true);

            m_ToolTip.SetToolTip(m_Sliders[0], Resources.Tooltip_SLIDER_ANGLE_X + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")");
            m_ToolTip.SetToolTip(m_Sliders[1], Resources.Tooltip_SLIDER_ANGLE_Y + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")");
            m_ToolTip.SetToolTip(m_Sliders[2], Resources.Tooltip_SLIDER_ANGLE_Z + " (" + Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")");

            m_RefModifyType.Items.Clear();

            switch (TargetReferenceType)

            {
                case 4:
                    SetSliderAngularLimit(m_Sliders[1], 0.5 * Math.PI, -0.5 * Math.PI);

                    _grOffset.Enabled = true;                    
                    break;
                // Type 1 is the process type (see eTargetType). Present is off for it. A via
                // target may only move its offset. Otherwise the sliders become clearance and
                // spin, and the reference can only be moved or given a new X vector.
                case 1:
                    _Present.Enabled = false;

                    _grOffset.Enabled = true;

                    if (IsViaTarget)
                    {
                        _SlidersSettings0.Enabled = false;
                        _SlidersSettings1.Enabled = false;
                        _SlidersSettings2.Enabled = false;

                        SetSliderAngularLimit(m_Sliders[1], 0.5 * Math.PI, -0.5 * Math.PI);
                    }
                    else
                    {
                        _SlidersSettings0.Visible = false;
                        _SlidersSettings0.Enabled = false;

                        _lbSlidersSettings.Text = Resources.Label_Text_ANGLE_CLEARDIST_SPIN;
                        m_ToolTip.SetToolTip(m_Sliders[1], Resources.Tooltip_SLIDER_SEARCH_CLEAR_DIST + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")");

                        _grReference.Enabled = true;
                        _RefPositionSettings.Enabled = true;

                        // _SearchData is set in UpdateDataToUI for every non-via type 1 target, so
                        // it is not null here.
                        SetSliderLengthLimit(m_Sliders[1], _SearchData.MaxClearance, _SearchData.MinClearance);

                        _TargetSettings.Enabled = false;

                        m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, -1, 0));
                        m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, 2, -1));

                        // SelectedIndex raises SelectedIndexChanged while events are blocked, so
                        // the handler returns without acting.
                        m_RefModifyType.SelectedIndex = _RefModifyTypeSelIndex[TargetReferenceType];
                        m_RefModifyType.Enabled = true;
                    }

                    break;

                case 5:
                    SetSliderAngularLimit(m_Sliders[1], 0.5 * Math.PI, -0.5 * Math.PI);

                    _TargetReferenceType = 5;

                    _grReference.Enabled = true;
                    _grOffset.Enabled = true;

                    _RefPositionSettings.Enabled = true;

                    m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, -1, 0));
                    m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, 2, -1));

                    m_RefModifyType.SelectedIndex = _RefModifyTypeSelIndex[TargetReferenceType];

                    break;

                default:
                    SetSliderAngularLimit(m_Sliders[1], 0.5 * Math.PI, -0.5 * Math.PI);

                    _grReference.Enabled = true;
                    _grOffset.Enabled = true;

                    _RefPositionSettings.Enabled = true;

                    m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, -1, 0));
                    m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, -1, 1));
                    m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, -1, 2));
                    m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, 0, -1));
                    m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, 1, -1));
                    m_RefModifyType.Items.Add(new ReferenceModifyType(TargetReferenceType, 2, -1));

                    m_RefModifyType.SelectedIndex = _RefModifyTypeSelIndex[TargetReferenceType];

                    break;
            }

            _RefPositionSettings.ActivateSettings();
            _RefOrientationSettings.ActivateSettings();

            _TargetSettings.ActivateSettings();
            _lbSlidersSettings.ActivateSettings();
            _SlidersSettings0.ActivateSettings();
            _SlidersSettings1.ActivateSettings();
            _SlidersSettings2.ActivateSettings();
            _Present.ActivateSettings();


            m_Apply.Enabled = false;
        }


        /// <summary>
        /// Last chosen list entry for each target reference type, indexed by that type, so types 0
        /// to 5 fit. The choice is kept when the panel reloads the same kind of target.
        /// </summary>
        private int[] _RefModifyTypeSelIndex = new int[6];

        /// <summary>
        /// Shows either the angle box for a rotation entry or the vector input for a set-vector
        /// entry. With an empty list, both stay hidden.
        /// </summary>
        private void EnableRotationControls()
        {
            DisableGraphicPick();

            ControlSettings _RefModifyTypeSettings = new ControlSettings(m_RefModifyType, false, true);
            ControlSettings _RefRotationSettings = new ControlSettings(m_RefRotation, false, true);
            ControlSettings _RefOrientVectorSettings = new ControlSettings(m_RefOrientVector, false, true);

            if (m_RefModifyType.Items.Count > 0) 
            {
            _RefModifyTypeSettings.Visible = true;

            ReferenceModifyType _t = (ReferenceModifyType)m_RefModifyType.SelectedItem;
  
            if (_t.SetVector != -1)
            {
                _RefOrientVectorSettings.Visible = true;

           
                switch (_t.TargetReferenceType)
                {
                    case 1:
                        m_RefOrientVector.ActivateControl(_SearchVectPosInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, _t.SetVector, false);
                        break;
                    case 5:
                        m_RefOrientVector.ActivateControl(_ProcessVectPosInputData, AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, _t.SetVector, false);
                        break;
                    // SetVector is 0, 1 or 2 here, which fits the three-slot _AirVectPosInputData
                    // array.
                    default:
                        m_RefOrientVector.ActivateControl(_AirVectPosInputData[_t.SetVector], AppSettings.Global.TemporaryObjectSizes.SphereRadius, Data.RefMatrix, _t.SetVector, false);
                        break;
                   
                }
             

            }
            else
            {
                _RefRotationSettings.Visible = true;
            }
            }

            _RefModifyTypeSettings.ActivateSettings();
            _RefRotationSettings.ActivateSettings();
            _RefOrientVectorSettings.ActivateSettings();
        }


        private void DisableControls()
        {
            DisableGraphicPick();

            RemoveIndicator();

            this.Text = ControlHeaderText;

            m_grReference.Enabled = false;
            m_grOffset.Enabled = false;

            m_Present.Enabled = false;
            m_Apply.Enabled = false;
        }

 
        #endregion

        #region Event handling

        /// <summary>
        /// <para>The Present event.</para>
        /// </summary>
        public override void m_Present_Click(object sender, EventArgs e)
        {
            if (!_blockEventFlag)
            {
                RsTask _Task = Station.ActiveStation.Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex];

                Data.TargetMatrix = _Task.ActiveTool.Frame.GlobalMatrix;

                // For instruction type 1 with the link on, the reference frame is rebuilt from the
                // new target.
                if (_InstructionType == 1 && m_LinkToTarget.Checked)
                {
                    Data.SetRefMatrixInvertOfTarget();
                }

                DisableGraphicPick();
                UpdateOutputBoxes(true, true, -1);
            }
            base.m_Present_Click(sender, e);
        }



        /// <summary>
        /// Runs when a slider is clicked without a value change. It closes pick mode and refreshes
        /// the boxes.
        /// </summary>
        private void Sliders_Click(object sender, EventArgs e)
        {
            if (!_blockEventFlag)
            {
                DisableGraphicPick();
                UpdateOutputBoxes(true, false, -1);
            }
        }

        /// <summary>
        /// With search data, slider 1 sets the search clearance and slider 2 sets the spin angle;
        /// slider 0 is hidden. Without search data, all three sliders set the X, Y and S angles
        /// together.
        /// </summary>
        private void Sliders_ValueChanged(object sender, EventArgs e)
        {
            if (!_blockEventFlag)
            {
                int _SliderIndex = (int)((SliderEx)sender).Tag;
                  
                // Start from the current angles so that, in search mode, only the spin angle
                // changes.
                Vector3 _XYS = Data.AngleXYS;

                if (_SearchData != null)
                {
                    if (_SliderIndex == 1)
                    {
                        Vector3 _EndOffset;

                        // The clearance is measured from the bottom of the gas cup when the wire
                        // is used, and from the search hit point otherwise.
                        if (_SearchData.UseWire)
                        {
                            _EndOffset = _SearchData.ToolGeometryProperties.BottomOfGasCup;
                        }
                        else
                        {
                            _EndOffset = _SearchData.ToolGeometryProperties.SearchHitPoint;
                        }

                        // The slider shows the active length unit. Data needs SI units.
                        _SearchData.ClearDistance = Quantity.Length.ActiveMeasuringUnit.ConvertToSI((double)(m_Sliders[1].Value));
                        
                        Data.SetAsNormalSearchPoint(_EndOffset, _SearchData.ClearDistance, _SearchData.ToolGeometryProperties.WireDiameter, _SearchData.UseWire);
                    }
                    else
                    {
                        _XYS.z = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI((double)(m_Sliders[2].Value));
                        Data.SetAngleXYS(_XYS);
                    }
                }
                else
                {
                    _XYS.x = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI((double)(m_Sliders[0].Value));
                    _XYS.y = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI((double)(m_Sliders[1].Value));
                    _XYS.z = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI((double)(m_Sliders[2].Value));

                    Data.SetAngleXYS(_XYS);
                }

                UpdateOutputBoxes(true, false, _SliderIndex);
            }
        }


        /// <summary>
        /// Hides every pick arrow before leaving pick mode, so no input stays marked as the pick
        /// target.
        /// </summary>
        public override void DisableGraphicPick()
        {
            if (_GraphicPickModeActive)
            {
                if (m_RefPosition.ShowArrow)
                {
                    m_RefPosition.ShowArrow = false;
                }
                if (m_RefOrientVector.ShowArrow)
                {
                    m_RefOrientVector.ShowArrow = false;
                }
                if (m_TargetPosition.ShowArrow)
                {
                    m_TargetPosition.ShowArrow = false;
                }
            }

            base.DisableGraphicPick();

        }

        /// <summary>
        /// Sends a 3D pick to whichever input shows its arrow: reference position, target position
        /// or reference vector.
        /// </summary>
        protected override void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
              if (m_RefPosition.ShowArrow)
            {
                _RefPositionPosInputData = m_RefPosition.GetActivePosInputData();

                Data.RefMatrix_SetTranslation(e.PickedPosition, m_LinkToTarget.Checked);

                DisableGraphicPick();
                UpdateOutputBoxes(true, true, -1);
            }
            else if (m_TargetPosition.ShowArrow)
            {
                _TargetPositionPosInputData = m_TargetPosition.GetActivePosInputData();

                Data.SetTargetMatrixTranslation(e.PickedPosition);

                DisableGraphicPick();
                UpdateOutputBoxes(true, true, -1);
            }
            else if (m_RefOrientVector.ShowArrow)
            {
                // In face mode, a pick of empty space or of anything other than a face is ignored,
                // and pick mode stays on.
                if (m_RefOrientVector.SelectFace  && e.PickedObject == null)
                {
                    return;
                }

                if (m_RefOrientVector.SelectFace && !(e.PickedObject is Face))
                {
                    return;
                }
                //Pick a face
                if (e.PickedObject is Face && m_RefModifyType.Items.Count > 0)
                {
                    LgPpFace _LgPpFace = new LgPpFace((Face)e.PickedObject);

                    if (_LgPpFace.UpdateNormalVector(e.PickedPosition))
                    {
                        ReferenceModifyType _t = (ReferenceModifyType)m_RefModifyType.SelectedItem;

                        Vector3 _Normal = _LgPpFace.NormalVector;

                        // Type 5 turns the frame about X toward the face normal; type 1 sets X to
                        // the normal; other types set the axis chosen by SetVector.
                        if (_t.TargetReferenceType == 5)
                        {
                            _ProcessVectPosInputData = m_RefOrientVector.GetActivePosInputData(); 
                            Data.RefMatrix_RotateAround_X_To_Vector(_Normal, m_LinkToTarget.Checked);
                            
                            DisableGraphicPick();
                            UpdateOutputBoxes(true, true, -1);
                        }
                        else if (_t.TargetReferenceType == 1)
                        {
                            _SearchVectPosInputData = m_RefOrientVector.GetActivePosInputData();
                            Data.RefMatrix_SetX(_Normal, m_LinkToTarget.Checked);
                            DisableGraphicPick();
                            UpdateOutputBoxes(true, true, -1);
                        }
                        else
                        {
                            _AirVectPosInputData[_t.SetVector] = m_RefOrientVector.GetActivePosInputData();
                            switch (_t.SetVector)
                            {
                                case 0:
                                    Data.RefMatrix_SetX(_Normal, m_LinkToTarget.Checked);
                                    break;
                                case 1:
                                    Data.RefMatrix_SetY(_Normal, m_LinkToTarget.Checked);
                                    break;
                                case 2:
                                    Data.RefMatrix_SetZ(_Normal, m_LinkToTarget.Checked);
                                    break;
  
                            }
                        
                            DisableGraphicPick();
                            UpdateOutputBoxes(true, true, -1);
                        }
                    }
                }
                else if (m_RefModifyType.Items.Count > 0)
                {
                    ReferenceModifyType _t = (ReferenceModifyType)m_RefModifyType.SelectedItem;

                    _AirVectPosInputData[_t.SetVector] = m_RefOrientVector.GetActivePosInputData();

                    Vector3 _Normal = new Vector3(e.PickedPosition);

                    _Normal = _Normal.Subtract(Data.RefMatrix.Translation);
                    
                    // A pick exactly on the origin gives no direction. It is ignored and pick mode
                    // stays on.
                    if (_Normal.Length() > 0.0)
                    {
                        _Normal.Normalize();

                        switch (_t.SetVector)
                        {
                            case 0:
                                Data.RefMatrix_SetX(_Normal, m_LinkToTarget.Checked);
                                break;
                            case 1:
                                Data.RefMatrix_SetY(_Normal, m_LinkToTarget.Checked);
                                break;
                            case 2:
                                Data.RefMatrix_SetZ(_Normal, m_LinkToTarget.Checked);
                                break;

                        }

                        DisableGraphicPick();
                        UpdateOutputBoxes(true, true, -1);
                    }

                }
                }
        }

        /// <summary>
        /// A second click on the same input turns picking off again.
        /// </summary>
        private void m_RefPosition_SelectPosInput(object r, EventArgs e)
        {
            if (m_RefPosition.ShowArrow)
            {
                DisableGraphicPick();
                return;
            }

            DisableGraphicPick();


            m_RefPosition.ShowArrow = true;
            EnableGraphicPick();

            UpdateOutputBoxes(true, false, -1);
        }
        private void m_RefPosition_ValueChanged(object r, EventArgs e)
        {
            if (!_blockEventFlag)
            {
                Data.RefMatrix_Set(m_RefPosition.Matrix, m_LinkToTarget.Checked);
                DisableGraphicPick();

                UpdateOutputBoxes(true, false, -1);
            }
        }

        private void m_RefOrientVector_SelectPosInput(object r, EventArgs e)
        {
            if (m_RefOrientVector.ShowArrow)
            {
                DisableGraphicPick();
                return;
            }


            DisableGraphicPick();


            m_RefOrientVector.ShowArrow = true;
            EnableGraphicPick();

            UpdateOutputBoxes(true, false, -1);
        }

        /// <summary>
        /// Type 5 turns the frame about X toward the entered vector. The other types replace the
        /// axis chosen by SetVector.
        /// </summary>
        private void m_RefOrientVector_ValueChanged(object r, EventArgs e)
        {
            if (!_blockEventFlag && m_RefModifyType.Items.Count > 0)
            {
                ReferenceModifyType _t = (ReferenceModifyType)m_RefModifyType.SelectedItem;

                if (_t.TargetReferenceType == 5)
                {
                    Data.RefMatrix_RotateAround_X_To_Vector(m_RefOrientVector.FaceNormal, m_LinkToTarget.Checked);
                }
                else
                {
                    switch (_t.SetVector)
                    {
                        case 0:
                            Data.RefMatrix_SetX(m_RefOrientVector.FaceNormal, m_LinkToTarget.Checked);
                            break;
                        case 1:
                            Data.RefMatrix_SetY(m_RefOrientVector.FaceNormal, m_LinkToTarget.Checked);
                            break;
                        case 2:
                            Data.RefMatrix_SetZ(m_RefOrientVector.FaceNormal, m_LinkToTarget.Checked);
                            break;

                    }
                }
                UpdateOutputBoxes(true, false, -1);
            }
        }

        private void m_TargetPosition_SelectPosInput(object r, EventArgs e)
        {
            if (m_TargetPosition.ShowArrow)
            {
                DisableGraphicPick();
                return;
            }

            DisableGraphicPick();


            m_TargetPosition.ShowArrow = true;
            EnableGraphicPick();

            UpdateOutputBoxes(true, false, -1);
        }
        private void m_TargetPosition_ValueChanged(object r, EventArgs e)
        {
            if (!_blockEventFlag)
            {
                Data.TargetMatrix = m_TargetPosition.Matrix;

                DisableGraphicPick();

                UpdateOutputBoxes(true, false, -1);
            }
        }

        /// <summary>
        /// The angle is applied to _StoredRefMatrix, not to the current frame, so each entry
        /// replaces the last one instead of adding to it. For example, typing 30 and then 45 gives
        /// a total turn of 45, not 75.
        /// </summary>
        private void m_RefRotation_ValueChanged(object sender, EventArgs e)
        {
            if (!_blockEventFlag && m_RefModifyType.Items.Count > 0)
            {
                ReferenceModifyType _t = (ReferenceModifyType)m_RefModifyType.SelectedItem;
             
                //Rotate around X-axis
                Vector3 _Rotvector = new Vector3(1.0, 0.0, 0.0);

                // RotateAroundVector 0, 1 and 2 pick the stored frame's x, y or z axis. Any other
                // value keeps the world X axis set above.
                switch (_t.RotateAroundVector)
                {
                    case 0:
                        _Rotvector = new Vector3(_StoredRefMatrix.x);
                        break;
                    case 1:
                        _Rotvector = new Vector3(_StoredRefMatrix.y);
                        break;
                    case 2:
                        _Rotvector = new Vector3(_StoredRefMatrix.z);
                        break;

                }

                _Rotvector.Normalize();
                                
                double angle = Quantity.Angle.ActiveMeasuringUnit.ConvertToSI(m_RefRotation[0].Value);
                
                Matrix4 _m = _StoredRefMatrix;
                // The frame turns about its own origin, so its position does not change.
                _m.Rotate(_StoredRefMatrix.Translation, _Rotvector, angle);
                Data.RefMatrix_Set(_m, m_LinkToTarget.Checked);

                // StoreRefMatrix is false here so the base frame and the typed angle stay as they
                // are.
                UpdateOutputBoxes(false, false, -1);

            }
        }

        /// <summary>
        /// Entering the rotation box captures the frame the typed angle will turn from.
        /// </summary>
        private void m_RefRotation_GotFocus(object sender, EventArgs e)
        {
            _StoredRefMatrix = Data.RefMatrix;

            DisableGraphicPick();

            UpdateIndicator(false);
        }


        /// <summary>
        /// Saves the choice for this reference type. Set-vector entries start picking right away.
        /// The flag blocks the handlers run by the control updates.
        /// </summary>
        private void m_RefModifyType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_blockEventFlag && m_RefModifyType.Items.Count > 0)
            {
                ReferenceModifyType _t = (ReferenceModifyType)m_RefModifyType.SelectedItem;

                _blockEventFlag = true;

                _RefModifyTypeSelIndex[_t.TargetReferenceType] = m_RefModifyType.SelectedIndex;

                EnableRotationControls();

                if (_t.SetVector != -1)
                {
                    m_RefOrientVector.ShowArrow = true;
                    EnableGraphicPick();
                }
                
        
                UpdateOutputBoxes(true, false, -1);

                _blockEventFlag = false;

            }
        }

        #endregion

        #region Support functions

        /// <summary>
        /// Pushes Data into every box, slider and indicator. Apply is enabled only when the caller
        /// was not already blocking events, so a refresh made while loading leaves Apply off. The
        /// flag is then held true while values are written back, so the change handlers do not run
        /// again, and it is always left false on return, even if the caller had set it.
        /// </summary>
        private void UpdateOutputBoxes(bool StoreRefMatrix, bool SetFocusToApply, int ExcludeSlider)
        {
            if (!_blockEventFlag)
            {
                m_Apply.Enabled = true;

                UpdateIndicator(false);

                if (SetFocusToApply)
                {
                    m_Apply.Focus();
                }
            }

            _blockEventFlag = true;

            // Storing resets the rotation box to 0 and makes the current reference frame the new
            // base for it. m_RefRotation_ValueChanged passes false here so its base stays fixed
            // while the user edits the angle.
            if (StoreRefMatrix)
            {
                m_RefRotation[0].Value = 0.0;
                _StoredRefMatrix = Data.RefMatrix;
            }

            m_RefPosition.MatrixUpdate(Data.RefMatrix);
            m_RefOrientVector.MatrixUpdate(Data.RefMatrix);

            m_TargetPosition.MatrixUpdate(Data.TargetMatrix, Data.RefMatrix);


            Matrix4 m = Data.RefMatrix;

            if (refCoordSys != null)
            {
                m = refCoordSys.Current.GetMatrixInReference(null, m);
            }

            Vector3 _VV = m.EulerZYX;

            m_RefOrientation[0].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(_VV.x);
            m_RefOrientation[1].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(_VV.y);
            m_RefOrientation[2].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(_VV.z);

                // ExcludeSlider is the slider the user is dragging. Writing back to it would fight
                // the drag; -1 refreshes all three.
                Vector3 _XYS = Data.AngleXYS;

                if (ExcludeSlider != 0)
                {
                    m_Sliders[0].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(_XYS.x);
                }
                if (ExcludeSlider != 1)
                {
                    // When search data exists, slider 1 shows the search clearance in length
                    // units, not the Y angle.
                    if (_SearchData != null)
                    {
                        m_Sliders[1].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(_SearchData.ClearDistance);
                    }
                    else
                    {
                        m_Sliders[1].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(_XYS.y);
                    }
                }
                if (ExcludeSlider != 2)
                {
                    m_Sliders[2].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(_XYS.z);
                }

            _blockEventFlag = false;
        }

        /// <summary>
        /// The reference marker is always updated. The tool marker is created or moved only when
        /// ShowRefMatrixOnly is false.
        /// </summary>
        private void UpdateIndicator(bool ShowRefMatrixOnly)
        {
            if (m_IndicatorReference == null)
            {
                m_IndicatorReference = new IndicatorObject(4, false, Data.RefMatrix, AppSettings.Global.TemporaryObjectSizes.RefFrame * 2, 1);
            }
            else
            {
                m_IndicatorReference.Position = Data.RefMatrix;
            }

            if (ShowRefMatrixOnly == false) 
            {
                if (m_IndicatorTool == null)
                {
                    m_IndicatorTool = new IndicatorObject(1, false, Data.TargetMatrix, AppSettings.Global.TemporaryObjectSizes.ModifyToolHeight, 7);
                }
                else
                {
                    m_IndicatorTool.Position = Data.TargetMatrix;
                }
            }
        }

        /// <summary>
        /// Removes both markers from the view and clears them so the next update creates them
        /// again.
        /// </summary>
        private void RemoveIndicator()
        {
            if (m_IndicatorReference != null)
            {
                m_IndicatorReference.Remove();
                m_IndicatorReference = null;
            }
            if (m_IndicatorTool != null)
            {
                m_IndicatorTool.Remove();
                m_IndicatorTool = null;
            }
        }

        #endregion

        /// <summary>
        /// Keeps the chosen frame for later targets and shows the orientation again in the new
        /// frame. Data itself is not changed.
        /// </summary>
        private void m_RefCoordSystem_SelectionChanged(object sender, EventArgs e)
        {
            if (!_blockEventFlag)
            {
                DisableGraphicPick();

                _SelectedRefCoordIndex = m_RefCoordSystem.SelectedIndex;

                m_RefPosition.UpdateNumTextBoxArray();

                Matrix4 m = Data.RefMatrix;

                if (refCoordSys != null)
                {
                    m = refCoordSys.Current.GetMatrixInReference(null, m);
                }

                Vector3 _VV = m.EulerZYX;

                m_RefOrientation[0].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(_VV.x);
                m_RefOrientation[1].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(_VV.y);
                m_RefOrientation[2].Value = Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(_VV.z);

            }
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEditTarget));
            this.m_Present = new System.Windows.Forms.Button();
            this.m_Apply = new System.Windows.Forms.Button();
            this.m_lbOrinetSliders = new System.Windows.Forms.Label();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.m_grOffset = new System.Windows.Forms.GroupBox();
            this.m_TargetPosition = new ProcessPac.ppUserControls.PosInput();
            this.m_LinkToTarget = new System.Windows.Forms.CheckBox();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_grReference = new System.Windows.Forms.GroupBox();
            this.m_RefModifyType = new System.Windows.Forms.ComboBox();
            this.m_RefOrientation = new ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray();
            this.m_RefPosition = new ProcessPac.ppUserControls.PosInput();
            this.m_RefCoordSystem = new ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_lbRefCoordSystem = new System.Windows.Forms.Label();
            this.m_grOffset.SuspendLayout();
            this.m_grReference.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Present
            // 
            this.m_Present.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.m_Present.AutoSize = true;
            this.m_Present.Location = new System.Drawing.Point(46, 476);
            this.m_Present.Name = "m_Present";
            this.m_Present.Size = new System.Drawing.Size(74, 30);
            this.m_Present.TabIndex = 22;
            this.m_Present.Text = "Present";
            // 
            // m_Apply
            // 
            this.m_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.m_Apply.AutoSize = true;
            this.m_Apply.Location = new System.Drawing.Point(128, 476);
            this.m_Apply.Name = "m_Apply";
            this.m_Apply.Size = new System.Drawing.Size(60, 30);
            this.m_Apply.TabIndex = 23;
            this.m_Apply.Text = "Apply";
            // 
            // m_lbOrinetSliders
            // 
            this.m_lbOrinetSliders.AutoSize = true;
            this.m_lbOrinetSliders.Location = new System.Drawing.Point(6, 72);
            this.m_lbOrinetSliders.Name = "m_lbOrinetSliders";
            this.m_lbOrinetSliders.Size = new System.Drawing.Size(144, 20);
            this.m_lbOrinetSliders.TabIndex = 11;
            this.m_lbOrinetSliders.Text = "Angle X, Y, S (deg)";
            // 
            // m_Cancel
            // 
            this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.m_Cancel.AutoSize = true;
            this.m_Cancel.Location = new System.Drawing.Point(198, 476);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new System.Drawing.Size(68, 30);
            this.m_Cancel.TabIndex = 24;
            this.m_Cancel.Text = "Cancel";
            // 
            // m_grOffset
            // 
            this.m_grOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grOffset.Controls.Add(this.m_lbOrinetSliders);
            this.m_grOffset.Controls.Add(this.m_TargetPosition);
            this.m_grOffset.Location = new System.Drawing.Point(3, 296);
            this.m_grOffset.MinimumSize = new System.Drawing.Size(0, 150);
            this.m_grOffset.Name = "m_grOffset";
            this.m_grOffset.Size = new System.Drawing.Size(263, 179);
            this.m_grOffset.TabIndex = 21;
            this.m_grOffset.TabStop = false;
            this.m_grOffset.Text = "Target";
            // 
            // m_TargetPosition
            // 
            this.m_TargetPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TargetPosition.Index = 0;
            this.m_TargetPosition.IsActive = false;
            this.m_TargetPosition.Location = new System.Drawing.Point(8, 19);
            this.m_TargetPosition.Name = "m_TargetPosition";
            this.m_TargetPosition.ShowArrow = false;
            this.m_TargetPosition.Size = new System.Drawing.Size(249, 50);
            this.m_TargetPosition.TabIndex = 10;
            this.m_TargetPosition.SelectPosInput += new ProcessPac.ppUserControls.PosInput.PosInputEventHandler(this.m_TargetPosition_SelectPosInput);
            this.m_TargetPosition.ValueChanged += new ProcessPac.ppUserControls.PosInput.PosInputEventHandler(this.m_TargetPosition_ValueChanged);
            // 
            // m_LinkToTarget
            // 
            this.m_LinkToTarget.AutoSize = true;
            this.m_LinkToTarget.Checked = true;
            this.m_LinkToTarget.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_LinkToTarget.Location = new System.Drawing.Point(8, 200);
            this.m_LinkToTarget.Name = "m_LinkToTarget";
            this.m_LinkToTarget.Size = new System.Drawing.Size(132, 24);
            this.m_LinkToTarget.TabIndex = 9;
            this.m_LinkToTarget.Text = "Link to Target";
            // 
            // m_ImageList
            // 
            this.m_ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ImageList.ImageStream")));
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ImageList.Images.SetKeyName(0, "");
            this.m_ImageList.Images.SetKeyName(1, "");
            // 
            // m_grReference
            // 
            this.m_grReference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grReference.Controls.Add(this.m_RefModifyType);
            this.m_grReference.Controls.Add(this.m_LinkToTarget);
            this.m_grReference.Controls.Add(this.m_RefOrientation);
            this.m_grReference.Controls.Add(this.m_RefPosition);
            this.m_grReference.Location = new System.Drawing.Point(3, 54);
            this.m_grReference.Name = "m_grReference";
            this.m_grReference.Size = new System.Drawing.Size(263, 236);
            this.m_grReference.TabIndex = 20;
            this.m_grReference.TabStop = false;
            this.m_grReference.Text = "Target Reference";
            // 
            // m_RefModifyType
            // 
            this.m_RefModifyType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefModifyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_RefModifyType.FormattingEnabled = true;
            this.m_RefModifyType.Location = new System.Drawing.Point(8, 121);
            this.m_RefModifyType.Name = "m_RefModifyType";
            this.m_RefModifyType.Size = new System.Drawing.Size(233, 28);
            this.m_RefModifyType.TabIndex = 11;
            this.m_RefModifyType.SelectedIndexChanged += new System.EventHandler(this.m_RefModifyType_SelectedIndexChanged);
            // 
            // m_RefOrientation
            // 
            this.m_RefOrientation.AccessibleName = "Orientation";
            this.m_RefOrientation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefOrientation.ErrorProviderControl = null;
            this.m_RefOrientation.ExpressionErrorString = "Bad Expression";
            this.m_RefOrientation.LabelQuantity = ABB.Robotics.RobotStudio.BuiltinQuantity.Angle;
            this.m_RefOrientation.LabelText = "Orientation";
            this.m_RefOrientation.Location = new System.Drawing.Point(8, 71);
            this.m_RefOrientation.MaxValueErrorString = "Value exceeds maximum";
            this.m_RefOrientation.MinValueErrorString = "Value is below minimum";
            this.m_RefOrientation.Name = "m_RefOrientation";
            this.m_RefOrientation.NumTextBoxes = 3;
            this.m_RefOrientation.ReadOnly = false;
            this.m_RefOrientation.ShowLabel = true;
            this.m_RefOrientation.Size = new System.Drawing.Size(233, 47);
            this.m_RefOrientation.TabIndex = 10;
            this.m_RefOrientation.Text = "numericTextBoxArray1";
            this.m_RefOrientation.VerticalLayout = false;
            // 
            // m_RefPosition
            // 
            this.m_RefPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefPosition.Index = 0;
            this.m_RefPosition.IsActive = false;
            this.m_RefPosition.Location = new System.Drawing.Point(8, 24);
            this.m_RefPosition.Name = "m_RefPosition";
            this.m_RefPosition.ShowArrow = false;
            this.m_RefPosition.Size = new System.Drawing.Size(249, 51);
            this.m_RefPosition.TabIndex = 3;
            this.m_RefPosition.SelectPosInput += new ProcessPac.ppUserControls.PosInput.PosInputEventHandler(this.m_RefPosition_SelectPosInput);
            this.m_RefPosition.ValueChanged += new ProcessPac.ppUserControls.PosInput.PosInputEventHandler(this.m_RefPosition_ValueChanged);
            // 
            // m_RefCoordSystem
            // 
            this.m_RefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefCoordSystem.GraphicalFrameSize = 0.25;
            this.m_RefCoordSystem.GraphicalFrameWidth = 5;
            this.m_RefCoordSystem.Location = new System.Drawing.Point(3, 27);
            this.m_RefCoordSystem.Name = "m_RefCoordSystem";
            this.m_RefCoordSystem.RefCoordSys = null;
            this.m_RefCoordSystem.ShowGraphicalFrame = false;
            this.m_RefCoordSystem.Size = new System.Drawing.Size(263, 28);
            this.m_RefCoordSystem.TabIndex = 19;
            this.m_RefCoordSystem.SelectionChanged += new System.EventHandler(this.m_RefCoordSystem_SelectionChanged);
            // 
            // m_lbRefCoordSystem
            // 
            this.m_lbRefCoordSystem.AutoSize = true;
            this.m_lbRefCoordSystem.Location = new System.Drawing.Point(3, 6);
            this.m_lbRefCoordSystem.Name = "m_lbRefCoordSystem";
            this.m_lbRefCoordSystem.Size = new System.Drawing.Size(84, 20);
            this.m_lbRefCoordSystem.TabIndex = 18;
            this.m_lbRefCoordSystem.Text = "Reference";
            this.m_lbRefCoordSystem.Visible = false;
            // 
            // ucEditTarget
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.Controls.Add(this.m_Present);
            this.Controls.Add(this.m_Apply);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_grReference);
            this.Controls.Add(this.m_RefCoordSystem);
            this.Controls.Add(this.m_lbRefCoordSystem);
            this.Controls.Add(this.m_grOffset);
            this.Name = "ucEditTarget";
            this.Size = new System.Drawing.Size(269, 509);
            this.m_grOffset.ResumeLayout(false);
            this.m_grOffset.PerformLayout();
            this.m_grReference.ResumeLayout(false);
            this.m_grReference.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// The reference list handler is removed before the control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            m_RefCoordSystem.SelectionChanged -= new EventHandler(m_RefCoordSystem_SelectionChanged);

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

#if false // ReferenceModifyType is built from ReferenceModifyType.cs
    /// <summary>
    /// One entry of the modify-type list. RotateAroundVector is -1 for entries that set an axis
    /// from a vector. SetVector is -1 for entries that rotate about an axis. Code that reads an
    /// entry checks SetVector to tell the two kinds apart.
    /// </summary>
    public class ReferenceModifyType
    {
        public ReferenceModifyType(int TargetReferenceType, int RotateAroundVector, int SetVector)
        {
            _TargetReferenceType = TargetReferenceType;
            _RotateAroundVector = RotateAroundVector;
            _SetVector = SetVector;
        }

        private int _TargetReferenceType = 0;
        private int _RotateAroundVector = 0;
        private int _SetVector = 0;

        public int TargetReferenceType
        {
            get { return _TargetReferenceType; }
        }

        public int RotateAroundVector
        {
            get { return _RotateAroundVector; }
        }

        public int SetVector
        {
            get { return _SetVector; }
        }

        public override string ToString()
        {
            switch (_TargetReferenceType)
            {
                case 0:
                    if (_SetVector != -1)
                    {
                        return Resources.PathView_UI_Text_Z_Station;
                    }
                    else
                    {
                        switch (_RotateAroundVector)
                        { 
                            case 0:
                                return Resources.PathView_UI_Text_XY_Station;
                            case 1:
                                return Resources.PathView_UI_Text_YZ_Station;
                            case 2:
                                return Resources.PathView_UI_Text_ZX_Station;
                        }
                    }
                    break;
                case 1:
                    return Resources.Label_Text_MODIFY_TARGET_CLEARDIST;
                case 4:
                    // SetVector is zero-based; the shown number is one-based. For example,
                    // SetVector 2 is shown as 3.
                    return string.Format(Resources.PathView_Edit_Target_Type_Air, _SetVector + 1);
                case 5:
                    return string.Format(Resources.PathView_Edit_Target_Change_Plane, _SetVector + 1);
            }

            // Entries with an unlisted reference type, or an unknown axis for type 0, get an empty
            // label.
            return "";
        }
        
    }
#endif
}
