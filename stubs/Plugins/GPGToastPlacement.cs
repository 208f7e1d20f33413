// Stand-in for the Play Games plugin's toast placement setting (no toasts are shown here).
public enum GPGToastPlacement
{
	Top,
	Bottom,
	Center
}
