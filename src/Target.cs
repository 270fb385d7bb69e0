// Where a shot goes in the goal.
public enum Target {
	TopCenter,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight
}
