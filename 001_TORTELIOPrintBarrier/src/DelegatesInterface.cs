/*
 * Declares the delegate signatures the program uses for callbacks. Most take no argument or one
 * string, int or CheckState value; one returns a bool from a step number and a success flag. None
 * is bound to a handler here.
 */
namespace TORTELIO.PrintBarrier
{
	public delegate void DelegateReportCreated();

	public delegate void DelegateCancelCreate();

	public delegate bool DelegateOnCreateStatusChg(int nStep, bool bSuccess);

	public delegate void DelegateChangeButton();

	public delegate void DelegateChangeCheck(int checkItemIndex, System.Windows.Forms.CheckState ckState);

	public delegate void DelegateChangelabelString(string s);

	public delegate void DelegateChangePgb(int nValue);

	public delegate void VoidStringDelegate(string Parameter);

	public delegate void VoidNonParameterDelegate();

	public delegate void VoidIntBoolDelegate(int nIndex,System.Windows.Forms.CheckState bValue);

	public delegate void VoidStringStringDelegate(string Parameter1, string Parameter2);
}
