/*
 * Singleton that all RPC sends go through. SendRPC forwards a call only when Enabled is true, and
 * it counts sends in total and per name only when the debug config flag is set. Update polls two
 * Inspector toggles: one requests a print of the totals, the other asks for a reset. Reset clears
 * the per-name counts and both toggles, but leaves _totalRPCSent unchanged.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Game;

public class RPCManager : ManagerSingleton<RPCManager> {
	
	#region Variables
	
	public bool Enabled;
	
	int _totalRPCSent;
	int[] _totalRPCSentPerType;
	Dictionary<string, int> _totalRPCSentPerName;
	
	#endregion
	
	#region Editor
	
	[SerializeField]
	bool _printRPCTotals;
	[SerializeField]
	bool _reset;
	
	#endregion
	
	#region ManagerSingleton<RPCManager>
	/// <summary>
	/// Reset creates the dictionary here, which must happen before the first SendRPC, because the
	/// counting code uses it.
	/// </summary>
	protected override void Init() {
		base.Init();
		Reset();
	}
	
	void Reset() {
		_totalRPCSentPerName = new Dictionary<string, int>();
		
		_printRPCTotals = false;
		_reset = false;
	}	
	#endregion
	
	public void SendRPC(NetworkView networkView, eRPCType type, string name, RPCMode mode, params object[] args) {
		if (Enabled) {
			networkView.RPC(name, mode, args);
			if( GlobalData.Instance.CheckConfigDebugFlag() ) {
				_totalRPCSent++;
				
				// The first send under a given name adds an entry with the value 1; later sends
				// under that name add one to it.
				if (_totalRPCSentPerName.ContainsKey(name) == true) {
					_totalRPCSentPerName[name]++;
				} else {
					_totalRPCSentPerName.Add(name, 1);
				}
			}
		}
	}
	
	void Update() {
		if(_printRPCTotals) {
			_printRPCTotals = false;
			
			// sort per number of calls
			var list = from entry in _totalRPCSentPerName orderby entry.Value descending select entry;
			foreach (KeyValuePair<string, int> entry in list) {
			}
		}
		
		if(_reset) {
			Reset();
		}
	}
}
