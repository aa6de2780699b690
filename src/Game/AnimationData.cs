/*
 * Stores one animator controller's per-state animation records (timings, ball-joint geometry and
 * transition conditions) and provides static helpers that pick the record for a fielder's catch,
 * wall catch, pitch or throw. Each helper finds the controller's AnimationData through AIManager,
 * using the runtime controller's ToString as the key, and builds a list of ConditionsInfo
 * name/value pairs describing the situation. GetAnimationData then resolves that list: catch
 * queries go through the AnimationHashLookup singleton's per-handedness tables, and other groups
 * scan DataList for the first record passing ValidateConditions. Callers read EventTime,
 * RootMotionDisplacement or joint geometry from the result, with fallbacks when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameFramework;



namespace Game {
	[System.Serializable]
	public class AnimationData : ScriptableObject {

	    /// <summary>
	    /// The enum values index kThrowConditions, so both must keep the same order and length.
	    /// </summary>
	    public enum eThrowConditionsNameIndex{ isThrow , throwDistance , throwAngle , iRunningSpeed}
		static readonly string[] kThrowConditions = {"isThrow" , "throwDistance" , "throwAngle" , "iRunningSpeed"};

		/// <summary>
		/// Each value indexes kCatchConditions, so the two lists must stay in the same order; both
		/// have eleven entries.
		/// </summary>
		public enum eCatchCondition {
			isCatch, catchSide, catchType, catchHeight, iRunningSpeed, iComebacker, iWallHeight, iWallDistance, iWallCatchSide, isWallCatch, isBarehand
		}
		public static readonly string[] kCatchConditions = {"isCatch" , "catchSide", "catchType", "catchHeight", "iRunningSpeed", "iComebacker", "iWallHeight", "iWallDistance", "iWallCatchSide", "isWallCatch", "isBarehand"};

		public enum eAnimationGroups {
			None, 
			Catch, 
			Throw,
			Tag,
			CatcherGetUp,
			Count,
		}

		/// <summary>
		/// Passed to GetAnimationData to choose the catch hash table. Only
		/// PlayerController_Defense_RH selects the right-handed table, and every other value
		/// selects the left-handed one.
		/// </summary>
		public eDefensiveAnimationControllers ControllerType;

		[SerializeField]
		List<Data> _dataList = new List<Data>();
		public List<Data> DataList{ get {return _dataList;} }
		/// <summary>
		/// A null list counts as empty, as does a list with no entries.
		/// </summary>
		public bool IsEmpty{get{return (_dataList == null || _dataList.Count == 0);}}

		/// <summary>
		/// Appends without checking for duplicates, so the same record can appear twice.
		/// </summary>
		public void AddDataList(List<Data> data){
			_dataList.AddRange(data);
		}

		public void AddData(Data data){
			_dataList.Add(data);
		}

		public void Clear(){
			_dataList.Clear();
		}

		/// <summary>
		/// Gets all the animation data that meets the conditions in the list.
		/// </summary>
		/// <param name="values">Values list to check against.</param>
		/// <param name="groupFilter">Group filter to apply to the Data. </param>
		public static List<Data> GetAllAnimationData(List<Data> dataList, List<ConditionsInfo> values, eAnimationGroups groupFilter) {
			// Collects every record whose Group equals the filter exactly and whose conditions
			// pass, in list order; the result is empty, not null, when nothing matches.
			List<AnimationData.Data> matches = new List<AnimationData.Data>();
			for(int i = 0; i < dataList.Count; i++) {

				Data data = dataList[i];

				if(data.Group == groupFilter && data.ValidateConditions(values)) {
					matches.Add(data);
				}
			}

			return matches;
		}

		/// <summary>
		/// Gets the animation data that meets the conditions in the list. If more than one exists, first match is returned.
		/// </summary>
		/// <param name="values">Values list to check against.</param>
		/// <param name="groupFilter">Group filter to apply to the Data. </param>
		/// <param name="controllerType">Animator controller the state machine belong to.</param>
		public static Data GetAnimationData(eDefensiveAnimationControllers controllerType, List<Data> dataList, List<ConditionsInfo> values, eAnimationGroups groupFilter) {
			// Catch queries ignore dataList entirely and rely on the hash lookup keyed by the
			// condition values, so a catch record only reaches this path through
			// AnimationHashLookup.
			if(groupFilter == eAnimationGroups.Catch){
				int HashValue = ManagerSingleton<AnimationHashLookup>.Instance.GenerateCatchHashCode(values);
				AnimationHashLookup.eHashTables lookupTable = (controllerType == eDefensiveAnimationControllers.PlayerController_Defense_RH) ? AnimationHashLookup.eHashTables.RightHanded : AnimationHashLookup.eHashTables.LeftHanded;
				List<Data> dataFromLookupTable = ManagerSingleton<AnimationHashLookup>.Instance.GetAllAnimationsFromHashCode(HashValue, lookupTable);

				if(dataFromLookupTable != null && dataFromLookupTable.Count > 0){
					if(dataFromLookupTable.Count == 1) {
						return dataFromLookupTable[0];
					} else {
						// Random.Range with ints excludes the upper bound, so with three
						// candidates the index is 0, 1 or 2, each equally likely.
						int selectedDataIndex = UnityEngine.Random.Range(0, dataFromLookupTable.Count);
						return dataFromLookupTable[selectedDataIndex];
					}
				}else{
					// An empty or missing hash entry gives null with no fallback to scanning
					// dataList.
					return null;
				}
			}else{
				/// BRUTE FORCE CHECKING
				for(int i = 0; i < dataList.Count; i++) {

					Data data = dataList[i];

					if(data.Group == groupFilter && data.ValidateConditions(values)) {
						return data;
					}
				}

			}
			return null;
		}

		/// <summary>
		/// Linear search returning the first record with an equal Id, or null.
		/// </summary>
		public Data GetAnimationData(string id){
			for(int i = 0; i < _dataList.Count; i++) {
				if(_dataList[i].Id == id){
					return _dataList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// One situation value: either a name-only flag (CheckNameExist), matched against If/IfNot
		/// conditions, or a named int matched by value conditions. Setting Ignore makes
		/// ValidateConditions skip any condition with this name.
		/// </summary>
		public class ConditionsInfo {
			public bool CheckNameExist { get; private set; }
			public bool IsInt { get; private set; }

			public string Name { get; private set; }
			public int Value { get; private set; }
			public bool Ignore { get; set; }

			/// <summary>
			/// Name-only form; Value stays 0 and IsInt stays false.
			/// </summary>
			public ConditionsInfo(string name) {
				CheckNameExist = true;
				Name = name;
				Ignore = false;
			}

			/// <summary>
			/// Int form; CheckNameExist stays false, so it is not counted against the record's
			/// If/IfNot conditions.
			/// </summary>
			public ConditionsInfo(string name, int value) {
				IsInt = true;
				Name = name;
				Value = value;
				Ignore = false;
			}

			public override string ToString() {
				return Name + " : " + Value;
			}
		}

        /// <summary>
        /// One animator state's record: identifier, group, timings, ball-joint geometry and the
        /// transition conditions that must hold for it to be chosen.
        /// </summary>
        [System.Serializable]
        public class Data {
            public string Id;

            public eAnimationGroups Group;

            public float StateSpeed;

            public float OffsetDuration;

            public float ExitTime;

            public float EventTime;

			public float ClipDuration;

			public float Duration;

            public Vector3 FielderToBallDirection;

            public float AnimationRadiusXZ;

            public float AnimationRadius3D;

            public float JointHeight;

            public Quaternion ForwardRotation;

            /// <summary> The amount of displacement caused by the animation on thrower.</summary>
            public float RootMotionDisplacement;

            /// <summary> Allowed transition browsing time between idle and the throw animation.
            /// This defines the time that you can transition from idle to the throw animation in the animator state machine.
            /// This is calculated by considering the "Have Exit Time" value, "Exit Time" value and the transition time of the transition between idle and throw in the animator state machine.
            /// </summary>
            public float AllowedTransitionTime;

            /// <summary> The displacement of fielder to ball joint after animation is played </summary>
            public Vector3 FielderToJointTranslationAfterAnimation;


            public List<AnimationCondition> conditionsList = new List<AnimationCondition>();

            /// <summary>
            /// Casting to System.Object before the null test keeps the overloaded == operator from
            /// calling back into Equals.
            /// </summary>
            public override bool Equals(object obj) {
				if (obj == null)
					return false;

				Data writtenData = obj as Data;
				if ((System.Object)writtenData == null)
					return false;

				return Equals (writtenData);
            }


			/// <summary>
			/// Conditions are compared ignoring order: counts must match and each of this record's
			/// conditions must be found in the other's list through AnimationCondition's equality.
			/// Duration, FielderToBallDirection, AnimationRadius3D, ForwardRotation,
			/// RootMotionDisplacement and AllowedTransitionTime are not compared.
			/// </summary>
			public bool Equals(Data p) {
				if ((object)p == null)
					return false;								// Return true if the fields match:
				int s = conditionsList.Count;
				if (s != p.conditionsList.Count)
					return false;
				
				for (int t = 0; t < s; t++){
					if(!p.conditionsList.Contains(conditionsList[t])){
						return false;
					}
				}
				return (Id == p.Id) && (Group == p.Group) && (StateSpeed == p.StateSpeed) && (OffsetDuration == p.OffsetDuration) && (ExitTime == p.ExitTime) && (EventTime == p.EventTime) &&
					(ClipDuration == p.ClipDuration) && (AnimationRadiusXZ == p.AnimationRadiusXZ) && (JointHeight == p.JointHeight) &&
					(FielderToJointTranslationAfterAnimation == p.FielderToJointTranslationAfterAnimation);
			}

			/// <summary>
			/// Records equal under Equals share Id and condition count, so they get the same hash.
			/// </summary>
			public override int GetHashCode() {
                return Id.GetHashCode() ^ conditionsList.Count;
            }

			public override string ToString() {
				return string.Format("AnimationData: Id: {0},  Group: {1}, Event Time: {2}, " +
					"Offset Duration: {3} ExitTime: {4} AllowedTransitionTime: {5} AnimationRadiusXZ: {6} RootMotionDisplacement: {7}",
					Id, Group.ToString(), EventTime, OffsetDuration, ExitTime, AllowedTransitionTime, AnimationRadiusXZ,
					RootMotionDisplacement);
			}

			/// <summary>
			/// The built condition block is argument {5}, placed at the end of the format string,
			/// with each condition on its own line prefixed by "    + ".
			/// </summary>
			public string CompleteToString() {
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append(System.Environment.NewLine);
				for (int i = 0; i < conditionsList.Count; i++) {
					AnimationCondition condition = conditionsList[i];
					sb.Append("    + " + condition.ToString() + ", " + System.Environment.NewLine);
				}

				return string.Format("AnimationData: Id: {0},  Group: {1}, Event Time: {2}, " +
									"Offset Duration: {3} ExitTime: {4} AllowedTransitionTime: {6} AnimationRadiusXZ: {7} RootMotionDisplacement: {8} {5} ",
					Id, Group.ToString(), EventTime, OffsetDuration, ExitTime, sb.ToString(), AllowedTransitionTime, AnimationRadiusXZ,
					RootMotionDisplacement);
			}

            /// <summary>
            /// Does the input value pass the parameters of this animation?
            /// </summary>
            public bool ValidateConditions(List<ConditionsInfo> values) {
				// First gate: the number of name-only values must equal the record's number of
				// If/IfNot conditions. A throw query carries exactly one name-only value
				// (isThrow), so only records with exactly one If/IfNot condition can pass.
				int checkNameCount = values.Count(x => x.CheckNameExist);
				int ifConditions = conditionsList.Count(x => x.Mode == AnimationCondition.eConditionMode.If || x.Mode == AnimationCondition.eConditionMode.IfNot);
				if (checkNameCount != ifConditions)
					return false;

                for(int i=0; i<conditionsList.Count; i++){
                    AnimationCondition thisCondition = conditionsList[i];
                    string conditionName = thisCondition.Parameter;

					// Looks up the value by parameter name; values that no condition names are
					// never read.
					ConditionsInfo checkValue = values.Find(x => x.Name == conditionName);
					// An ignored value makes its condition pass whatever its mode.
					if (checkValue != null && checkValue.Ignore) {
						continue;
					}
					// An If condition needs a value with that name present, and an IfNot condition
					// needs it absent.
					if (thisCondition.Mode == AnimationCondition.eConditionMode.IfNot && checkValue != null
						|| thisCondition.Mode == AnimationCondition.eConditionMode.If && checkValue == null) {
						return false;
					}
					// Once the presence test passes, If/IfNot conditions are satisfied and need no
					// value comparison.
					if (thisCondition.Mode == AnimationCondition.eConditionMode.IfNot && checkValue == null
						|| thisCondition.Mode == AnimationCondition.eConditionMode.If && checkValue != null) {
						continue;
					}
					// Any other mode compares a value, so a missing one fails the record.
					if (checkValue == null) {
						return false;
					}
					// The comparison itself is done by AnimationCondition.Evaluate against the int
					// Value; a name-only entry reaching here compares 0.
					if(!thisCondition.Evaluate(checkValue.Value)){
						return false;
					}
                }
                // Reached when every condition is satisfied or ignored. A record with no
                // conditions passes whenever values hold no name-only entries.
                return true;
            }


            /// <summary>
            /// Reference equality comes first, so two nulls are equal; a single null is unequal,
            /// and otherwise field equality decides.
            /// </summary>
            public static bool operator ==(Data a, Data b) {
                if(System.Object.ReferenceEquals(a, b)) {
					return true;
				}

				if(((object)a == null) || ((object)b == null)) {
					return false;
				}
				return a.Equals(b);
            }

            public static bool operator !=(Data a, Data b) {
                return !(a == b);
            }
        }

		/// <summary>
		/// Side is fixed to Middle, type to General, and bare-handed defaults to false.
		/// </summary>
		public static AnimationData.Data GetCatchAnimData(Fielder fielder, eCatchHeight catchHeight, eCatchRunSpeed runSpeed, bool isBareHanded = false) {
			string controllerType = fielder.Mecanim.Animator.runtimeAnimatorController.ToString();
			AnimationData data = ManagerSingleton<AIManager>.Instance.GetDataForController(controllerType);
			List<AnimationData.ConditionsInfo> conditions = AnimationData.GetTransitionConditionsValues(runSpeed, catchHeight, eCatchSide.Middle, eCatchType.General, isBareHanded);
			AnimationData.Data animData = GetAnimationData(data.ControllerType, data.DataList, conditions, AnimationData.eAnimationGroups.Catch);
			return animData;
		}

		public static AnimationData.Data GetCatchAnimData(Fielder fielder, eCatchType catchType, eCatchHeight catchHeight, eCatchSide side, eCatchRunSpeed runSpeed, bool isBareHanded) {
			// Chasing catches are looked up as General catches.
			if (catchType == eCatchType.Chasing) {
				catchType = eCatchType.General;
			}
			string controllerType = fielder.Mecanim.Animator.runtimeAnimatorController.ToString();
			AnimationData data = ManagerSingleton<AIManager>.Instance.GetDataForController(controllerType);
			List<AnimationData.ConditionsInfo> conditions = null;
			conditions = AnimationData.GetTransitionConditionsValues(runSpeed, catchHeight, side, catchType, isBareHanded);
			AnimationData.Data animData = GetAnimationData(data.ControllerType, data.DataList, conditions, AnimationData.eAnimationGroups.Catch);
			return animData;
		}

		public static AnimationData.Data GetWallCatchAnimData(Fielder fielder, eCatchType catchType, eCatchHeight catchHeight, eCatchSide side, eCatchRunSpeed runSpeed, int wallHeight, int wallDistance, int wallCatchSide) {
			string controllerType = fielder.Mecanim.Animator.runtimeAnimatorController.ToString();
			AnimationData data = ManagerSingleton<AIManager>.Instance.GetDataForController(controllerType);
			List<AnimationData.ConditionsInfo> conditions = null;
			// Uses the wall overload, so isWallCatch replaces isCatch and the wall values are
			// added.
			conditions = AnimationData.GetTransitionConditionsValues(runSpeed, catchHeight, side, catchType, wallHeight, wallDistance, wallCatchSide);
			AnimationData.Data animData = GetAnimationData(data.ControllerType, data.DataList, conditions, AnimationData.eAnimationGroups.Catch);
			return animData;
		}

		public static AnimationData.Data GetPitchAnimData(Fielder fielder) {
			// Pitch type and windup are read from the animator's current parameters.
			int pitchType = fielder.Mecanim.GetInt(DefAnimHelper.PitchTypeHash);
			int iWindup = fielder.Mecanim.GetInt(DefAnimHelper.iWindupHash);
			string controllerType = fielder.Mecanim.Animator.runtimeAnimatorController.ToString();
			AnimationData data = ManagerSingleton<AIManager>.Instance.GetDataForController(controllerType);
			List<AnimationData.ConditionsInfo> conditions = new List<ConditionsInfo> { new ConditionsInfo("isPitch"), new ConditionsInfo("pitchType", pitchType) };
			// iWindup is only included while layer 0 is in the pitcher idle state; otherwise the
			// query carries just isPitch and pitchType.
			if (fielder.Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash == DefAnimHelper.PitcherIdleStateHash) {
				conditions.Add(new ConditionsInfo("iWindup", iWindup));
			}
			AnimationData.Data animData = GetAnimationData(data.ControllerType, data.DataList, conditions, AnimationData.eAnimationGroups.Throw);
			if (animData == null) {
				Debug.LogWarningFormat("Could not find the pitch animation time, catches could be off (pitchType: {0} iWindup: {1})", pitchType, iWindup);
			}
			return animData;
		}

		public static AnimationData.Data GetThrowAnimData(Fielder thrower, Vector2 throwTarget, Vector2? throwerPosAtThrow = null) {

			// GetThrowData assigns angleDirection through the out parameter, so the initial 1 is
			// always replaced.
			int angleDirection = 1;//for left handed glove angle has to be flipped
			ThrowManager.ThrowAnimData throwAnimData = ThrowManager.GetThrowData(thrower, throwTarget, out angleDirection, throwerPosAtThrow);

			//for throws behind, there is no fielder to target direction, angle will be N/A, throw data has the value for throw's angles
			int ThrowAngle = (int)throwAnimData.ActualAngle;

			//if fielder was facing not toward the ball, angle will be N/A.
			if (ThrowAngle != -180) {
				// The angle is scaled by angleDirection and then negated again for left-hand
				// throwers; for example 30 with angleDirection -1 and a left thrower becomes -30,
				// then 30. A -180 angle is left unchanged.
				ThrowAngle = ThrowAngle * angleDirection;
				if (thrower.PlayerData.ThrowSide == eHandedness.Left) {
					ThrowAngle = ThrowAngle * -1;
				}
			}
			string controllerType = thrower.Mecanim.Animator.runtimeAnimatorController.ToString();
			AnimationData data = ManagerSingleton<AIManager>.Instance.GetDataForController(controllerType);

			Fielder.eThrowDistance distance;
			// The thrower's current XZ position is used when no throw position is given.
			thrower.GetThrowDistance(throwerPosAtThrow ?? thrower.GetXZPosition(), throwTarget, out distance);

			// The distance enum is passed as its int value for the throwDistance condition.
			List<AnimationData.ConditionsInfo> conditions = AnimationData.GetTransitionConditionsValues(thrower.GetiRunningSpeed(), (int)distance, ThrowAngle);
			AnimationData.Data animData = GetAnimationData(data.ControllerType, data.DataList, conditions, AnimationData.eAnimationGroups.Throw);
			return animData;
		}

		public static float GetCatchEventTime(Fielder fielder, eCatchHeight catchHeight, eCatchRunSpeed runSpeed, bool isBareHanded) {
			AnimationData.Data animData = GetCatchAnimData(fielder, catchHeight, runSpeed, isBareHanded);
			if (animData != null) {
				return animData.EventTime;
			}

			// Falls back to the ThrowTimeOutfielder constant when no catch record matches.
			return ManagerSingleton<BallGameModel>.Instance.FielderConstants.ThrowTimeOutfielder;
		}

		public static float GetThrowEventTime(Fielder thrower, Vector2 throwTarget) {
			AnimationData.Data animData = GetThrowAnimData(thrower, throwTarget);
			if (animData != null) {
				return animData.EventTime;
			}

			return ManagerSingleton<BallGameModel>.Instance.FielderConstants.ThrowTimeOutfielder;
		}

		public static float GetThrowerMoveDisplacement(Fielder thrower, Vector2 throwTarget) {
			AnimationData.Data animData = GetThrowAnimData(thrower, throwTarget);
			if (animData != null) {
				return animData.RootMotionDisplacement;
			}

			// With no matching record, the throw is treated as causing no displacement.
			return 0.0f;
		}

		/// <summary>
		/// Gets the ball hand's position joint position at the time of throw.
		/// </summary>
		public static Vector3 GetBallPosAtThrow(Fielder thrower, Vector2 throwTarget, out Data throwData, Vector2? throwerPosAtThrow = null) {
			// The default position is resolved here so the throw lookup and the joint position
			// below use the same point.
			if (throwerPosAtThrow == null) {
				throwerPosAtThrow = thrower.GetXZPosition();
			}

			throwData = GetThrowAnimData(thrower, throwTarget, throwerPosAtThrow);
			if (throwData == null) {
				// With no record, throwData is null and the result is the thrower's position at
				// ThrowReceptionHeight.
				return  thrower.transform.position.WithY( thrower.FielderConstants.ThrowReceptionHeight );
			}

			// Signed yaw of the thrower's flattened forward relative to world forward. The cross
			// product's y sign gives direction: facing +X gives y = 1 and angle 90, and facing -X
			// gives -90.
			float angle = Vector3.Angle(Vector3.forward, thrower.GetTransform_Forward().WithY(0f));
			if(Vector3.Cross(Vector3.forward, thrower.GetTransform_Forward().WithY(0f)).y < 0){
				angle = -angle;
			}
			// The stored XZ direction from fielder to ball is rotated by the negated yaw through
			// the Rotate extension, then scaled by AnimationRadiusXZ from the throw position.
			Vector2 direction = throwData.FielderToBallDirection.ToVector2XZ().Rotate(-angle);

			Vector2 jointPosition = throwerPosAtThrow.Value + direction * throwData.AnimationRadiusXZ;

			// Height comes from the record's JointHeight, not from the thrower's Y.
			return new Vector3(jointPosition.x, throwData.JointHeight, jointPosition.y);
		}

		/// <summary>
		/// Gets the transition conditions values for throw.
		/// </summary>
		/// <returns>The transition conditions values - always check kThrowConditions indices</returns>
		public static List<AnimationData.ConditionsInfo> GetTransitionConditionsValues(int runSpeed, int throwDistance, int throwAngle) {
			// Entries are isThrow (name-only), then throwDistance, throwAngle and iRunningSpeed as
			// int values.
			List<AnimationData.ConditionsInfo> values = new List<AnimationData.ConditionsInfo>();
			values.Add(new AnimationData.ConditionsInfo(kThrowConditions[(int)AnimationData.eThrowConditionsNameIndex.isThrow]));
			values.Add(new AnimationData.ConditionsInfo(kThrowConditions[(int)AnimationData.eThrowConditionsNameIndex.throwDistance], throwDistance));
			values.Add(new AnimationData.ConditionsInfo(kThrowConditions[(int)AnimationData.eThrowConditionsNameIndex.throwAngle], throwAngle));
			values.Add(new AnimationData.ConditionsInfo(kThrowConditions[(int)AnimationData.eThrowConditionsNameIndex.iRunningSpeed], runSpeed));
			return values;
		}
        
        /// <summary>
        /// Marked as a compile error, so any call passing a float speed fails to build and callers
        /// must use the eCatchRunSpeed overloads.
        /// </summary>
        [System.Obsolete("Do not call this with float", true)]
        public static List<AnimationData.ConditionsInfo> GetTransitionConditionsValues(float speed, eCatchHeight height, eCatchSide side, eCatchType catchType) {
            return null;
        }

		public static List<AnimationData.ConditionsInfo> GetTransitionConditionsValues(eCatchRunSpeed speed, eCatchHeight height, eCatchSide side, eCatchType catchType, int wallHeight, int wallDistance, int wallCatchSide) {
			List<AnimationData.ConditionsInfo> values = new List<AnimationData.ConditionsInfo>();
			// Built with isBarehanded false, so index 0 is always the isCatch flag that the next
			// line removes.
			values.AddRange(GetTransitionConditionsValues(speed, height, side, catchType, false));
			values.RemoveAt(0);//Remove the isCatch condition
			// isWallCatch becomes the only name-only value, so matching records need exactly one
			// If/IfNot condition. The final order is catchType, catchHeight, catchSide,
			// iRunningSpeed, isWallCatch, iWallHeight, iWallDistance, iWallCatchSide.
			values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.isWallCatch]));
			values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.iWallHeight], wallHeight));
			values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.iWallDistance], wallDistance));
			values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.iWallCatchSide], wallCatchSide));
			return values;
		}

		public static List<AnimationData.ConditionsInfo> GetTransitionConditionsValues(eCatchRunSpeed speed, eCatchHeight height, eCatchSide side, eCatchType catchType, bool isBarehanded) {
			List<AnimationData.ConditionsInfo> values = new List<AnimationData.ConditionsInfo>();
			// Run speed and side are converted with AnimValue, while catchType and catchHeight are
			// passed as raw enum ints.
			int intRunSpeed = speed.AnimValue();

			// Exactly one name-only flag is added first, isBarehand or isCatch, and it sits at
			// index 0.
			if (isBarehanded) {
				values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.isBarehand]));
			} else {
				values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.isCatch]));
			}
			values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.catchType], (int)catchType));
			values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.catchHeight], (int)height));
            values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.catchSide], side.AnimValue()));
			values.Add(new AnimationData.ConditionsInfo(kCatchConditions[(int)eCatchCondition.iRunningSpeed], intRunSpeed));
			return values;
		}

    }

}
