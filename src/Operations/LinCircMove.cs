using System;
using System.Threading.Tasks;
using System.Collections;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;
using QualeLia.AdditionalTools;
using ProcessPac.ObjectLogic;
using ppSupport = ProcessPac.ppSupport;
using Microsoft.Win32;


namespace ProcessPac.Operations
{
	/// <summary>
	/// Steps one robot through a single linear or circular path segment, solving joints at each
	/// interpolation index while external axes follow the same index count.
	/// </summary>
	public class LinCircMove
	{
		//This class contains methods to enable a move along a generated linear/circular fractioned segment

		public bool ValidSegment = true;
		private PathSegment _Segment;

		private CMM_SegmentList _SegList1;
		
		private CKT_IPOMatrix _Ipm;
		
		private CKT_KinSolver _Invkin;

		private RsTask _Task;
		
		private double _MaxDistPos = 0;
		private double _MaxDistOri = 0;
        private int _IpmCount = 0;
        private int _Index = 0;

        public string ErrorMessage = string.Empty;
        
        #region - External axes    
        private JointMove _ExtAxes;
        #endregion    

		#region Logic variables


		private Mechanism _Mechanism;

		#endregion
		/// <summary>
		/// ValidSegment stays false when the start pose cannot be built; callers must check it,
		/// since _Ipm and _Invkin are then left null.
		/// </summary>
		public LinCircMove(PathSegment Segment,double MaxDistPos, double MaxDistOri,int MaxLinIncrements,int MaxJointIncrements)
		{
            _MaxDistPos = MaxDistPos;
            _MaxDistOri = MaxDistOri;
			ValidSegment = false;
            ErrorMessage = string.Empty;
			_Task = ObjectLogic.LgTask.GetRsTask(Segment.Start.PathProcedure);
			_Mechanism = _Task.Mechanism;
			_ExtAxes = new JointMove(Segment,MaxDistOri, true, MaxJointIncrements);
			
			_Segment =Segment;
			_SegList1 = new CMM_SegmentList();
			if (this.AddToSegmentList(_Task,_Segment,MaxDistPos,MaxDistOri, ref _SegList1))
			{
				ValidSegment = true;
				_Invkin =  new CKT_KinSolver(_Task.Mechanism);

				_Ipm = _SegList1[0];
				// Clamped to at least 5 steps first, then to MaxLinIncrements, so a
				// MaxLinIncrements below 5 wins: with 3, Count ends as 3.
				if (_Ipm.Count < 5)
				{
					//needs at least 5 steps
					_Ipm.Count = 5;
				}
				if (_Ipm.Count > MaxLinIncrements)
				{
					//Restrict number of iteration to max
					_Ipm.Count = MaxLinIncrements;
				}
				_IpmCount = _Ipm.Count;
				_Index = 0;
				// the number of joint increments is the same as
				// the linear increments
				_ExtAxes.Count = _IpmCount;
			}


		} //end constructor

        /// <summary>
        /// Setting this also resizes the interpolation matrix, so index range and AtCircPoint
        /// midpoint follow the new count.
        /// </summary>
        public int IpmCount { get => _IpmCount; set { _IpmCount = value; _Ipm.Count = _IpmCount; _ExtAxes.Count = _IpmCount; } }

        public int AtIndex { get => _Index;  }

