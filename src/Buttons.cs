/// <summary>
/// Holds one flag per button ID in two arrays: ButtonDown records a press in a pending array, and
/// Update ORs the pending flags into the visible ones and then clears the pending array. A press
/// made during one frame is therefore seen by IsButtonDown only after the next Update, and stays
/// set until ResetButtons clears it.
/// </summary>
public class Buttons
{
	public enum eButtonID
	{
        ke_None = -1,
        ke_A = 0,
        ke_B,
        ke_C,
        ke_D,
		ke_Pause,
		ke_CycleControlScheme,
		ke_DisableAI,
		ke_Back,
        ke_Next,
        ke_RestartLevel,
        ke_CycleMusic,
        ke_Count
    }
	
	public Buttons()
	{
		mtb_Buttons			= new bool[(int)eButtonID.ke_Count];
		mtb_ReceivedButtons	= new bool[(int)eButtonID.ke_Count];
	}
	
	public void Update()
	{
		for( int i = 0; i < (int)eButtonID.ke_Count; i++ )
		{
			mtb_Buttons[i] |= mtb_ReceivedButtons[i];
			mtb_ReceivedButtons[i] = false;
		}
	}
	
	public void		ResetButtons()
	{
		for( int i = 0; i < (int)eButtonID.ke_Count; i++ )
		{
			mtb_Buttons[i] = false;
		}
	}
	
	public void ButtonDown( eButtonID ae_Button )
	{
		// ke_None is -1, so it is skipped rather than used as an array index.
		if( ae_Button != eButtonID.ke_None )
		{
			mtb_ReceivedButtons[(int)ae_Button] = true;
		}
	}
	
	public bool IsButtonDown( eButtonID ae_Button )
	{
		return mtb_Buttons[(int)ae_Button];
	}
	
	bool[] mtb_ReceivedButtons;
	bool[] mtb_Buttons;
}
