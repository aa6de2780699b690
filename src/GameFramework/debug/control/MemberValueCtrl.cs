/*
 * Builds one row of the debug inspector for a single field or property: a collapse button for
 * non-scalar members, a name label, then a value control suited to the member's type. Update reads
 * the member from a given instance and hands the value to that control. Everything is gated on the
 * config debug flag; when it is off the constructor adds nothing and _control stays null.
 */
using GameFramework.UI;
using System;
using System.Diagnostics;
using GameFramework.reflection;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

using Game;
namespace GameFramework.debug.control
{
	public class MemberValueCtrl : HLayout
	{
		public MemberValueCtrl(MemberValueInfo memberValueInfo, string displayName = "")
        : base(0, 0)
        {
            if (GlobalData.Instance.CheckConfigDebugFlag())
            {
                Gap = 10;
                // Must be set before IsScalar is read below, since IsScalar inspects it.
                _memberValueInfo = memberValueInfo;

                if (!IsScalar)
                {

                    _collapseButton = new Button(0, 0, 0, 0, ">");
                    Add(_collapseButton);
                }

                // An empty or null displayName falls back to the member's own name.
                _nameLabel = new Label(0, 0, 100, 20, String.IsNullOrEmpty(displayName) ? memberValueInfo.Name : displayName);

                Add(_nameLabel);

                _control = CreateControl();
            }
        }

        public void Update(object instance)
        {
            if (GlobalData.Instance.CheckConfigDebugFlag())
            {
                _control.Value = _memberValueInfo.GetValue(instance);
            }
        }

        private IValueCtrl CreateControl()
        {
            IValueCtrl result = null;

            if (GlobalData.Instance.CheckConfigDebugFlag())
            {
                // Non-scalar members get an ObjectCtrl, which expands the value's own inspectable
                // members; scalars get a ScalarCtrl that shows text.
                if (!IsScalar)
                {
                    var obj = new ObjectCtrl();
                    Add(obj);
                    result = obj;
                }
                else
                {
                    var scalar = new ScalarCtrl();
                    Add(scalar);
                    result = scalar;
                }
            }
            return result;
        }

        private bool IsScalar
        {
            get
            {
                if (GlobalData.Instance.CheckConfigDebugFlag())
                {
                    // Value types and strings count as scalar; every other reference type is
                    // expanded as an object.
                    return this._memberValueInfo.MemberValueType.IsValueType ||
                           _memberValueInfo.MemberValueType == typeof (string);
                }

                return false;
            }
        }


        private Button _collapseButton;
        private Label _nameLabel;
        
        private MemberValueInfo _memberValueInfo;
        private IValueCtrl _control;
    }
}