		/// <summary>
		/// True only for circular segments at the middle index; integer division gives 7/2 = 3 for
		/// a count of 7.
		/// </summary>
		public bool AtCircPoint
		{
			get
			{
				if (_Segment.Circ!=null)
				{
					//Midpoint
					if (_Index == _IpmCount/2) return true; 
				} 
				return false;
				
			}
		}

		
		/// <summary>
		/// External axes are jumped first so the robot pose is solved with the external axes
		/// already at Index; a failed jump aborts before any robot joints change.
		/// </summary>
		public async Task<bool>  MoveToIndex(int Index, bool Recalc)
		{
			//Before the linear move we need to jump to the index in the external axes
			//to set start the linear/circular move at that index
			if (_ExtAxes.HasActiveExtAxMechUnits)
			{
				if(!_ExtAxes.JumpToIndex(Index))
					return false;
			}

			if (Recalc)
            {
				// Recalc rebuilds the interpolation from current station data but keeps the step
				// count already in use, so indexes stay comparable.
				if (!AddToSegmentList(_Task, _Segment, _MaxDistPos, _MaxDistOri, ref _SegList1))
				{
					return false;
				}
				else
				{
					_Invkin = new CKT_KinSolver(_Task.Mechanism);	

					_Ipm = _SegList1[0];
					_Ipm.Count = _IpmCount;	
				}
			}

            try
            {
				RsToolData TD = _Segment.To.Tool;
				Matrix4 mat = _Ipm.ExecuteStep(Index);
				// Seeding with the current joint values lets the solver pick the solution nearest
				// the present pose.
				var mech1_res = await _Invkin.KinInverseAsync( TD, _Invkin.ParentMechanismRobot.GetJointValues(),mat);
				// A null result (no solution) returns false without moving the robot or updating _Index.
				if (mech1_res != null)
				{
					ForwardKinematicsResult FKResult = ForwardKinematicsResult.None;
					if (! mech1_res.OutsideLimits)
                    {
						_Mechanism.CalculateForwardKinematics(mech1_res.Joints, out FKResult);
					}

					// Forward kinematics is only checked when inside limits; either failure leaves
					// the robot where it was and sets ErrorMessage.
					if ((mech1_res.OutsideLimits)||(FKResult != ForwardKinematicsResult.None))
					{
						ErrorMessage = _Invkin.ParentMechanismRobot.Name + " " + ProcessPac.Properties.Resources.MSG_OutsideJointLimits;
						return false;
					}
					// _Index is updated only after joints are applied, so AtIndex reflects the
					// last pose actually reached.
					_Invkin.ParentMechanismRobot.SetJointValues(mech1_res.Joints, false);
                    _Index = Index;

                }
				else
					return false;

            }
            catch
            {
				return false;
            }
            return true;
		}
		
