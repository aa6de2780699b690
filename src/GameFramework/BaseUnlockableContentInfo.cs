namespace GameFramework
{
	#region BaseUnlockableContentInfo
	/// content classes such as Stadium, Uniform, etc...
	public class BaseUnlockableContentInfo
	{
		public BaseUnlockableContentInfo( bool alwaysUnlocked = false )
		{
			// This defaults to false, so content starts locked unless the caller says otherwise.
			AlwaysUnlocked = alwaysUnlocked;
		}
		
		public bool AlwaysUnlocked
		{
			get;
			private set;
		}
	}
	#endregion BaseUnlockableContentInfo
}
