// Stand-in for UISlider (NGUI, a Unity UI library): a progress bar the user can drag; the value,
// steps and callbacks are the progress bar's.
public class UISlider : UIProgressBar
{
}