		/// <summary>
		/// Always clears seglist first and adds exactly one interpolation matrix on success;
		/// returns false only when forward kinematics of a start joint target fails.
		/// </summary>
		private bool AddToSegmentList(RsTask Task,PathSegment Segment,double MaxDistPos, double MaxDistOri, ref CMM_SegmentList seglist)
		{
			//Convert PathSegment to CKT_IPOMatrix and add to SegmentList
			
			seglist.Clear();
			//Calculate Start Position
			Matrix4 MStart;
			// A joint target start is converted to a global TCP pose: robot base global matrix
			// times flange pose times the To tool frame.
			if (Segment.Start .HasJointTarget)
			{
				RobotAxisValues RAV = Segment.Start.JointTarget.GetRobotAxes(true);
				double[] vals = RAV.GetAxisValues();
				ForwardKinematicsResult FKResult = ForwardKinematicsResult.None;
				//Calculate Global Start position eq. robtarget
				Matrix4 MStart_Glob_Local = Task.Mechanism.CalculateForwardKinematics(vals, out FKResult);
				//Workobject transformation of Robot in RobotStudio (normaly Identity (wobj0))
				Matrix4 glob = ((GraphicComponent)Task.Mechanism).Transform.GlobalMatrix;
				if (FKResult == ForwardKinematicsResult.None)
				{          
					//Calculate Global Start position after Workobject Transformation of the Robot
					Matrix4 MStart_Glob = glob.Multiply(MStart_Glob_Local);
					//Tooltarget matrix of progtarget
					Matrix4 MTCP = Segment.To .Tool.Frame.Matrix; 
					MStart = MStart_Glob.Multiply(MTCP);
				}
				else
				{
                    return false;
				}

            }
            else if((Segment.Start.Tool.RobotHold)&&(!Segment.To.Tool.RobotHold))
            {
				//No StartJoint target available and start radial tool robot hold we have to
				//calculate the robot pose based from the end position

				Matrix4 glob = Segment.To.LgTarget.Target.WorkObject.ObjectFrame.GlobalMatrix;
				// Expresses the To tool's global frame relative to the To work object's object
				// frame, then rebuilds it through user and object frames.
				Matrix4 glob1 = glob.Inverse();
				Matrix4 glob2 = glob1.Multiply(Segment.To.Tool.Frame.GlobalMatrix);
				MStart = Segment.To.LgTarget.Target.WorkObject.UserFrame.Matrix * Segment.To.LgTarget.Target.WorkObject.ObjectFrame.Matrix * glob2;
			}
			else if(Segment.Start.Tool.RobotHold)
			{
				MStart = Segment.Start.LgTarget.Target.Transform.GlobalMatrix;
			}
			else
			{
				//Calculate Start position of Progtarget
                MStart = Segment.Start .LgTarget.Target.WorkObject.UserFrame.Matrix *Segment.Start .LgTarget.Target.WorkObject.ObjectFrame.Matrix * Segment.Start .LgTarget.Target.Transform.Matrix;
            }

			// With a robot-held tool targets are taken as global matrices; otherwise they are
			// composed as user frame, object frame, then target transform, and both tools are
			// passed to the interpolator.
			if (Segment.To.Tool.RobotHold)
            {
				if (Segment.IsCircular)
				{

					Matrix4 MCirc = Segment.Circ.LgTarget.Target.Transform.GlobalMatrix;
					Matrix4 MEnd = Segment.To.LgTarget.Target.Transform.GlobalMatrix;

					var ipmatrix = new CKT_IPOMatrix(MStart, MCirc, MEnd, MaxDistPos,MaxDistOri);
					seglist.Add(ipmatrix);
				}
				else
				{
					Matrix4 MEnd = Segment.To.LgTarget.Target.Transform.GlobalMatrix;
					var ipmatrix = new CKT_IPOMatrix(MStart, MEnd, MaxDistPos, MaxDistOri);
					seglist.Add(ipmatrix);

				}
			}
            else
            {
				if (Segment.IsCircular)
                {
					Matrix4 MCirc = Segment.Circ.LgTarget.Target.WorkObject.UserFrame.Matrix * Segment.Circ.LgTarget.Target.WorkObject.ObjectFrame.Matrix * Segment.Circ.LgTarget.Target.Transform.Matrix;
					Matrix4 MEnd = Segment.To.LgTarget.Target.WorkObject.UserFrame.Matrix * Segment.To.LgTarget.Target.WorkObject.ObjectFrame.Matrix * Segment.To.LgTarget.Target.Transform.Matrix;
					var ipmatrix = new CKT_IPOMatrix(Segment.Start.Tool,Segment.To.Tool,MStart, MCirc, MEnd, MaxDistPos, MaxDistOri);
					seglist.Add(ipmatrix);
				}
                else
                {
					Matrix4 MEnd = Segment.To.LgTarget.Target.WorkObject.UserFrame.Matrix * Segment.To.LgTarget.Target.WorkObject.ObjectFrame.Matrix * Segment.To.LgTarget.Target.Transform.Matrix;
					var ipmatrix = new CKT_IPOMatrix(Segment.Start.Tool,Segment.To.Tool, MStart, MEnd, MaxDistPos, MaxDistOri);
					seglist.Add(ipmatrix);

				}
			}
			
			return true;
		}
		

		#region CMM_SegmentList

		/// <summary>
		/// Read-only to outside callers; only this class adds or clears entries.
		/// </summary>
		private class CMM_SegmentList: ReadOnlyCollectionBase
		{
			//This class implements collection of CKT_IPOMatrix of a linear/circular movement


			//Constructor SegmentList

			internal CMM_SegmentList() 
			{
				InnerList.Clear();
			}

			#region Public indexer

			public CKT_IPOMatrix this[int index] {
				get {
					return (CKT_IPOMatrix)InnerList[index];
				} 
			}

			#endregion
			
			#region Internal CKT_IPOMatrix methods

			internal void Add(CKT_IPOMatrix obj) 
			{
				InnerList.Add(obj);
			}
			
            internal void Clear()
            {
                InnerList.Clear();
            }

            #endregion

        }

		#endregion
		
	}

}
